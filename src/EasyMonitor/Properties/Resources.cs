/*
 * Gives each UI string as a property that looks up a fixed key through one shared ResourceManager.
 * The lookup runs anew on every read with the current UI culture, so a culture change made while
 * running shows up on the next read. A key with no entry in the resources returns null from
 * GetString rather than throwing.
 */
using System.Globalization;
using System.Resources;

namespace EasyMonitor.Properties
{
	/// <summary>
	/// Typed access to the strings of Resources.resx.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// The base name must match the name of the embedded resources in the assembly, or every
		/// lookup throws MissingManifestResourceException.
		/// </summary>
		static readonly ResourceManager resourceMan = new ResourceManager("EasyMonitor.Properties.Resources", typeof(Resources).Assembly);

		static string Get(string name) {
			// When the current UI culture has no entry for the key, ResourceManager falls back
			// through the parent cultures to the neutral resources.
			return resourceMan.GetString(name, CultureInfo.CurrentUICulture);
		}

		internal static string AllManu { get { return Get("AllManu"); } }
		internal static string EMailQuestion { get { return Get("EMailQuestion"); } }
		internal static string Question { get { return Get("Question"); } }
		internal static string SerialPortWasOpenError { get { return Get("SerialPortWasOpenError"); } }
		internal static string SerialPortCouldNotOpenError { get { return Get("SerialPortCouldNotOpenError"); } }
		internal static string SerialPortWriteError { get { return Get("SerialPortWriteError"); } }
		internal static string CommError { get { return Get("CommError"); } }
		internal static string MotorsOneError { get { return Get("MotorsOneError"); } }
		internal static string MotorsOneDown { get { return Get("MotorsOneDown"); } }
		internal static string MotorsOneUp { get { return Get("MotorsOneUp"); } }
		internal static string ProtocolError { get { return Get("ProtocolError"); } }
		internal static string MotorsAllStop { get { return Get("MotorsAllStop"); } }
		internal static string MotorsAllDirs { get { return Get("MotorsAllDirs"); } }
		internal static string Manu { get { return Get("Manu"); } }
		internal static string Conflict { get { return Get("Conflict"); } }
		internal static string Formaterror { get { return Get("Formaterror"); } }
		internal static string ParamLoadMsg { get { return Get("ParamLoadMsg"); } }
		internal static string ParamFile { get { return Get("ParamFile"); } }
		internal static string SlaveSearch { get { return Get("SlaveSearch"); } }
		internal static string NoConflictsFound { get { return Get("NoConflictsFound"); } }
		internal static string IdSearch { get { return Get("IdSearch"); } }
		internal static string LogFileFilter { get { return Get("LogFileFilter"); } }
		internal static string ParamFileLoadError { get { return Get("ParamFileLoadError"); } }
	}
}
