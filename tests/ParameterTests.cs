using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EasyMonitor.Properties;
using Xunit;

namespace EasyMonitor.Tests
{
	public class ParameterTests
	{
		/// <summary>
		/// The grid as Grid prints it after a sync; a saved file that is loaded back must give this
		/// string again.
		/// </summary>
		const string Synced = "10h=80h 11h=20h 20h=ff00h 21h=0100h 30h=00012345h 31h=00002710h 40h=00h 50h=0000h";

		/// <summary>Slave 1 under "Alle", then the parameter page: the tab change starts the sync.</summary>
		static void Sync(MainWindow w)
		{
			w.Slaves(1);
			w.Page("pageConfig");
			// The label reads Resources.Manu followed by 1 only once the sync has learnt the
			// manufacturer.
			Ui.WaitFor(() => w.Get<Label>("labelManuSyn").Text == Resources.Manu + 1, "the manufacturer synced");
			w.Idle("the parameters read");
		}

		/// <summary>Address and value of each row as the grid shows them.</summary>
		static string Grid(MainWindow w)
		{
			// Cells[0] is the address and Cells[2] the value, both as formatted for display, e.g.
			// "10h=80h".
			return Ui.Run(() => string.Join(" ", w.Get<DataGridView>("dgvParams").Rows.Cast<DataGridViewRow>()
				.Select(r => r.Cells[0].FormattedValue + "=" + r.Cells[2].FormattedValue)));
		}

		/// <summary>
		/// Types text into the Wert cell of a row. Mono's grid never raises CellParsing (its
		/// OnCellParsing has no caller), so the test raises it as the .NET grid does on commit and
		/// hands the grid the number parsed.
		/// </summary>
		static void Edit(MainWindow w, int row, string text)
		{
			Ui.Run(() => {
				DataGridView grid = w.Get<DataGridView>("dgvParams");
				grid.CurrentCell = grid.Rows[row].Cells[2];
				Assert.True(grid.BeginEdit(true));
				DataGridViewCellParsingEventArgs e = new DataGridViewCellParsingEventArgs(row, 2, text, typeof(long), grid.CurrentCell.InheritedStyle);
				typeof(DataGridView).GetMethod("OnCellParsing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
				// ParsingApplied is true only when the form's handler accepted the text; e.Value
				// then holds the parsed number, which goes back into the editor so that EndEdit
				// commits it.
				Assert.True(e.ParsingApplied);
				grid.EditingControl.Text = e.Value.ToString();
				Assert.True(grid.EndEdit());
			});
		}

		[Fact]
		public void SyncReadsParametersIntoGrid()
		{
			using (MainWindow w = new MainWindow())
			{
				Sync(w);
				Assert.Equal(Path.Combine(w.Folder, "CSV", "Parameter1.csv"), w.Get<Label>("labelParamFile").Text);
				Assert.Equal(Synced, Grid(w));
			}
		}

		[Fact]
		public void EditSendReadBackAndFlagRefused()
		{
			using (MainWindow w = new MainWindow())
			{
				Sync(w);
				Edit(w, 0, "a0h");
				// Typed in decimal: 48 is read back as 30h.
				Edit(w, 1, "48");
				// write 10h and 11h, each ACKed and read back; 40h (write only) is always sent
				Assert.Equal(new[] {
					"51 BE 10 3F A0 60 > ACK", "D1 5F 10 20 BE > EF 3F A0 70",
					"51 BE 11 3F 30 F1 > ACK", "D1 5F 11 20 BF > EF 3F 30 E0",
					"51 BE 40 3F 00 90 > ACK" }, Send(w));
				// In 51 BE 10 3F A0 60, the start byte 51 is a write to slave 1. Block BE (command
				// 1Eh, one byte, another block follows) carries 10, block 3F (command 1Fh, one
				// byte) carries A0, and 60 is the XOR of the five bytes before it.
				Assert.StartsWith("10h=a0h 11h=30h ", Grid(w));

				Edit(w, 0, "c9h");	// above the maximum C8h
				Assert.Equal(new[] { "51 BE 10 3F C9 09 > NACK", "D1 5F 10 20 BE > EF 3F A0 70", "51 BE 40 3F 00 90 > ACK" }, Send(w));
				Assert.StartsWith("10h=a0h ", Grid(w));
				// After the NACK the grid keeps the value read back, and the refused text is kept
				// as an error on the row's Wert column.
				Assert.Equal("Der Wert c9h wurde nicht übernommen.", Ui.Run(() =>
					((DataRowView)w.Get<DataGridView>("dgvParams").Rows[0].DataBoundItem).Row.GetColumnError("Wert")));
			}
		}

		/// <summary>Presses Senden and gives the log rows it adds, as "sent > answer".</summary>
		static string[] Send(MainWindow w)
		{
			// Counting the rows first makes Send return only the rows this press adds.
			int before = w.Log.Count;
			w.Click("btnSendParams");
			w.Idle("the values sent");
			return w.Log.Skip(before).Select(l => l.Sent + " > " + l.Answer).ToArray();
		}

		/// <summary>Laden, answering the file dialog with the file.</summary>
		static void Load(MainWindow w, string file)
		{
			// Post, not Click: the click opens a modal file dialog, and Run would not return until
			// that dialog closed.
			w.Post("btnLoadParams");
			Ui.ChooseFile(w.Form, file);
			Ui.WaitFor(() => w.Get<Label>("labelParamFile").Text == file, "the file loaded");
		}

		[Fact]
		public void SaveAndLoadParameterFiles()
		{
			using (MainWindow w = new MainWindow())
			{
				Sync(w);
				string saved = Path.Combine(w.Folder, "gespeichert.csv");
				w.Post("btnSaveParams");
				Ui.ChooseFile(w.Form, saved);
				Ui.WaitFor(() => File.Exists(saved), "the saved file");
				string[] lines = File.ReadAllLines(saved);
				Assert.Equal(9, lines.Length);
				Assert.Equal("1;", lines[0]);
				// The fields are address, name, length, minimum, maximum, value, then the visible
				// flag and the read/write code, as the FillDataSet test maps them.
				Assert.Equal("010h;Geschwindigkeit;1;00h;ffh;80h;1;3", lines[1]);
				Assert.Equal("030h;Laufzeit;3;00000000h;ffffffffh;00012345h;1;1", lines[5]);
				Assert.Equal("050h;Werkseinstellung;2;0000h;ffffh;0000h;0;3", lines[8]);

				string own = Path.Combine(w.Folder, "eigen.csv"), other = Path.Combine(w.Folder, "fremd.csv");
				File.WriteAllText(own, "1;\n60h;Neu;2;0;FFFFh;1234h\n");
				// The file names manufacturer 2 while the synced drive is manufacturer 1, so this
				// load must be refused.
				File.WriteAllText(other, "2;\n10h;Fremd;1;0;255;5\n");
				Load(w, own);
				Assert.Equal("60h=1234h", Grid(w));
				Load(w, saved);
				Assert.Equal(Synced, Grid(w));

				w.Post("btnLoadParams");
				Ui.ChooseFile(w.Form, other);
				Form box = w.Dialog();
				Assert.Contains(string.Format(Resources.ParamLoadMsg, other, 2), Ui.Text(box));
				Ui.Press(box, "OK");
				// After the refusal, the file label and the grid both still show the file loaded
				// before.
				Assert.Equal(saved, w.Get<Label>("labelParamFile").Text);
				Assert.Equal(Synced, Grid(w));
			}
		}

		[Fact]
		public void FillDataSetKeepsTheRulesOfTheParameterFiles()
		{
			string dir = Path.Combine(Path.GetTempPath(), "emparam-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				File.WriteAllText(Path.Combine(dir, "Hersteller.csv"), "1;Hersteller A\n2;Hersteller B\n");
				File.WriteAllText(Path.Combine(dir, "Parameter2.csv"), "2;\n1Ah;Hex;1;0h;FFh;1Fh;0;1\n27;Dez;3;10;4000;300\n"
					+ "30h;Leer;2;0h;FFFFh;;1;2\n31h;Ohne;2;0h;FFFFh\n32h;Kurz;2;0h\n");
				File.WriteAllText(Path.Combine(dir, "Parameter9.csv"), "10h;Ohne Hersteller;1;0;255\n");
				foreach (string name in new[] { "Parameter1a", "Parameter1b" })
					File.WriteAllText(Path.Combine(dir, name + ".csv"), "1;\n10h;" + name + ";1;0;255;5\n");

				SMIData data = new SMIData();
				string[] files;
				string error = Globals.FillDataSet(dir, data, out files);

				Assert.Equal(2, data.Manufacturers.Rows.Count);
				// Per these rows, 1Ah reads as 26 and 27 as decimal, length code 3 becomes 4
				// bytes, and a missing value gives -1. A missing visible flag gives True and a
				// missing read/write code gives 3, while the line without a maximum is left out.
				Assert.Equal(new[] { "26 1 0 255 31 False 1", "27 4 10 4000 300 True 3", "48 2 0 65535 -1 True 2", "49 2 0 65535 -1 True 3" },
					data.Params.Select("Manu=2", "Adresse").Cast<SMIData.ParamsRow>()
					.Select(r => r.Adresse + " " + r.Länge + " " + r.MinWert + " " + r.MaxWert + " " + r.Wert + " " + r.Sichtbar + " " + r.ReadWrite));
				Assert.Contains("Parameter9.csv", error);
				// Parameter9.csv has no manufacturer line, so the error names the file and its
				// first line.
				Assert.Contains("Zeile 1", error);
				// the later file of manufacturer 1, in the order the folder lists them, replaces the first
				string later = Directory.GetFiles(dir, "Parameter1*.csv").Last();
				Assert.Equal(later, files[1]);
				Assert.Equal(Path.GetFileNameWithoutExtension(later), ((SMIData.ParamsRow)data.Params.Select("Manu=1").Single()).Name);
				Assert.Equal(Path.Combine(dir, "Parameter2.csv"), files[2]);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
