/*
 * xUnit tests that drive MainForm against a throwaway profile folder, seeded with track, crash
 * log, screenshot and Tacview files of known sizes and ages. The constructor builds the folders
 * and environment before any form opens, and Dispose deletes them after each test, so every test
 * starts from empty folders. Helpers write files, open the form, read control text by name and
 * press buttons or menu items. Each test then checks the count/size labels, which files survive a
 * delete, and that a missing folder shows as "not found".
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DCS_Cleaner.Tests
{
	/// <summary>
	/// Each test makes a profile of its own, points HOME (read by the shell) and
	/// TACVIEW_EXPORT_PATH at it, then drives the real MainForm.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID per test instance keeps tests from sharing or colliding on folders.
		/// </summary>
		private readonly string profile = Path.Combine(Path.GetTempPath(), "dcs-cleaner-" + Guid.NewGuid().ToString("N"));
		private readonly string tracks, multiplayer, logs, screens, acmi;

		public MainFormTests()
		{
			// HOME is set before GetSavedGamesPath is called on the next line, so the paths built
			// here already see the per-test profile.
			Environment.SetEnvironmentVariable("HOME", profile);
			string dcs = Path.Combine(MainForm.GetSavedGamesPath(), "DCS");
			tracks = Path.Combine(dcs, "Tracks");
			multiplayer = Path.Combine(tracks, "Multiplayer");
			logs = Path.Combine(dcs, "Logs");
			screens = Path.Combine(dcs, "ScreenShots");
			acmi = Path.Combine(profile, "Tacview");
			// CreateDirectory also creates missing parents, so creating Multiplayer brings DCS and
			// Tracks with it.
			foreach (string folder in new[] { multiplayer, logs, screens, acmi }) {
				Directory.CreateDirectory(folder);
			}
			// Set only after the Tacview folder exists, so the form finds a real directory.
			Environment.SetEnvironmentVariable("TACVIEW_EXPORT_PATH", acmi);
		}

		public void Dispose()
		{
			// Recursive delete removes every seeded file, including any a test left behind.
			Directory.Delete(profile, true);
		}

		/// <summary>
		/// Writes a zero-filled file of the given size and backdates its write time; with the
		/// default daysAgo of 0 it counts as written now.
		/// </summary>
		private static string Write(string folder, string name, int bytes, int daysAgo = 0)
		{
			string file = Path.Combine(folder, name);
			File.WriteAllBytes(file, new byte[bytes]);
			File.SetLastWriteTime(file, DateTime.Now.AddDays(-daysAgo));
			return file;
		}

		private static MainForm Open()
		{
			// Showing the form raises its Load event, and the tests read the labels straight after
			// this call.
			var form = new MainForm();
			form.Show();
			return form;
		}

		private static string Text(Form form, string name)
		{
			// The string indexer searches direct children by Name only.
			return form.Controls[name].Text;
		}

		private static void Click(Form form, string name)
		{
			((Button)form.Controls[name]).PerformClick();
		}

		/// <summary>
		/// Setting Value from code does not raise Scroll, so OnScroll is invoked by reflection to
		/// mimic a user drag.
		/// </summary>
		private static void Scroll(Form form, int value)
		{
			var trackBar = (TrackBar)form.Controls["screenTrackBar"];
			trackBar.Value = value;
			typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trackBar, new object[] { EventArgs.Empty });
		}

		private static ToolStripItem HelpItem(Form form, string name)
		{
			return ((ToolStripMenuItem)form.MainMenuStrip.Items["helpToolStripMenuItem"]).DropDownItems[name];
		}

		[Fact]
		public void StartShowsEachSectionScanned()
		{
			Write(tracks, "a.trk", 100);
			Write(multiplayer, "b.trk", 100);
			Write(logs, "a.crash", 300);
			Write(screens, "Screen_a.png", 400, 40);
			Write(acmi, "a.acmi", 500);

			using (var form = Open()) {
				Assert.Equal(Path.Combine(MainForm.GetSavedGamesPath(), "DCS\\Tracks"), Text(form, "trackTextBox"));
				Assert.Equal(Path.Combine(MainForm.GetSavedGamesPath(), "DCS\\Logs"), Text(form, "dumpTextBox"));
				Assert.Equal(Path.Combine(MainForm.GetSavedGamesPath(), "DCS\\ScreenShots"), Text(form, "screenTextBox"));
				Assert.Equal(acmi, Text(form, "acmiTextBox"));
				// Tracks and Multiplayer are counted together: 100 + 100 gives 2 files/200 o.
				Assert.Equal("(2 files/200 o)", Text(form, "trackFilesLabel"));
				Assert.Equal("(1 files/300 o)", Text(form, "dumpFilesLabel"));
				Assert.Equal("(1 files/400 o)", Text(form, "screenFilesLabel"));
				Assert.Equal("(1 files/500 o)", Text(form, "acmiFilesLabel"));
				foreach (string button in new[] { "trackButton", "dumpButton", "screenButton", "acmiButton" }) {
					Assert.True(form.Controls[button].Enabled, button);
				}
			}
		}

		[Fact]
		public void TrackDeleteRemovesBothFoldersKeepsOtherFilesAndNeedsNoMultiplayer()
		{
			string single = Write(tracks, "a.trk", 10);
			string multi = Write(multiplayer, "b.trk", 10);
			// A .txt file in Tracks is neither counted (the label shows 2 files, not 3) nor
			// deleted.
			string other = Write(tracks, "notes.txt", 10);

			using (var form = Open()) {
				Assert.Equal("(2 files/20 o)", Text(form, "trackFilesLabel"));
				Click(form, "trackButton");

				Assert.False(File.Exists(single));
				Assert.False(File.Exists(multi));
				Assert.True(File.Exists(other));
				Assert.Equal("(0 files/0 o)", Text(form, "trackFilesLabel"));
				Assert.False(form.Controls["trackButton"].Enabled);
			}

			// The second pass runs with no Multiplayer folder, and the delete must still work.
			Directory.Delete(multiplayer);
			single = Write(tracks, "a.trk", 10);
			using (var form = Open()) {
				Assert.Equal("(1 files/10 o)", Text(form, "trackFilesLabel"));
				Click(form, "trackButton");
				Assert.False(File.Exists(single));
			}
		}

		[Fact]
		public void DumpDeleteRemovesCrashFilesAndSurvivesAFailure()
		{
			string crash = Write(logs, "a.crash", 10);

			using (var form = Open()) {
				Assert.Equal("(1 files/10 o)", Text(form, "dumpFilesLabel"));
				Click(form, "dumpButton");

				Assert.False(File.Exists(crash));
				Assert.Equal("(0 files/0 o)", Text(form, "dumpFilesLabel"));
			}

			Write(logs, "b.crash", 10);
			using (var form = Open()) {
				// Logs vanishes after the form has scanned, so the click meets a missing folder
				// and the text box must read "not found".
				Directory.Delete(logs, true);
				Click(form, "dumpButton");
				Assert.Equal("not found", Text(form, "dumpTextBox"));
			}
		}

		[Fact]
		public void ScreenTrackBarChoosesWhichScreenshotsGo()
		{
			string month = Write(screens, "Screen_month.png", 10, 40);
			string week = Write(screens, "Screen_week.jpg", 10, 10);
			string today = Write(screens, "Screen_today.png", 10);
			Write(screens, "other.png", 10, 40);

			using (var form = Open()) {
				// At the start only the 40-day-old Screen_ file counts; other.png never does,
				// because it lacks the Screen_ prefix.
				Assert.Equal("(1 files/10 o)", Text(form, "screenFilesLabel"));
				Scroll(form, 2);
				Assert.Equal("delete all screenshots", Text(form, "screenKeepingLabel"));
				Assert.Equal("(3 files/30 o)", Text(form, "screenFilesLabel"));
				// Position 1 keeps the file from today and counts the 40-day and 10-day files: 2
				// files/20 o.
				Scroll(form, 1);
				Assert.Equal("keep last week screenshots", Text(form, "screenKeepingLabel"));
				Assert.Equal("(2 files/20 o)", Text(form, "screenFilesLabel"));

				Click(form, "screenButton");
				Assert.False(File.Exists(month));
				Assert.False(File.Exists(week));
				Assert.True(File.Exists(today));
			}
		}

		[Fact]
		public void AcmiDeleteRemovesRecordingsAndUnsetPathIsNotFound()
		{
			string recording = Write(acmi, "a.acmi", 10);

			using (var form = Open()) {
				Assert.Equal("(1 files/10 o)", Text(form, "acmiFilesLabel"));
				Click(form, "acmiButton");
				Assert.False(File.Exists(recording));
				Assert.Equal("(0 files/0 o)", Text(form, "acmiFilesLabel"));
			}

			// With no export path set, the Tacview section reads "not found" and its button stays
			// disabled.
			Environment.SetEnvironmentVariable("TACVIEW_EXPORT_PATH", null);
			using (var form = Open()) {
				Assert.Equal("not found", Text(form, "acmiTextBox"));
				Assert.False(form.Controls["acmiButton"].Enabled);
			}
		}

		[Fact]
		public void SizeIsShownInTheLargestUnitAboveItsBytes()
		{
			// Each pass overwrites the same a.crash. 1024 stays "1024 o"; 3000/1024 ≈ 2.93 is cut
			// down to "2 Ko"; 5000000/1048576 ≈ 4.77 gives "4 Mo".
			foreach (var size in new[] { Tuple.Create(1024, "1024 o"), Tuple.Create(3000, "2 Ko"), Tuple.Create(5000000, "4 Mo") }) {
				Write(logs, "a.crash", size.Item1);
				using (var form = Open()) {
					Assert.Equal("(1 files/" + size.Item2 + ")", Text(form, "dumpFilesLabel"));
				}
			}
		}

		[Fact]
		public void HelpAboutShowsNameAndVersion()
		{
			using (var form = Open()) {
				HelpItem(form, "aboutToolStripMenuItem").PerformClick();

				// Single() also checks that exactly one About window is open.
				AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
				AssemblyName entry = Assembly.GetEntryAssembly().GetName();
				Assert.Equal(entry.Name + " v" + entry.Version.ToString(2), about.Controls["nameLabel"].Text);
				((Button)about.Controls["okButton"]).PerformClick();
				Assert.True(about.IsDisposed);
			}
		}

		[Fact]
		public void HelpQuitClosesTheWindow()
		{
			// No using block here, because Quit should already have disposed the form.
			var form = Open();
			HelpItem(form, "quitToolStripMenuItem").PerformClick();
			Assert.True(form.IsDisposed);
		}
	}
}
