/*
 * Entry point: turns on visual styles, then runs the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace EasyMonitor
{
	internal static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new EasyMonitorMain());
		}
	}
}
