/*
 * Tests the address configuration page against the BusSim process that MainWindow starts: a search
 * and conflict resolution, an edited slave address that is sent and then used, saving the table,
 * and printing. Each test opens its own MainWindow in a fresh folder and drives the form's private
 * controls by field name through Ui on the single UI thread. It then checks the grid rows, the
 * exchange log or the file written. Rows and AddRows read and fill the grid's table, while Call
 * and Ink let the print test raise the print events itself and measure the dark pixels on each
 * page.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EasyMonitor.Properties;
using Xunit;

namespace EasyMonitor.Tests
{
	public class AddressTests
	{
		/// <summary>The rows of the address table as the page shows them, the cells joined by ';'.</summary>
		static string[] Rows(MainWindow w)
		{
			// Cells are joined by their FormattedValue, so an ID shows as the grid formats it,
			// e.g. 0x10203040 as "10203040h", and an empty comment leaves a trailing ';'.
			return Ui.Run(() => w.Get<DataGridView>("dgvAddr").Rows.Cast<DataGridViewRow>()
				.Select(r => string.Join(";", r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))).ToArray());
		}

		/// <summary>Adds rows (ID, slave, manufacturer, type, comment) to the address table as the search does.</summary>
		static void AddRows(MainWindow w, params object[][] rows)
		{
			Ui.Run(() => {
				// The boxed values are ints, and unboxing needs the exact type, so each goes
				// through (int) before (byte). AcceptChanges leaves every added row in the
				// Unchanged state.
				foreach (object[] r in rows)
					w.Get<SMIData>("smiData").Addr.AddAddrRow((uint)r[0], (byte)(int)r[1], (byte)(int)r[2], (byte)(int)r[3], (string)r[4]).AcceptChanges();
			});
		}

		[Fact]
		public void SearchShowsDrivesAndConflictAndResolvingGivesFreeSlaves()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Page("pageAdrConfig");
				w.Click("btnSearchSlaves");
				Ui.WaitFor(() => w.Get<Button>("btnSearchSlaves").Enabled, "the end of the search", 30000);
				// The columns read ID, manufacturer, type, slave and comment: one drive at slave
				// 1, and a row of ID 0 at slave 2 marked as a conflict.
				Assert.Equal(new[] { "10203040h;1;1;1;", "0h;0;0;2;" + Resources.Conflict }, Rows(w));

				// Only the log rows after this count belong to the conflict resolution.
				int sent = w.Log.Count;
				w.Click("btnResolveConflicts");
				Ui.WaitFor(() => w.Get<Label>("labelProgressAddr").Text == "", "the end of the ID search", 30000);
				// Idle then waits for the message queue to drain, so the log holds every answer
				// before it is read.
				w.Idle("the ID search");
				Assert.Equal(new[] { "10203040h;1;1;1;", "10203055h;1;0;2;", "2000ABCDh;2;0;3;" }, Rows(w));
				// slave 2 reset to 0, then B (manufacturer 1) and C (2) given 2 and 3 by their IDs: only the drive of that ID answers ACK
				var log = w.Log.Skip(sent).ToList();
				// Each expected write is matched by its start, and Single also fails if it was
				// sent more than once.
				foreach (string write in new[] { "52 3C 00", "41 FD 55 30 20 10 3C 02", "42 FD CD AB 00 20 3C 03" })
					Assert.Equal("ACK", log.Single(r => r.Sent.StartsWith(write)).Answer);

				sent = w.Log.Count;
				// Post, not Click, because the message box is modal and Ui.Run would block on it;
				// a second resolution must send nothing, so the log count stays the same.
				w.Post("btnResolveConflicts");
				Form box = w.Dialog();
				Assert.Contains(Resources.NoConflictsFound, Ui.Text(box));
				Ui.Press(box, "OK");
				Assert.Equal(sent, w.Log.Count);
			}
		}

		[Fact]
		public void EditedSlaveAddressIsSentAndTheDriveAnswersUnderIt()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Page("pageAdrConfig");
				AddRows(w, new object[] { 0x10203040u, 1, 1, 1, "" });
				// The value goes through the grid's editing control, as typing would, so it passes
				// the grid's own parsing; column 3 is the slave.
				DataGridViewCell cell = Ui.Run(() => {
					DataGridView grid = w.Get<DataGridView>("dgvAddr");
					grid.CurrentCell = grid.Rows[0].Cells[3];
					grid.BeginEdit(true);
					grid.EditingControl.Text = "5";
					grid.EndEdit();
					return grid.CurrentCell;
				});
				Assert.Equal("10203040h;1;1;5;", Rows(w)[0]);
				Assert.Equal(Globals.CellStyleMod.BackColor, Ui.Run(() => cell.Style.BackColor));

				w.Click("btnSendSlaveAddresses");
				w.Idle("sending the slave address");
				// The write carries the ID 10203040h low byte first, 40 30 20 10, and ends with
				// the new slave 05.
				Assert.StartsWith("41 FD 40 30 20 10 3C 05", w.Log.Single().Sent);
				Assert.Equal("ACK", w.Log.Single().Answer);

				// drive A (at 25 %) now answers a position read at slave 5
				w.Page("pageDrive");
				// Slaves checks only the box whose TabIndex is 5, so polling addresses slave 5.
				w.Slaves(5);
				Ui.Run(() => w.Get<CheckBox>("checkBoxGetPos").Checked = true);
				Ui.WaitFor(() => w.Get<TextBox>("tbReqPosition").Text == (25.0).ToString("N2"), "the position of drive A at slave 5");
				Ui.Run(() => w.Get<CheckBox>("checkBoxGetPos").Checked = false);
			}
		}

		[Fact]
		public void SaveWritesTheAddressTable()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Page("pageAdrConfig");
				AddRows(w, new object[] { 0x10203040u, 1, 1, 1, "" }, new object[] { 0u, 2, 0, 0, Resources.Conflict });
				// Post, since the save dialog is modal; ChooseFile then types this path into it.
				string file = Path.Combine(w.Folder, "adressen.csv");
				w.Post("btnSaveAddrConfig");
				Ui.ChooseFile(w.Form, file);
				// The file pads the ID to eight hex digits, so 0 becomes 00000000h, unlike the
				// grid's 0h.
				Assert.Equal(new[] { "10203040h;1;1;1;", "00000000h;0;0;2;" + Resources.Conflict }, File.ReadAllLines(file));
			}
		}

		[Fact]
		public void PrintCancelPrintsNothingAndPagesHoldEachRowOnceUnderHeads()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Page("pageAdrConfig");
				const int count = 120;
				// This adds 120 rows with IDs 1 to 120 and slaves 0 to 15 (i % 16), more than one
				// page holds.
				AddRows(w, Enumerable.Range(1, count).Select(i => new object[] { (uint)i, i % 16, 1, 0, "" }).ToArray());

				w.Post("btnPrintAddrConfig");
				Form dialog = w.Dialog();
				// The dialog form keeps its PrintDialog in the non-public field owner, and its
				// Document is what the page prints.
				PrintDocument doc = Ui.Run(() => ((PrintDialog)Ui.Field<CommonDialog>(dialog, "owner")).Document);
				int printed = 0;
				// BeginPrint counts the starts of printing, so Cancel must leave it at 0.
				Ui.Run(() => doc.BeginPrint += delegate { printed++; });
				Ui.Press(dialog, "Cancel");
				Assert.Equal(0, printed);

				// Mono's PrintDocument.Print needs an installed printer, so the test runs the pages itself
				List<List<int>> rows = new List<List<int>>();
				List<Bitmap> pages = new List<Bitmap>();
				Ui.Run(() => {
					DataGridView grid = w.Get<DataGridView>("dgvAddr");
					// CellFormatting fires for each cell drawn, so each page's list records the
					// grid rows that page drew, each once.
					DataGridViewCellFormattingEventHandler drawn = (s, e) => { if (!rows.Last().Contains(e.RowIndex)) rows.Last().Add(e.RowIndex); };
					grid.CellFormatting += drawn;
					// Raising OnBeginPrint by hand also runs the counting handler, so printed is 1
					// afterwards.
					Call(doc, "OnBeginPrint", new PrintEventArgs());
					PrintPageEventArgs e;
					do {
						pages.Add(new Bitmap(850, 1100));
						rows.Add(new List<int>());
						using (Graphics g = Graphics.FromImage(pages.Last())) {
							g.Clear(Color.White);
							// Each page is a Letter sheet at 100 dpi (850 x 1100) with 100 on
							// every side as margin, leaving 650 x 900 from (100, 100).
							e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
							Call(doc, "OnPrintPage", e);
						}
					} while (e.HasMorePages && pages.Count < 10);
					grid.CellFormatting -= drawn;
				});
				Assert.Equal(1, printed);
				Assert.InRange(pages.Count, 2, 9);
				// The lists joined in page order must be exactly rows 0 to 119: none skipped, none
				// drawn on two pages.
				Assert.Equal(Enumerable.Range(0, count), rows.SelectMany(r => r));
				// all within the margins, the heads alike at the top of every page
				Rectangle margins = new Rectangle(100, 100, 650, 900), top = new Rectangle(100, 100, 650, 12);
				Assert.True(pages.All(p => Ink(p, new Rectangle(Point.Empty, p.Size)).All(margins.Contains)), "ink outside the margins");
				List<Point> heads = Ink(pages[0], top);
				Assert.NotEmpty(heads);
				// The same dark points in that band on every page mean the heads are repeated
				// identically on each page.
				Assert.True(pages.All(p => Ink(p, top).SequenceEqual(heads)), "the heads on every page");
			}
		}

		static void Call(PrintDocument doc, string method, object args)
		{
			// The protected On... methods are found by name among non-public instance methods and
			// invoked with the given event arguments.
			typeof(PrintDocument).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(doc, new[] { args });
		}

		/// <summary>The dark points of the page within r.</summary>
		static List<Point> Ink(Bitmap page, Rectangle r)
		{
			List<Point> ink = new List<Point>();
			// A pixel counts as ink only when its brightness is below 0.5; the white background
			// has 1, so light grey edges are left out.
			for (int y = r.Top; y < r.Bottom; y++)
				for (int x = r.Left; x < r.Right; x++)
					if (page.GetPixel(x, y).GetBrightness() < 0.5f)
						ink.Add(new Point(x, y));
			return ink;
		}
	}
}
