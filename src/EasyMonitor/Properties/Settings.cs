/*
 * Stores per-user settings through ApplicationSettingsBase. Each property reads and writes the
 * entry with its own name, and the attribute default applies until a value has been saved.
 * FormOptions reads and saves them through the one shared instance.
 */
using System.Configuration;

namespace EasyMonitor.Properties
{
	/// <summary>
	/// User settings, kept between runs by Save.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that reads and writes from several threads are
		/// locked.
		/// </summary>
		static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default {
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string ComPort {
			get { return (string)this["ComPort"]; }
			set { this["ComPort"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string ComPortDebug {
			get { return (string)this["ComPortDebug"]; }
			set { this["ComPortDebug"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool EnableComDebug {
			get { return (bool)this["EnableComDebug"]; }
			set { this["EnableComDebug"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ExpertSettings {
			get { return (bool)this["ExpertSettings"]; }
			set { this["ExpertSettings"] = value; }
		}

		/// <summary>Milliseconds of silence that end a frame.</summary>
		[UserScopedSetting, DefaultSettingValue("20")]
		public decimal Timeout {
			get { return (decimal)this["Timeout"]; }
			set { this["Timeout"] = value; }
		}
	}
}
