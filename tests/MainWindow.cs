using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EasyMonitor.Properties;
using Xunit;

namespace EasyMonitor.Tests
{
	/// <summary>
	/// The one UI thread of all tests (Mono runs WinForms on one thread) and the ways a test reaches
	/// into it: Run waits for the call, Post does not (for a click that opens a modal dialog).
	/// </summary>
	static class Ui
	{
		// Made by a local, not the field: the thread may not touch the class while its static
		// constructor waits.
		static readonly Control marshal = Start();

		static Control Start()
		{
			Control control = null;
			Exception error = null;
			ManualResetEvent ready = new ManualResetEvent(false);
			Thread thread = new Thread(() => {
				try {
					control = new Control();
					control.CreateControl();
				} catch (Exception e) {
					error = e;
				}
				ready.Set();
				if (error == null)
					Application.Run();
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			ready.WaitOne();
			if (error != null)
				throw error;
			return control;
		}

		public static T Run<T>(Func<T> func) { return (T)marshal.Invoke(func); }
		public static void Run(Action action) { marshal.Invoke(action); }
		public static void Post(Action action) { marshal.BeginInvoke(action); }

		public static void WaitFor(Func<bool> done, string what, int ms = 20000)
		{
			for (Stopwatch sw = Stopwatch.StartNew(); !Run(done); Thread.Sleep(50))
				Assert.True(sw.ElapsedMilliseconds < ms, "waited in vain for " + what);
		}

		public static T Field<T>(object obj, string name)
		{
			return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
		}

		public static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control child in All(c))
					yield return child;
			}
		}

		/// <summary>Waits for a modal dialog (a form other than the main window) and returns it.</summary>
		public static Form Dialog(Form main)
		{
			Form dialog = null;
			WaitFor(() => (dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != main && f.Visible)) != null, "a dialog");
			return dialog;
		}

		/// <summary>The caption and the text of a message box, which Mono keeps in a field.</summary>
		public static string Text(Form dialog)
		{
			return Run(() => dialog.Text + "\n" + string.Join("\n", dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog))));
		}

		/// <summary>Clicks the dialog's button whose text, without '&amp;', starts with one of the given.</summary>
		public static void Press(Form dialog, params string[] texts)
		{
			Run(() => All(dialog).OfType<Button>().First(b => texts.Any(t => b.Text.Replace("&", "").StartsWith(t))).PerformClick());
			WaitFor(() => !dialog.Visible, "the dialog to close");
		}

		/// <summary>
		/// Answers an open or save file dialog with the given path, after a click on "Personal":
		/// Mono's dialog may start in a folder that no longer exists and then refuses any name typed.
		/// </summary>
		public static void ChooseFile(Form main, string path)
		{
			Form dialog = Dialog(main);
			Run(() => {
				Control personal = All(dialog).First(c => c.Text == "Personal");
				personal.GetType().GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(personal, null);
			});
			Run(() => All(dialog).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
			Press(dialog, "Save", "Open", "OK");
		}
	}

	/// <summary>
	/// The main window as Program creates it, started in a folder with the program's CSV/, its
	/// port set to a fresh bus stand-in of the drives in stubs/bus.txt.
	/// </summary>
	class MainWindow : IDisposable
	{
		public static readonly string Root = FindRoot();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "emtest-" + Guid.NewGuid().ToString("N"));
		public readonly string Port;
		public EasyMonitorMain Form;
		Process bus;

		static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs", "bus.txt")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		/// <param name="prepare">changes the working folder before the start, e.g. to add a parameter file</param>
		/// <param name="start">false: the caller shows the window itself (Show)</param>
		public MainWindow(Action<string> prepare = null, bool start = true)
		{
			Directory.CreateDirectory(Path.Combine(Folder, "CSV"));
			foreach (string file in Directory.GetFiles(Path.Combine(Root, "src", "CSV")))
				File.Copy(file, Path.Combine(Folder, "CSV", Path.GetFileName(file)));
			prepare?.Invoke(Folder);
			Port = Path.Combine(Folder, "ttyBUS");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "stubs", "BusSim", "bin", "Debug", "net48", "BusSim.exe")
				+ "\" \"" + Port + "\" \"" + Path.Combine(Root, "stubs", "bus.txt") + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardInput = true;
			bus = Process.Start(psi);
			bus.StandardOutput.ReadLine();
			Settings.Default.ComPort = Port;
			Environment.CurrentDirectory = Folder;
			Form = Ui.Run(() => new EasyMonitorMain());
			if (start)
				Show();
		}

		public void Show()
		{
			Ui.Run(() => Form.Show());
			Ui.WaitFor(() => Get<ToolStripStatusLabel>("tsStatusPortName").Text == Port, "the port in the status bar");
		}

		public T Get<T>(string field) { return Ui.Run(() => Ui.Field<T>(Form, field)); }
		public void Click(string button) { Ui.Run(() => Ui.Field<Button>(Form, button).PerformClick()); }
		public void Post(string button) { Ui.Post(() => Ui.Field<Button>(Form, button).PerformClick()); }
		public void Page(string page) { Ui.Run(() => Get<TabControl>("tabMain").SelectedTab = Get<TabPage>(page)); }
		public ToolStripItem Menu(int menu, int item = -1)
		{
			return Ui.Run(() => {
				ToolStripMenuItem top = (ToolStripMenuItem)Get<MenuStrip>("menuStripMain").Items[menu];
				return item < 0 ? top : top.DropDownItems[item];
			});
		}
		public Form Dialog() { return Ui.Dialog(Form); }

		public List<LogData> Log { get { return Ui.Run(() => Ui.Field<BindingList<LogData>>(Form, "_log").ToList()); } }

		/// <summary>Waits until the message queue is empty and the log has answers.</summary>
		public void Idle(string what)
		{
			Thread.Sleep(100);
			Ui.WaitFor(() => Ui.Field<Smi.MessageQueue>(Form, "msgQueue").Count == 0, what);
		}

		public void Slaves(params int[] slaves)
		{
			Ui.Run(() => {
				Control boxes = Get<Control>("controlSlaveAddr");
				foreach (CheckBox box in Ui.All(boxes).OfType<CheckBox>())
					box.Checked = slaves.Contains(box.TabIndex);
			});
		}

		public void Dispose()
		{
			Ui.Run(() => Form.Close());
			bus.Kill();
			bus.WaitForExit();
			Environment.CurrentDirectory = Root;
			Directory.Delete(Folder, true);
		}
	}
}
