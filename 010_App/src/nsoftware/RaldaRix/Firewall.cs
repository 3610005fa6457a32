/*
 * Wraps an engine-side FirewallSettings as a public Firewall whose properties read and write the
 * engine object directly, turning each EngineException into a RaldaRixException. Cloning copies
 * the engine object, and disposal releases and then forgets it.
 */
using System;

namespace nsoftware.RaldaRix {
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Firewall  : System.ICloneable, System.IDisposable, App.Certificates.IDescriptiveProps {

		/// <summary>
		/// The settings object every property uses; set to null by Dispose.
		/// </summary>
		private App.Certificates.FirewallSettings obj = null;

		public Firewall() {
			obj = new App.Certificates.FirewallSettings();
		}
		/// <summary>
		/// Adopts the given settings without copying, so changes through this wrapper are visible
		/// to other holders of the same object.
		/// </summary>
		internal Firewall(App.Certificates.FirewallSettings obj) {
			this.obj = obj;
		}

		internal App.Certificates.FirewallSettings Unwrap() {
			return obj;
		}


        [System.ComponentModel.DefaultValue(false)]
		public bool AutoDetect {
			
			get {
				try {
					return obj.GetAutoDetect();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetAutoDetect(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        [System.ComponentModel.DefaultValue(FirewallTypes.fwNone)]
		public FirewallTypes FirewallType {
			
			// FirewallTypes converts to and from the engine's integer by a plain cast; an engine
			// value with no enum member is returned without error.
			get {
				try {
					return (FirewallTypes)obj.GetProxyType();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetProxyType((int)value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        [System.ComponentModel.DefaultValue("")]
		public string Host {
			
			get {
				try {
					return obj.GetHost();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetHost(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        [System.ComponentModel.DefaultValue("")]
		public string Password {
			
			get {
				try {
					return obj.GetPassword();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetPassword(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        /// <summary>
        /// Passed to the engine as an int with no range check in this wrapper; DefaultValue(0) only
        /// affects designer serialization.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
		public int Port {
			
			get {
				try {
					return obj.GetPort();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetPort(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        [System.ComponentModel.DefaultValue("")]
		public string User {
			
			get {
				try {
					return obj.GetUser();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetUser(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		
		/// <summary>Releases all resources used by this object.</summary>
		public void Dispose() {
			// The engine object is disposed only if it implements IDisposable; obj is nulled in
			// every case, so a second call does nothing.
			if (obj != null) {
				if (obj is IDisposable) {
					((IDisposable)obj).Dispose();
				}
			}
			obj = null;
		}
		
		/// <summary>Creates a copy of the object.</summary>
		public object Clone() {
			// Wraps the engine's clone, so the copy and this instance hold different settings
			// objects.
			return new Firewall((App.Certificates.FirewallSettings)obj.Clone());
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Delegates when the settings object implements IDescriptiveProps; otherwise it
			// reports an empty array.
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[]{};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}

}
