/*
 * Tests the main window's slave and manufacturer choice, its log, its options and about box, and
 * the DataGridEXTextBoxColumn of ColumnStyles. The window tests each open a MainWindow and reach
 * its private fields and methods by reflection through Ui. The two column tests build a DataTable
 * and the column by hand on the UI thread, without a window or bus. The Message alias picks
 * Smi.Message over System.Windows.Forms.Message.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EasyMonitor.ColumnStyles;
using EasyMonitor.Properties;
using Message = Smi.Message;
using Xunit;

namespace EasyMonitor.Tests
{
	public class WindowTests
	{
		static void Check(Control parent, string name, bool on)
		{
			// The false argument to Find limits the search to direct children of parent.
			Ui.Run(() => ((CheckBox)parent.Controls.Find(name, false)[0]).Checked = on);
		}

		[Fact]
		public void SlaveChoiceDecidesAddressingAndEnabledControls()
		{
			using (MainWindow w = new MainWindow())
			{
				// CreateMsg is private and looked up by its (bool, bool) parameter types.
				MethodInfo createMsg = typeof(EasyMonitorMain).GetMethod("CreateMsg", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(bool), typeof(bool) }, null);
				Func<string> address = () => Ui.Run(() => {
					Message msg = (Message)createMsg.Invoke(w.Form, new object[] { false, true });
					string s = (msg.StartByte.SlaveAddr ? "slave " : "manu ") + msg.StartByte.Addr;
					// Only a message longer than two bytes has a first block to read the key from,
					// shown in hex.
					return msg.GetBytes().Length > 2 ? s + " key " + msg[0].ParamWord.ToString("x") : s;
				});
				Func<string> enabled = () => Ui.Run(() => (w.Get<GroupBox>("groupBoxInfo").Enabled ? "diag" : "-") + " " +
					(w.Get<Button>("btnReadParams").Enabled && w.Get<Button>("btnSendParams").Enabled && w.Get<Button>("btnSaveParams").Enabled ? "params" : "-"));

				Assert.Equal("manu 0", address());
				Assert.Equal("diag -", enabled());
				// One checked slave gives slave addressing and enables diagnosis and the parameter
				// buttons.
				w.Slaves(5);
				Assert.Equal("slave 5", address());
				Assert.Equal("diag params", enabled());
				// Two slaves fall back to manufacturer addressing with key 120 in the first block
				// and disable both.
				w.Slaves(5, 8);
				Assert.Equal("manu 0 key 120", address());
				Assert.Equal("- -", enabled());

				// Controls["2"] is the manufacturer radio button named 2, and choosing it changes
				// the address to manu 2 whether or not slaves are checked.
				Ui.Run(() => ((RadioButton)w.Get<Control>("controlManufacturer").Controls["2"]).Checked = true);
				Assert.Equal("manu 2 key 120", address());
				Assert.Equal("- -", enabled());
				w.Slaves();
				Assert.Equal("manu 2", address());
				// With only a manufacturer chosen, diagnosis and parameters are enabled again.
				Assert.Equal("diag params", enabled());
			}
		}

		[Fact]
		public void LogShowsEachExchangeAndIsSavedAndDeleted()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Slaves(1);
				w.Click("btnStop");
				w.Idle("stop");
				// Stop is the only exchange, so Single fails if anything else was sent.
				LogData row = w.Log.Single();
				Assert.Equal(row.Sent, row.Message);
				Assert.Equal("ACK", row.Answer);

				string path = Path.Combine(w.Folder, "bus.log");
				// The first item of the first menu saves the log through a modal file dialog,
				// hence Post.
				Ui.Post(() => w.Menu(0, 0).PerformClick());
				Ui.ChooseFile(w.Form, path);
				// Each line holds the time in the long time pattern (T), the sent bytes, the
				// message and the answer, joined by ';'.
				Assert.Equal(row.Time.ToString("T") + ";" + row.Sent + ";" + row.Message + ";ACK", File.ReadAllLines(path).Single());

				// The second item clears the log without a dialog, so Run is enough.
				Ui.Run(() => w.Menu(0, 1).PerformClick());
				Assert.Empty(w.Log);
			}
		}

		[Fact]
		public void OptionsKeepTheChosenPortForTheNextStart()
		{
			string other;
			using (MainWindow w = new MainWindow())
			{
				other = Path.Combine(w.Folder, "ttyOTHER");
				// ln -s gives the same pseudo-terminal a second name, so the window can open it
				// and BusSim still answers.
				Process.Start("ln", "-s \"" + w.Port + "\" \"" + other + "\"").WaitForExit();
				Ui.Post(() => w.Menu(1).PerformClick());
				Form options = w.Dialog();
				// The port name is typed into the options combo box through its private field.
				Ui.Run(() => Ui.Field<ComboBox>(options, "cbComPort").Text = other);
				Ui.Press(options, "OK");
				Ui.WaitFor(() => w.Get<ToolStripStatusLabel>("tsStatusPortName").Text == other, "the chosen port in the status bar");

				Ui.Run(() => w.Form.Close());
				// Reload reads the settings back from storage, so the check sees what a new start
				// would.
				Settings.Default.Reload();
				Assert.Equal(other, Settings.Default.ComPort);
				// The new form replaces the closed one in w.Form, so Dispose closes it at the end.
				w.Form = Ui.Run(() => new EasyMonitorMain());
				Ui.Run(() => w.Form.Show());
				Ui.WaitFor(() => w.Get<ToolStripStatusLabel>("tsStatusPortName").Text == other, "the kept port opened at the start");
			}
		}

		[Fact]
		public void AboutShowsNameAndVersions()
		{
			using (MainWindow w = new MainWindow())
			{
				Ui.Post(() => w.Menu(2, 0).PerformClick());
				Form about = w.Dialog();
				string[] texts = Ui.Run(() => Ui.All(about).Select(c => c.Text).ToArray());
				Assert.Contains("EasyMonitor", texts);
				// Version 1.0.0 is matched by prefix only, while the runtime version must match a
				// whole text.
				Assert.Contains(texts, t => t.StartsWith("Version 1.0.0"));
				Assert.Contains("Version " + Environment.Version, texts);
				Ui.Press(about, "OK");
			}
		}

		[Fact]
		public void GridColumnShowsBase16WithHAndMasksHiddenRows()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Wert", typeof(long));
			table.Columns.Add("Sichtbar", typeof(bool));
			table.Rows.Add(255L, true);
			// Both rows hold 255 and differ only in Sichtbar, which the column reads through
			// ColumnNameVisible.
			table.Rows.Add(255L, false);
			Ui.Run(() => {
				DataGridEXTextBoxColumn column = new DataGridEXTextBoxColumn();
				column.MappingName = "Wert";
				column.Base = 16;
				column.Length = 4;
				column.ColumnNameVisible = "Sichtbar";
				CurrencyManager source = (CurrencyManager)new BindingContext()[new DataView(table)];
				// Base 16 with Length 4 turns 255 into 00ffh: four hex digits, zero-padded, with h
				// appended.
				Assert.Equal("00ffh", column.ValueToString(255L, source, 0));
				Assert.Equal("********", column.ValueToString(255L, source, 1));
			});
		}

		[Fact]
		public void GridColumnPaintsTextAndEmptyValues()
		{
			// The table name Params matches the style's MappingName, so the grid uses these column
			// styles.
			DataTable table = new DataTable("Params");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Wert", typeof(long));
			table.Rows.Add("Laufzeit", 255L);
			table.Rows.Add("Leer", DBNull.Value);
			Ui.Run(() => {
				DataGridTableStyle style = new DataGridTableStyle();
				style.MappingName = "Params";
				DataGridEXTextBoxColumn name = new DataGridEXTextBoxColumn(), value = new DataGridEXTextBoxColumn();
				name.MappingName = "Name";
				value.MappingName = "Wert";
				value.Base = 16;
				style.GridColumnStyles.Add(name);
				style.GridColumnStyles.Add(value);
				using (DataGrid grid = new DataGrid())
				using (Bitmap bitmap = new Bitmap(200, 20))
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					grid.BindingContext = new BindingContext();
					grid.TableStyles.Add(style);
					grid.DataSource = table;
					CurrencyManager source = (CurrencyManager)grid.BindingContext[table];
					// Paint is protected and chosen by its seven parameter types.
					MethodInfo paint = typeof(DataGridEXTextBoxColumn).GetMethod("Paint", BindingFlags.NonPublic | BindingFlags.Instance, null,
						new[] { typeof(Graphics), typeof(Rectangle), typeof(CurrencyManager), typeof(int), typeof(Brush), typeof(Brush), typeof(bool) }, null);
					// Each column paints both rows, the second holding DBNull, and the test passes
					// if no call throws.
					foreach (DataGridEXTextBoxColumn column in new[] { name, value })
						for (int row = 0; row < 2; row++)
							paint.Invoke(column, new object[] { g, new Rectangle(0, 0, 200, 20), source, row, Brushes.White, Brushes.Black, false });
				}
			});
		}
	}
}
