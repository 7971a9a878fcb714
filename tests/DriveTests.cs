/*
 * Tests the drive page's commands end to end. Each test starts a MainWindow whose port is the
 * BusSim pseudo-terminal, picks slaves with Slaves, and clicks buttons, waiting with Idle until
 * the message queue is empty. It then checks the exchange log or the values shown. The first test
 * also checks the start itself, with an extra broken parameter file written into the folder before
 * the window appears.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EasyMonitor.Properties;
using Xunit;

namespace EasyMonitor.Tests
{
	public class DriveTests
	{
		[Fact]
		public void StartShowsManufacturersParameterFilesLoadErrorAndPort()
		{
			// The prepare action adds a Parameter9.csv holding only "20", which fails to load.
			// start is false and Show is posted, so the test can answer the modal error box.
			using (MainWindow w = new MainWindow(folder => File.WriteAllText(Path.Combine(folder, "CSV", "Parameter9.csv"), "20\n"), false))
			{
				Ui.Post(() => w.Form.Show());
				Form box = w.Dialog();
				string text = Ui.Text(box);
				Assert.Contains(Resources.ParamFileLoadError, text);
				Assert.Contains("Parameter9.csv", text);
				Ui.Press(box, "OK");
				Ui.WaitFor(() => w.Get<ToolStripStatusLabel>("tsStatusPortName").Text == w.Port, "the port in the status bar");

				string[] manufacturers = Ui.Run(() => w.Get<Control>("controlManufacturer").Controls.Cast<Control>().Select(c => c.Text).ToArray());
				Assert.Equal(new[] { Resources.AllManu, "Hersteller A", "Hersteller B", "Hersteller C" }, manufacturers);
				string[] files = w.Get<string[]>("saParamFiles");
				Assert.EndsWith("Parameter1.csv", files[1]);
				// Only Parameter1.csv loads: index 1 holds it, and every other entry stays null.
				Assert.Equal(1, files.Count(f => f != null));
			}
		}

		[Fact]
		public void DriveButtonsAreSentAndAcknowledged()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Slaves(1);
				string[] buttons = { "btnUp", "btnStop", "btnDown", "btnStop", "btnUpStep", "btnDownStep", "btnPos1", "btnPos2", "btnGotoPos" };
				// Idle after each click keeps the exchanges one per button and in order in the
				// log.
				foreach (string button in buttons)
				{
					w.Click(button);
					w.Idle(button);
				}
				Assert.Equal(buttons.Length, w.Log.Count);
				Assert.All(w.Log, row => Assert.Equal("ACK", row.Answer));
				Assert.All(w.Log, row => Assert.Equal(row.Sent, row.Message));

				// text that is no number, or a number out of range, is shown and nothing is sent
				foreach (string[] entry in new[] { new[] { "tbUpDegree", "abc", "btnUpStep" }, new[] { "tbDownDegree", "600", "btnDownStep" }, new[] { "tbTargetPos", "150", "btnGotoPos" } })
				{
					Ui.Run(() => w.Get<TextBox>(entry[0]).Text = entry[1]);
					w.Post(entry[2]);
					Ui.Press(w.Dialog(), "OK");
				}
				w.Idle("nothing sent");
				Assert.Equal(buttons.Length, w.Log.Count);
			}
		}

		[Fact]
		public void StorePositionReadsItThenWritesIt()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Slaves(1);
				w.Click("btnPos1Store");
				w.Idle("storing position 1");
				w.Click("btnPos2Store");
				w.Idle("storing position 2");
				var log = w.Log;
				// Each store is a read and then a write, so two stores leave four rows, and rows 0
				// and 1 belong to position 1.
				Assert.Equal(4, log.Count);
				Assert.StartsWith("EF 45", log[0].Answer);
				Assert.Equal("ACK", log[1].Answer);
				// the word read (bytes 3 and 4 of the answer) is the one written
				Assert.Equal(log[0].Answer.Substring(6, 5), log[1].Sent.Substring(6, 5));
				Assert.Equal("ACK", log[3].Answer);
			}
		}

		[Fact]
		public void PollingShowsThePositionMoving()
		{
			using (MainWindow w = new MainWindow())
			{
				w.Slaves(1);
				Ui.Run(() => w.Get<CheckBox>("checkBoxGetPos").Checked = true);
				TextBox position = w.Get<TextBox>("tbReqPosition");
				// The expected text is formatted N2 in the current culture, as the box shows it. A
				// value above 26 shows travel at BusSim's 6553.5 counts a second.
				Ui.WaitFor(() => position.Text == (25.0).ToString("N2"), "the position of drive A");
				w.Click("btnUp");
				Ui.WaitFor(() => float.Parse(position.Text) > 26, "the position to rise");
				Ui.Run(() => w.Get<CheckBox>("checkBoxGetPos").Checked = false);
			}
		}

		[Fact]
		public void DiagnosisNamesWhatTheDrivesDo()
		{
			using (MainWindow w = new MainWindow())
			{
				TextBox answer = w.Get<TextBox>("tbDiagAnswer");
				w.Click("btnDiag");
				// With no slave checked, the message is addressed by manufacturer 0, as the slave
				// choice test in WindowTests shows.
				Ui.WaitFor(() => answer.Text == Resources.MotorsAllStop, "all stopped");
				w.Slaves(1);
				w.Click("btnUp");
				w.Idle("up");
				// Slaves() with no argument unchecks every box again, so the second diagnosis is
				// addressed like the first and reports the one drive running up.
				w.Slaves();
				w.Click("btnDiag");
				Ui.WaitFor(() => answer.Text == Resources.MotorsOneUp, "one up");
			}
		}
	}
}
