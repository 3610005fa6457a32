/*
 * Adds time limits, thread binding, a GUI flag and session recording to CodecBase. A caller marks
 * the start of an operation with ResetTimeoutState, then loops on WaitFor, WaitRemaining or
 * WaitBriefly. Each wait rethrows any recorded error, pumps Windows Forms messages when a GUI is
 * usable, and waits on SyncRoot for at most 20 ms. SetTimeout and Interrupt pulse SyncRoot, and
 * Interrupt also records error 301 for the waiter to raise. Recording writes traffic to a file as
 * expect and send script commands with escaped bytes.
 */
using System;

#pragma warning disable 0067
#pragma warning disable 0219
#pragma warning disable 1591

namespace App.Certificates
{
	internal class TimedCodec : CodecBase
	{
		protected internal OperationHandle PendingOperation = null;
		
		/// <summary>
		/// Timeout is in seconds unless TimeoutInMilliseconds has set TimeoutMultiplier to 1. A
		/// StartTime of 0 means no deadline is running.
		/// </summary>
		protected internal int Timeout = 0;
		protected internal long StartTime = 0L;
		protected internal bool AbsoluteTimeout = false;
		protected internal int TimeoutMultiplier = 1000;

		protected internal System.Threading.Thread MasterThread = null;
		/// <summary>
		/// Earlier master threads, pushed by BindThread and popped by RestoreThread.
		/// </summary>
		private NativeObjectList threadStack = new NativeObjectList();
		
		protected internal bool SynchronizeEvents = false;
		private bool useMasterThread = true;
		
		private bool guiAvailable = false;
		private bool useCustomEventQueue = true;

		private string recordFilePath = CodecBase.EmptyString;
        private CertFileWriter recordWriter = null;

		/// <summary>
		/// DefaultGuiAvailable is static and already true before any instance exists, and an
		/// EngineException from the GUI check is ignored. SyncRoot, which OnFlagChanged locks on,
		/// has been set by the base constructor.
		/// </summary>
		internal TimedCodec(object syncRoot) : base(syncRoot)
		{
			try
			{
				this.OnFlagChanged(TimedCodec.DefaultGuiAvailable);
			}
			catch (EngineException)
			{
			}
		}

		protected internal void SetUseMasterThread(bool value)
		{
			this.useMasterThread = value;
		}

		/// <summary>
		/// Hides the static base method and reports the useMasterThread flag, which ApplyConfig
		/// returns for UseMasterThread.
		/// </summary>
		protected internal bool IsMonoRuntime()
		{
			return this.useMasterThread;
		}
		
		protected internal void SetSynchronizeEvents(bool value)
		{
			this.SynchronizeEvents = value;
		}

		/// <summary>
		/// Hides the base method and returns SynchronizeEvents.
		/// </summary>
		protected internal bool GetSyncRoot()
		{
			return this.SynchronizeEvents;
		}

		/// <summary>
		/// Binds only while useMasterThread is set.
		/// </summary>
		internal void BindCurrentThread()
		{
			if (this.useMasterThread)
				this.BindThread(ThreadWaiter.kl());
		}

		/// <summary>
		/// Only a change of thread pushes the previous master, which may be null, so RestoreThread
		/// can return to it.
		/// </summary>
		internal void BindThread(System.Threading.Thread thread)
		{
            if (MasterThread != thread)
			{
                threadStack.Add(MasterThread);
				MasterThread = thread;
			}
		}

		/// <summary>
		/// Pops the most recently saved master; with nothing saved, the master becomes null.
		/// </summary>
		internal void RestoreThread()
		{
            if (threadStack.GetCount() > 0)
			{
                MasterThread = (System.Threading.Thread)threadStack.GetItem(threadStack.GetCount() - 1);
                threadStack.RemoveItem(threadStack.GetCount() - 1);
            }
			else
			{
                MasterThread = null;
			}
		}

		/// <summary>
		/// Follows the same query-or-set rule as the base, and names not listed here go to
		/// CodecBase.ApplyConfig. Setting RecordToFile closes any current recording and starts a
		/// new one at the given path; an empty path only stops it.
		/// </summary>
		protected internal override string ApplyConfig(ChannelOptions option)
		{
			if (option.NameEquals("AbsoluteTimeout"))
			{
			    if (!option.HasValue()) return CodecBase.EmptyString + this.GetAbsoluteTimeout();
				this.SetAbsoluteTimeout(option.GetBoolValue());
			}
			else if (option.NameEquals("UseMasterThread"))
			{
			    if (!option.HasValue()) return CodecBase.EmptyString + this.IsMonoRuntime();
				this.SetUseMasterThread(option.GetBoolValue());
			}
			else if (option.NameEquals("SynchronizeEvents"))
			{
			    if (!option.HasValue()) return CodecBase.EmptyString + this.GetSyncRoot();
				this.SetSynchronizeEvents(option.GetBoolValue());
			}
			else if (option.NameEquals("TimeoutInMilliseconds"))
			{
			    if (!option.HasValue()) return CodecBase.EmptyString + (TimeoutMultiplier == 1);
                // True means Timeout counts milliseconds (multiplier 1); false means seconds
                // (1000).
                TimeoutMultiplier = option.GetBoolValue()? 1:1000;
			}
			else if (option.NameEquals("GuiAvailable"))
			{
			    if (!option.HasValue()) return CodecBase.EmptyString + this.IsGuiAvailable();
				this.OnFlagChanged(option.GetBoolValue());
			}
			else if (option.NameEquals("RecordToFile"))
			{
			    if (!option.HasValue()) return this.GetRecordFilePath();
				this.SetRecordFilePath(option.GetValue());
				this.StartRecording();
			}
			else if (option.NameEquals("UseCustomAWTEventQueue"))
			{
			    if (!option.HasValue()) return "" + this.GetUseCustomEventQueue();
				this.SetUseCustomEventQueue(option.GetBoolValue());
			}
			else
			{
				return base.ApplyConfig(option);
			}

			return CodecBase.EmptyString;
		}

		public virtual void SetAbsoluteTimeout(bool value)
		{
			AbsoluteTimeout = value;
		}

		public virtual bool GetAbsoluteTimeout()
		{
			return AbsoluteTimeout;
		}

        public void SetRecordFilePath(string path)
        {
            recordFilePath = path;
        }

        public string GetRecordFilePath()
        {
            return recordFilePath;
        }

		/// <summary>
		/// The pulse under the lock lets threads waiting on SyncRoot re-check the new timeout.
		/// </summary>
		public virtual void SetTimeout(int timeout)
		{
            object os;

			{
                System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					Timeout = timeout;
					ThreadWaiter.PulseAll(SyncRoot);
				}
                finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		public int GetTimeout()
		{
			return Timeout;
		}

		public bool GetUseCustomEventQueue()
		{
			return this.useCustomEventQueue;
		}

		public void SetUseCustomEventQueue(bool value)
		{
			this.useCustomEventQueue = value;
		}

		/// <summary>
		/// Starts a new operation: binds the calling thread when events are synchronized, restarts
		/// the clock and drops any pending error. DeferredException is kept.
		/// </summary>
		internal void ResetTimeoutState()
		{
            object os;

			{
                System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					if (this.SynchronizeEvents)
						this.BindCurrentThread();

				    this.UpdateStartTime();
				    PendingException = null;
				}
				finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		/// <summary>
		/// A Timeout of 0 disables the deadline by leaving StartTime at 0.
		/// </summary>
		internal virtual void UpdateStartTime()
		{
			StartTime = Timeout == 0 ? 0L : ArrayHelper.GetTimeMillis();
		}

		public virtual void Interrupt()
		{
			this.RaiseInterrupt();
		}
		
		internal virtual void RaiseInterrupt()
		{
            object os;

			{
                System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					this.SetError(new EngineException(301, "Interrupted."));
					ThreadWaiter.PulseAll(SyncRoot);
				}
				finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		/// <summary>
		/// Looks up System.Web.HttpContext for the running runtime's major and minor version by
		/// reflection. It returns the static Current, or null when the type or property is absent.
		/// </summary>
		private object GetHttpContext()
		{
			System.Version v = System.Environment.Version;
			string tn = "System.Web.HttpContext, System.Web, Version=" + v.Major + "." + v.Minor + ".0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
			System.Type ht = System.Type.GetType(tn);
			if (ht != null)
			{
				System.Reflection.PropertyInfo pi = ht.GetProperty("Current");
				if (pi != null)
				{
					return pi.GetValue(null, null);
				}
			}
			return null;
		}
		private object TryGetHttpContext()
		{
			try
			{
				return this.GetHttpContext();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Runs only on the first Dispose, explicit or from the finalizer: it wakes waiters with an
		/// interrupt and closes the recording.
		/// </summary>
		public override void ReleaseResources(bool disposing)
		{
            if (disposing && !IsDisposed)
			{
				this.RaiseInterrupt();
				this.StopRecording();
			}
		}

		/// <summary>
		/// A true value is kept only when no HTTP context is current; false is stored as is.
		/// </summary>
		public override void OnFlagChanged(bool value)
		{
            object os;

			{
                System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					guiAvailable = value;
					if (value)
					{
						guiAvailable = (this.TryGetHttpContext() == null);
					}
				}
                finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		public bool IsGuiAvailable()
		{
			return guiAvailable;
		}

		/// <summary>
		/// With a relative timeout, activity restarts the clock, so the limit measures idle time.
		/// With AbsoluteTimeout it counts from ResetTimeoutState.
		/// </summary>
		public virtual void CheckTimeout(int value)
		{
			if (!AbsoluteTimeout && StartTime != 0L)
				this.UpdateStartTime();
		}

		public void WaitBriefly()
		{
			this.WaitFor(50);
		}

		internal void WaitRemaining()
		{
			// Milliseconds left before the deadline, or 100 when none is set. Example: Timeout 30
			// in seconds, started at T, gives T + 30000 - now; once that goes negative, WaitFor
			// throws 201.
			int remaining = StartTime == 0L ? 100 : (int) (StartTime + Timeout*TimeoutMultiplier - ArrayHelper.GetTimeMillis());
			this.WaitFor(remaining);
		}

		/// <summary>
		/// Errors are checked before and after waiting, so an interrupt raised during the wait
		/// surfaces at once. A wait of 0 only checks errors and pumps messages. Waits are capped at
		/// 20 ms, so callers loop.
		/// </summary>
		internal virtual void WaitFor(int milliseconds)
		{
            object os;

			{
                System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					if (milliseconds < 0)
						throw new EngineException(201, "Timeout.");

				    this.ThrowPendingErrors();

					if (guiAvailable)
					{
						// Message pumping happens only on a thread running a Windows Forms message
						// loop.
						if (System.Windows.Forms.Application.MessageLoop)
						{
							System.Windows.Forms.Application.DoEvents();
						}
					}
				
    				if (milliseconds > 0)
						ThreadWaiter.Wait(SyncRoot, (milliseconds > 20)? 20: milliseconds);

					this.ThrowPendingErrors();
				}
                finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		/// <summary>
		/// Closes any current writer first; an IO failure opening the new file becomes 303.
		/// </summary>
		internal void StartRecording()
		{
            this.StopRecording();

			if (recordFilePath.Length > 0)
			{
				try
				{
                    recordWriter = new CertFileWriter(recordFilePath, true);
				}
				catch (System.IO.IOException)
				{
					throw new EngineException(303, "Error opening file to record.");
				}
			}
		}

        /// <summary>
        /// IO errors on close are ignored, and the writer is dropped either way.
        /// </summary>
        internal void StopRecording()
        {
            if (recordWriter != null)
            {
                try
                {
                    try
                    {
                        recordWriter.kQ();
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
                finally
                {
                    recordWriter = null;
                }
            }
		}

        internal void RecordData(int direction, byte[] buffer, int offset, int count)
        {
            this.RecordExpectOrSend(direction, buffer, offset, count, "");
        }

		/// <summary>
		/// Nothing is written without a writer, or when there are no bytes and no suffix. Direction
		/// 0 records an expect -exact line, 1 a send -nonewline line, and other values write
		/// nothing. IO errors become 304.
		/// </summary>
		internal void RecordExpectOrSend(int direction, byte[] buffer, int offset, int count, string suffix)
		{
            if (recordWriter != null && !(count <= 0 && !(suffix.Length > 0)))
            {
                try
                {
                    switch (direction)
                    {
                        case 0:
                            recordWriter.kR(ByteSegments.GetBytes("\r\nexpect -exact \""));
                            this.RecordEscapedBytes(ByteSegments.CopyRange(buffer, offset, count));
                            this.RecordEscapedBytes(ByteSegments.FromAsciiText(suffix));
                            recordWriter.kR(ByteSegments.GetBytes("\"\r\n"));

                            break;

                        case 1:
                            recordWriter.kR(ByteSegments.GetBytes("\r\nsend -nonewline \""));
                            this.RecordEscapedBytes(ByteSegments.CopyRange(buffer, offset, count));
                            this.RecordEscapedBytes(ByteSegments.FromAsciiText(suffix));
                            recordWriter.kR(ByteSegments.GetBytes("\"\r\n"));

                            break;
                    }
                }
                catch (System.IO.IOException)
                {
                    throw new EngineException(304, "Error writing recorded data to file.");
                }
            }
		}

        /// <summary>
        /// CR, LF and characters from space to z are written as themselves, with a backslash before
        /// backslash, dollar, quote and square brackets. Any other byte becomes a backslash and
        /// three octal digits. Example: 27 gives \033 and 200 gives \310.
        /// </summary>
        internal void RecordEscapedBytes(byte[] data)
        {
            try
            {
            for (int i = 0; i < data.Length; i++)
            {
                char c;

			    if ((c = (char) data[i]) == '\n' || c == '\r' || (c >= ' ' && c <= 'z'))
					{
						switch (c)
						{
							case '\\':
							case '$':
							case '"':
							case '{':
							case '}':
							case '[':
							case ']':

                                recordWriter.kR(ByteSegments.GetBytes("\\"));
                                break;
						}

                        recordWriter.kR(c);
                    }
				    else
				    {
						int c0 = (int) data[i];
                    recordWriter.kR(ByteSegments.GetBytes(
                    "\\" + (c0 >> 6 & 7) +
                           (c0 >> 3 & 7) +
                           (c0      & 7)));
            }
                }
            }
            catch (System.IO.IOException)
			{
				throw new EngineException(304, "Error writing recorded data to file.");
            }
        }

        /// <summary>
        /// Read by the constructor; static initializers run before the first instance is built.
        /// </summary>
        private static bool DefaultGuiAvailable = true;

        internal static string[] LogLabels = { "CLIENT", "SERVER", "INFO" };
	}
}
