/*
 * Static helpers in the place of Java's Object.wait/notifyAll, Hashtable get/put and the socket
 * address getters. Wait and PulseAll take the monitor themselves, so they work whether or not the
 * caller already holds it.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace App.Certificates {
  internal sealed class ThreadWaiter {
    /// <summary>
    /// Waits up to the given milliseconds for a PulseAll on the object. While waiting the monitor
    /// is released, also when the caller holds it more than once.
    /// </summary>
    public static void Wait(object syncRoot, int milliseconds) {
      lock (syncRoot) {
        Monitor.Wait(syncRoot, milliseconds);
      }
    }

    public static void PulseAll(object syncRoot) {
      lock (syncRoot) {
        Monitor.PulseAll(syncRoot);
      }
    }

    public static Thread kl() {
      return Thread.CurrentThread;
    }

    /// <summary>The value stored under the key, or null.</summary>
    public static object GetValue(Hashtable table, object key) {
      return table[key];
    }

    public static void SetValue(Hashtable table, object key, object value) {
      table[key] = value;
    }

    public static int GetCount(Hashtable table) {
      return table.Count;
    }

    public static IEnumerator GetKeyEnumerator(Hashtable table) {
      return table.Keys.GetEnumerator();
    }

    public static IEnumerator GetEnumerator(ICollection collection) {
      return collection.GetEnumerator();
    }

    /// <summary>The local port the socket is bound to.</summary>
    public static int kd(Socket socket) {
      return ((IPEndPoint)socket.LocalEndPoint).Port;
    }

    /// <summary>The local address the socket is bound to, as text.</summary>
    public static string kX(Socket socket) {
      return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
    }

    public static int GetRemotePort(Socket socket) {
      return ((IPEndPoint)socket.RemoteEndPoint).Port;
    }

    public static string GetRemoteAddress(Socket socket) {
      return ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
    }

    /// <summary>
    /// The default local host: the first IPv4 address this machine's name resolves to, or the
    /// loopback address when it resolves to none.
    /// </summary>
    public static string kM() {
      try {
        foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
          if (address.AddressFamily == AddressFamily.InterNetwork) return address.ToString();
      } catch (SocketException) {
      }
      return IPAddress.Loopback.ToString();
    }
  }
}
