/*
 * Runs an abstract TCP listener. StartListening(true) resolves a local address, creates and
 * configures a socket, binds it (stepping through an optional port range on failure) and starts a
 * thread in AcceptConnections. That thread sets IsListening, which StartListening waits for, and
 * closes clients IsClientAllowed rejects. CloseListener clears IsListening, closes the socket and
 * can wait until the thread clears ListenerThread; shared state is guarded by SyncRoot.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace App.Certificates {
	internal abstract class TcpServer : ChannelBase {

		/// <summary>
		/// Set by StartListening and cleared by the accept thread as its last step;
		/// CloseListener(true) waits for it to become null.
		/// </summary>
		public Thread ListenerThread = null;
		private Socket listenerSocket = null;

		protected internal bool ExclusiveAddress = true;

		public void SetExclusiveAddress(bool value) {
			ExclusiveAddress = value;
		}

		public bool GetExclusiveAddress() {
			return ExclusiveAddress;
		}

		/// <summary>
		/// Negative values are stored as 0, and 0 makes Listen use a backlog of 50.
		/// </summary>
		protected internal int BackLog = 0;

		public void SetBackLog(int value) {
			BackLog = (value > 0 ? value : 0);
		}

		public int GetBackLog() {
			return BackLog;
		}

		protected internal bool IsListening = false;

		public bool IsListening2() {
			return IsListening;
		}

		protected internal bool UseDefaultHost = false;
		protected internal bool AllowIPv4Fallback = false;

		/// <summary>
		/// Comma-separated ports or start-end ranges; when empty, a bind failure is thrown at once
		/// instead of trying another port.
		/// </summary>
		private string portRange = CodecBase.EmptyString;
		private int currentPort = -1;

		internal TcpServer(Object owner, Object state) : base(owner, state) {
		}

		/// <summary>
		/// Handles only BindExclusively: a query returns the current value as text, and a set
		/// stores the boolean and returns an empty string; other names go to the base class.
		/// </summary>
		protected internal override string ApplyConfig(ChannelOptions options) {
			if (options.NameEquals("BindExclusively")) {
				if (options.IsQuery())
					return (CodecBase.EmptyString + this.GetExclusiveAddress());
				else
					SetExclusiveAddress(options.GetBoolValue());
			} else
				return base.ApplyConfig(options);

			return CodecBase.EmptyString;
		}

		public override void SetLocalPort(int port) {
			lock (SyncRoot) {
				if (IsListening)
					throw new EngineException(106, "Cannot change LocalPort when Listening is true.");

				base.SetLocalPort(port);
			}
		}

		public override int GetLocalPort() {
			lock (SyncRoot) {
				return (IsListening ? ThreadWaiter.kd(listenerSocket) : base.GetLocalPort());
			}
		}

		public override void SetLocalHost(string host) {
			lock (SyncRoot) {
				if (IsListening)
					throw new EngineException(107, "Cannot change LocalHost when Listening is true.");

				og = host;
				ThrottleController.JV(ByteSegments.kI(host));
			}
		}

		public override string GetLocalHost() {
			lock (SyncRoot) {
				// Precedence: the socket's address while listening, then the configured og, then
				// UseIPv6() if UseDefaultHost is set, else an empty string.
				if (IsListening)
					return ThreadWaiter.kX(listenerSocket);

				if (og != null && og.Length > 0)
					return og;

				if (UseDefaultHost)
					return UseIPv6();

				return "";
			}
		}

		protected internal virtual string UseIPv6() {
			return ThreadWaiter.kM();
		}

		public virtual void StartListening(bool listen) {
			if (listen) {
				if (IsListening)
					StopListening();

				IPAddress address = null;
				string host = GetLocalHost();
				int port = GetLocalPort();
				Exception error = null;

				try {
					address = (base.GetIPv6() ? IPAddress.IPv6Any : IPAddress.Any);

					// An empty host or localhost (in any case) keeps the wildcard address of the
					// family GetIPv6 selects.
					if (host.Length > 0 && string.Compare(host, "localhost", true) != 0) {
						IPHostEntry hostEntry = Dns.GetHostByName(host);

						if (hostEntry.AddressList.Length > 0) {
							// Takes the first address of the wanted family; with no match the loop
							// leaves the last one, e.g. if only IPv6 addresses resolve for an IPv4
							// listener, the last of them is used.
							for (int index = 0; index < hostEntry.AddressList.Length; index++) {
								address = hostEntry.AddressList[index];
								if (hostEntry.AddressList[index].AddressFamily == (base.GetIPv6() ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork))
									break;
							}
						}
					}

					listenerSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				} catch (Exception ex) {
					listenerSocket = null;
					error = ex;
				}

				try {
					// The fallback runs only if the first attempt failed, no host was set and
					// AllowIPv4Fallback is on; its own failure replaces the saved error.
					if (listenerSocket == null && (host == null || host.Length == 0) && AllowIPv4Fallback) {
						address = NetworkDefaults.pw();
						listenerSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
					}
				} catch (Exception ex) {
					listenerSocket = null;
					error = ex;
				}

				if (listenerSocket == null) {
					string message = "Could not create server socket";

					if (error != null)
						message += (": " + EngineException.FormatMessage(error));
					else
						message += ".";

					throw new EngineException((error is SocketException ? ((SocketException)error).ErrorCode : 0), message);
				}

				try {
					// ExclusiveAddressUse is skipped when the Mono.Runtime type exists;
					// ReuseAddress is set to the opposite of ExclusiveAddress.
					if (Type.GetType("Mono.Runtime", false) == null)
						listenerSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, (ExclusiveAddress ? 1 : 0));

					listenerSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, (ExclusiveAddress ? 0 : 1));
				} catch (Exception ex) {
					listenerSocket.Close();
					listenerSocket = null;
					string configureMessage = "Could not configure server socket: " + EngineException.FormatMessage(ex);
					throw new EngineException((ex is SocketException ? ((SocketException)ex).ErrorCode : 0), configureMessage);
				}

				// While currentPort is -1 the range's first port is used; otherwise the last port
				// bound or tried is reused.
				if (portRange != null && portRange.Length > 0) {
					if (currentPort == -1)
						currentPort = NextPortInRange(portRange, currentPort);

					port = currentPort;
				}

				while (true) {
					try {
						listenerSocket.Bind(new IPEndPoint(address, port));
						listenerSocket.Listen((BackLog == 0 ? 50 : BackLog));
						currentPort = port;
						break;
					} catch (Exception ex) {
						int code = EngineException.kO(ex);
						string message = "Could not bind server socket: " + EngineException.FormatMessage(ex);

						// A failed bind with ports left in the range is reported through
						// ReportError and retried on the next port; otherwise the socket is closed
						// and the error thrown.
						if (portRange == null || portRange.Length == 0 || (currentPort = NextPortInRange(portRange, currentPort)) == -1) {
							listenerSocket.Close();
							listenerSocket = null;
							throw new EngineException(code, message);
						} else {
							port = currentPort;
							ReportError(code, message);
							continue;
						}
					}
				}

				try {
					ListenerThread = new Thread(new ThreadStart(AcceptConnections));
					ListenerThread.Start();

					// Blocks until the new thread sets IsListening; an EngineException raised
					// while waiting stops the listener and is rethrown.
					while (!IsListening) {
						WaitRemaining();
					}
				} catch (EngineException ex) {
					StopListening();
					throw ex;
				}
			} else {
				if (IsListening)
					StopListening();
			}
		}

		/// <summary>
		/// Returns the next port after current, or -1. For "8000-8002,9000": current -1 gives 8000,
		/// 8000 gives 8001, 8002 gives 9000 and 9000 gives -1. Entries that fail to parse are
		/// skipped.
		/// </summary>
		private static int NextPortInRange(string ranges, int current) {
			string[] parts = ByteSegments.Split(ranges, ",", true);

			for (int index = 0; index < parts.Length; index++) {
				if (parts[index].Length == 0)
					continue;

				string[] bounds = ByteSegments.Split(parts[index], "-", true);
				int start = 0;
				int end = 0;
				try {
					if (bounds.Length > 0) {
						start = int.Parse(bounds[0]);
						if (start > current)
							return start;
					}

					if (bounds.Length > 1) {
						end = int.Parse(bounds[1]);
						if (current < end)
							return (current + 1);
					} else {
						if (start == current)
							continue;
					}
				} catch (Exception) {
				}
			}

			return -1;
		}

		protected internal void StopListening() {
			CloseListener(true);
		}

		protected internal virtual void CloseListener(bool wait) {
			lock (SyncRoot) {
				if (!IsListening)
					return;

				// Clearing IsListening first stops the accept loop; closing the socket ends a
				// blocked Accept with an exception, and PulseAll wakes a loop waiting for
				// CanAccept.
				IsListening = false;

				if (listenerSocket != null) {
					try {
						listenerSocket.Shutdown(SocketShutdown.Receive);
					} catch (Exception) {
					}

					try {
						listenerSocket.Close();
					} catch (System.IO.IOException) {
					}
				}

				ThreadWaiter.PulseAll(SyncRoot);

				if (wait) {
					while (ListenerThread != null) {
						WaitRemaining();
					}
				}
			}
		}

		protected internal virtual void AcceptConnections() {
			IsListening = true;

			do {
				lock (SyncRoot) {
					while (!CanAccept() && IsListening) {
						ThreadWaiter.Wait(SyncRoot, 0);
					}

					if (!IsListening)
						break;
				}

				try {
					Socket client = listenerSocket.Accept();
					Exception closeError;

					lock (SyncRoot) {
						try {
							if (IsClientAllowed(client) == false) {
								try {
									client.Shutdown(SocketShutdown.Both);
								} catch (Exception ex) {
									closeError = ex;
								}

								try {
									client.Close();
								} catch (Exception ex) {
									closeError = ex;
								}
							}
						} catch (Exception handlerError) {
							// If IsClientAllowed throws, the client is closed and the error is
							// reported and stored with SetError; the loop keeps running.
							Exception failure = handlerError;

							try {
								client.Shutdown(SocketShutdown.Both);
							} catch (Exception ex) {
								closeError = ex;
							}

							try {
								client.Close();
							} catch (Exception ex) {
								closeError = ex;
							}

							string message = "Listening error: " + EngineException.FormatMessage(failure);
							ReportError(0, message);
							SetError(failure);
						}
					}
				} catch (SocketException) {
				} catch (System.IO.IOException) {
				} catch (Exception ex) {
					ReportError(0, EngineException.FormatMessage(ex));
				}
			} while (IsListening);

			// Drops the socket and wakes waiters, then clears ListenerThread, which ends
			// CloseListener's wait.
			lock (SyncRoot) {
				listenerSocket = null;
				ThreadWaiter.PulseAll(SyncRoot);
			}

			ListenerThread = null;
		}

		protected internal abstract bool CanAccept();
		protected internal abstract bool IsClientAllowed(Socket client);
	}
}
