/*
 * Part of the chat server stand-in: the HTTP transport of the Remoting channel. Mono's own
 * HttpServerChannel listens under its bind address only, so a call addressed to
 * http://chat.example:711/ (the host name SendChat uses, which /etc/hosts points at 127.0.0.1)
 * would be refused with 400. This channel listens for both names on 127.0.0.1 and hands each
 * request to Remoting's SOAP formatter and dispatch sinks, as the HTTP channel does.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace ChatServer
{
	public class ChatChannel : IChannelReceiver
	{
		readonly string[] hosts;
		readonly int port;
		readonly HttpListener listener = new HttpListener();
		readonly IServerChannelSink sinks;

		public ChatChannel(int port, params string[] hosts)
		{
			this.port = port;
			this.hosts = hosts;
			sinks = ChannelServices.CreateServerChannelSinkChain(new SoapServerFormatterSinkProvider(), this);
		}

		public string ChannelName { get { return "chat http"; } }
		public int ChannelPriority { get { return 1; } }
		public object ChannelData { get { return null; } }

		public string[] GetUrlsForUri(string objectURI)
		{
			return new string[] { "http://" + hosts[0] + ":" + port + "/" + objectURI.TrimStart('/') };
		}

		public string Parse(string url, out string objectURI)
		{
			Uri uri = new Uri(url);
			objectURI = uri.AbsolutePath.TrimStart('/');
			return uri.GetLeftPart(UriPartial.Authority);
		}

		public void StartListening(object data)
		{
			// A host name in the prefix makes Mono bind to the address it resolves to, which must
			// be this machine's loopback address.
			foreach (string host in hosts)
			{
				foreach (IPAddress address in Dns.GetHostAddresses(host))
					if (!IPAddress.IsLoopback(address))
						throw new InvalidOperationException(host + " must point at 127.0.0.1 (/etc/hosts)");
				listener.Prefixes.Add("http://" + host + ":" + port + "/");
			}
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void StopListening(object data)
		{
			listener.Stop();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(Handle, context);
			}
		}

		void Handle(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			HttpListenerRequest request = context.Request;
			TransportHeaders headers = new TransportHeaders();
			foreach (string key in request.Headers.AllKeys)
				headers[key] = request.Headers[key];
			headers["__RequestUri"] = request.Url.PathAndQuery;
			headers["__RequestVerb"] = request.HttpMethod;
			headers["__IPAddress"] = request.RemoteEndPoint.Address;

			ServerChannelSinkStack stack = new ServerChannelSinkStack();
			IMessage responseMessage;
			ITransportHeaders responseHeaders;
			Stream responseStream;
			sinks.ProcessMessage(stack, null, headers, request.InputStream, out responseMessage, out responseHeaders, out responseStream);

			HttpListenerResponse response = context.Response;
			if (responseHeaders != null)
			{
				foreach (DictionaryEntry entry in responseHeaders)
				{
					string name = (string)entry.Key;
					if (name == "__HttpStatusCode")
						response.StatusCode = int.Parse(entry.Value.ToString());
					else if (name == "Content-Type")
						response.ContentType = (string)entry.Value;
					else if (!name.StartsWith("__", StringComparison.Ordinal))
						response.Headers[name] = entry.Value.ToString();
				}
			}
			if (responseStream != null)
				responseStream.CopyTo(response.OutputStream);
			response.Close();
		}
	}
}
