using System;
using System.ComponentModel;
using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Public wrapper around one keyboard-interactive prompt.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public
	class SSHPrompt: ICloneable, global::System.IDisposable, IDescriptiveProps {
		private KeyboardPrompt obj = null;
		/// <summary>
		/// Creates its own engine prompt. The internal constructor wraps an existing one by
		/// reference instead.
		/// </summary>
		public SSHPrompt() {
			obj = new KeyboardPrompt();
		}
		public SSHPrompt(string prompt, bool echo) {
			obj = new KeyboardPrompt(prompt, echo);
		}
		internal SSHPrompt(KeyboardPrompt obj) {
			this.obj = obj;
		}
		internal KeyboardPrompt Unwrap() {
			return obj;
		}
		[DefaultValue(false)]
		public bool Echo { 
			get {
				try {
					return obj.GetEcho();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetEcho(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue("")]
		public string Prompt { 
			get {
				try {
					return obj.GetPrompt();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetPrompt(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}
		/// <summary>
		/// Disposes the engine prompt only when it implements IDisposable. Later property use
		/// throws NullReferenceException.
		/// </summary>
		public void Dispose() {
			if (!(obj == null) & obj is global::System.IDisposable) {
				((global::System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		/// <summary>
		/// Deep copy through the engine prompt's Copy, so editing the clone leaves the original
		/// unchanged.
		/// </summary>
		public object Clone() {
			return new SSHPrompt((KeyboardPrompt)this.obj.Copy());
		}


				 [EditorBrowsable(EditorBrowsableState.Never)]
				 public string[] GetDescriptiveProps() {
					 if (obj is IDescriptiveProps) {
						 return ((IDescriptiveProps)obj).GetDescriptiveProps();
					 }
					return new string[0];
				 }

				 [EditorBrowsable(EditorBrowsableState.Never)]
				 public bool GetShouldSerialize() {
					 if (obj is IDescriptiveProps) {
						return ((IDescriptiveProps)obj).GetShouldSerialize();
					}
					return false;
				 }
	}

}
