/*
 * Scans four folders of DCS-related files (tracks, crash logs, screenshots and the Tacview export
 * folder), shows the file count and total size of each, and deletes the matching files on request.
 * Each initialize method builds a folder list and wildcard patterns and passes them to
 * setPathInformation. That method calls refreshFolderSizes to count the files and fill the label,
 * then enables the delete button and returns the count, which is stored in a field. A delete
 * handler rebuilds the same folders from the read-only path box and calls deleteFiles, using the
 * stored count as the progress maximum. It then reruns the initialize method to rescan.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DCS_Cleaner
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public class MainForm : Form
	{
		
		/// <summary>
		/// File counts from the last scan of each category; deleteFiles uses them as the progress
		/// bar maximum.
		/// </summary>
		private long trackNb;
		private long dumpNb;
		private long screenNb;
		private long acmiNb;
		
		private int screenStart;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label screenKeepingLabel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
		private System.Windows.Forms.PictureBox acmiPictureBox;
		private System.Windows.Forms.Label acmiFilesLabel;
		private System.Windows.Forms.PictureBox screenPictureBox;
		private System.Windows.Forms.Label screenFilesLabel;
		private System.Windows.Forms.PictureBox dumpPictureBox;
		private System.Windows.Forms.Label dumpFilesLabel;
		private System.Windows.Forms.PictureBox trackPictureBox;
		private System.Windows.Forms.Label trackFilesLabel;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox acmiTextBox;
		private System.Windows.Forms.Button acmiButton;
		private System.Windows.Forms.ProgressBar acmiProgressBar;
		private System.Windows.Forms.Label acmiLabel;
		private System.Windows.Forms.TrackBar screenTrackBar;
		private System.Windows.Forms.ToolStripMenuItem onlineInformationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ProgressBar screenProgressBar;
		private System.Windows.Forms.ProgressBar dumpProgressBar;
		private System.Windows.Forms.ProgressBar trackProgressBar;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox screenTextBox;
		private System.Windows.Forms.Button screenButton;
		private System.Windows.Forms.Label screenLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox dumpTextBox;
		private System.Windows.Forms.Button dumpButton;
		private System.Windows.Forms.Label dumpLabel;
		private System.Windows.Forms.TextBox trackTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button trackButton;
		private System.Windows.Forms.Label trackLabel;
		
		static Guid FolderSavedGames = new Guid("4C5C32FF-BB9D-43b0-B5B4-2D72E54EAAA4");
		
    	[DllImport("shell32.dll", CharSet=CharSet.Auto)]
    	static extern int SHGetKnownFolderPath(ref Guid id, int flags, IntPtr token, out IntPtr path);
    	
    	/// <summary>
    	/// On Windows major version 6 or later, asks the shell for the known folder and returns it
    	/// if the call succeeds. Otherwise, it appends "Saved Games" to the parent of the Personal
    	/// (Documents) folder.
    	/// </summary>
    	public static string GetSavedGamesPath() {
        	string path = null;
			if (System.Environment.OSVersion.Version.Major >= 6) { // Vista or newer
				IntPtr ptr;
				int hr = SHGetKnownFolderPath(ref FolderSavedGames, 0, IntPtr.Zero, out ptr);
				if (hr == 0) {
					path = Marshal.PtrToStringUni(ptr);
					// The shell allocates the returned string buffer, so it must be freed with
					// CoTaskMemFree after copying, or it leaks.
					Marshal.FreeCoTaskMem(ptr);
					return path;
				}
			}
			path = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			path = Path.Combine(path, "Saved Games");
			return path;
		}
		
		public MainForm()
		{
			//
			// Le constructeur de fenêtres doit appeler la méthode InitializeComponent().
			//
			InitializeComponent();
			
			// These must run after InitializeComponent, because they write to the controls it
			// creates.
			initializeTrackPath();
			initializeDumpPath();
			initializeScreenPath();
			initializeAcmiPath();
		}
		
		private void initializeTrackPath() {
			
			string mainFolder = Path.Combine(GetSavedGamesPath(), "DCS\\Tracks");
			// Track files are scanned in the Tracks folder and in its Multiplayer subfolder.
			string[] paths = {mainFolder, Path.Combine(mainFolder, "Multiplayer")};
			trackNb = setPathInformation(paths, "*.trk", null, trackTextBox, trackFilesLabel, trackPictureBox, trackButton);

		}
		
		private void initializeDumpPath() {
			
			string mainFolder = Path.Combine(GetSavedGamesPath(), "DCS\\Logs");
			string[] paths = {mainFolder};
			dumpNb = setPathInformation(paths, "*.crash", null, dumpTextBox, dumpFilesLabel, dumpPictureBox, dumpButton);
			
		}
		
		private void initializeScreenPath() {
			
			string mainFolder = Path.Combine(GetSavedGamesPath(), "DCS\\ScreenShots");
			string[] paths = {mainFolder};
			// Files written on or after limit are kept. Value 0 keeps the last 31 days, value 1
			// keeps the last 7, and value 2 passes no limit, so every matching file counts.
			DateTime limit = DateTime.Today;
			
			if (screenTrackBar.Value == 0) {
				limit = limit.AddDays(-31);
				screenNb = setPathInformation(paths, "Screen*.png;Screen*.jpg", limit, screenTextBox, screenFilesLabel, screenPictureBox, screenButton);
			} else if (screenTrackBar.Value == 1) {
				limit = limit.AddDays(-7);
				screenNb = setPathInformation(paths, "Screen*.png;Screen*.jpg", limit, screenTextBox, screenFilesLabel, screenPictureBox, screenButton);
			} else {
				screenNb = setPathInformation(paths, "Screen*.png;Screen*.jpg", null, screenTextBox, screenFilesLabel, screenPictureBox, screenButton);
			}
			
		}
		
		private void initializeAcmiPath() {
			
			// If the variable is unset, mainFolder is null, the DirectoryInfo constructor throws,
			// and the row is shown as "not found".
			string mainFolder = System.Environment.GetEnvironmentVariable("TACVIEW_EXPORT_PATH");
			string[] paths = {mainFolder};
			acmiNb = setPathInformation(paths, "*.acmi", null, acmiTextBox, acmiFilesLabel, acmiPictureBox, acmiButton);
			
		}
		
		/// <summary>
		/// Shows the first folder in the path box, and shows the picture box only while scanning.
		/// The delete button is enabled only when at least one file matched. Any scan failure
		/// yields zero files, a disabled button and an italic "not found" in the path box.
		/// </summary>
		private long setPathInformation(string[] path, string extension, DateTime? timeLimit, TextBox pathText, Label filesLabel, PictureBox refreshImg, Button button) {
			
			pathText.Text = path[0];
			
			long tempFilesNb = 0;
			
			refreshImg.Show();
			try {
				tempFilesNb = refreshFolderSizes(path, extension, timeLimit, filesLabel);
				if (tempFilesNb > 0) {
					button.Enabled = true;
				} else {
					button.Enabled = false;
				}
			}
			catch (InvalidOperationException) {
				tempFilesNb = 0;
				button.Enabled = false;
				pathText.Text = "not found";
				pathText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				
			}
			finally {
				refreshImg.Hide();
			}
			
			return tempFilesNb;
			
		}
		
		/// <summary>
		/// Counts files and sums their byte lengths for each ';'-separated pattern, searching each
		/// folder's top level only. Any exception becomes an InvalidOperationException, which
		/// setPathInformation handles.
		/// </summary>
		private long refreshFolderSizes(string[] paths, string extensions, DateTime? timeLimit, Label filesLabel) {
			
			long numFiles = 0;
			long total = 0;
			
			string unit = "o";
			
			try {
				foreach (string path in paths) {
				
					DirectoryInfo d = new DirectoryInfo(path);
					
					// Only the first folder must exist: Multiplayer is missing for a user who never
					// played online.
					if (path != paths[0] && !d.Exists) {
						continue;
					}
								
					// For example, "Screen*.png;Screen*.jpg" gives two GetFiles calls per folder.
					string[] extTab = extensions.Split(';');
					
					foreach (string ext in extTab) {
											
						FileInfo[] Files = d.GetFiles(ext, SearchOption.TopDirectoryOnly);
						
						foreach (FileInfo file in Files) {
							
							// With no limit, every match counts; with a limit, only files last
							// written before it count.
							if (timeLimit != null && file.LastWriteTime >= timeLimit) {
								continue;
							}
								
							total += file.Length;
							numFiles++;
							
						}
						
					}
					
				}
				
				// Integer division steps the unit up while the total exceeds 1024. For example,
				// 5,000,000 bytes becomes 4882 Ko, then 4 Mo. Exactly 1024 stays in the smaller
				// unit.
				if (total > 1024) {
					total /= 1024;
					unit = "Ko";
					
				}
				
				if (total > 1024) {
					total /= 1024;
					unit = "Mo";
				}
				
				if (total > 1024) {
					total /= 1024;
					unit = "Go";
				}
				// Produces, for example, "(12 files/4 Mo)".
				filesLabel.Text = "(" + numFiles + " files/" + total + " " + unit + ")";
				
			}
			catch (Exception) {
				
				throw new InvalidOperationException("");
				
			}
			
			return numFiles;
		}
		
		void AboutToolStripMenuItemClick(object sender, EventArgs e)
		{
			AboutForm frm = new AboutForm();
			frm.Show();
		}
		
		void OnlineInformationToolStripMenuItemClick(object sender, EventArgs e)
		{
			Process.Start("http://wiki.example/index.php?title=DCS_Cleaner");
		}
		
		/// <summary>
		/// Nettoyer les ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				if(components != null)
		            components.Dispose();
			base.Dispose(disposing);
		}

		void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.trackLabel = new System.Windows.Forms.Label();
            this.trackButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.trackTextBox = new System.Windows.Forms.TextBox();
            this.dumpLabel = new System.Windows.Forms.Label();
            this.dumpButton = new System.Windows.Forms.Button();
            this.dumpTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.screenLabel = new System.Windows.Forms.Label();
            this.screenButton = new System.Windows.Forms.Button();
            this.screenTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.trackProgressBar = new System.Windows.Forms.ProgressBar();
            this.dumpProgressBar = new System.Windows.Forms.ProgressBar();
            this.screenProgressBar = new System.Windows.Forms.ProgressBar();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.screenTrackBar = new System.Windows.Forms.TrackBar();
            this.acmiLabel = new System.Windows.Forms.Label();
            this.acmiProgressBar = new System.Windows.Forms.ProgressBar();
            this.acmiButton = new System.Windows.Forms.Button();
            this.acmiTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.trackFilesLabel = new System.Windows.Forms.Label();
            this.trackPictureBox = new System.Windows.Forms.PictureBox();
            this.dumpFilesLabel = new System.Windows.Forms.Label();
            this.dumpPictureBox = new System.Windows.Forms.PictureBox();
            this.screenFilesLabel = new System.Windows.Forms.Label();
            this.screenPictureBox = new System.Windows.Forms.PictureBox();
            this.acmiFilesLabel = new System.Windows.Forms.Label();
            this.acmiPictureBox = new System.Windows.Forms.PictureBox();
            this.screenKeepingLabel = new System.Windows.Forms.Label();
			this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.screenTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dumpPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.screenPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acmiPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // trackLabel
            // 
            this.trackLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackLabel.Location = new System.Drawing.Point(12, 27);
            this.trackLabel.Name = "trackLabel";
            this.trackLabel.Size = new System.Drawing.Size(121, 23);
            this.trackLabel.TabIndex = 0;
            this.trackLabel.Text = "DCS Tracks";
            // 
            // trackButton
            // 
            this.trackButton.Enabled = false;
            this.trackButton.Image = ((System.Drawing.Image)(resources.GetObject("trackButton.Image")));
            this.trackButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.trackButton.Location = new System.Drawing.Point(420, 27);
            this.trackButton.Name = "trackButton";
            this.trackButton.Size = new System.Drawing.Size(59, 23);
            this.trackButton.TabIndex = 1;
            this.trackButton.Text = "delete";
            this.trackButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.trackButton.UseVisualStyleBackColor = true;
            this.trackButton.Click += new System.EventHandler(this.TrackButtonClick);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "path:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackTextBox
            // 
            this.trackTextBox.Location = new System.Drawing.Point(40, 56);
            this.trackTextBox.Name = "trackTextBox";
            this.trackTextBox.ReadOnly = true;
            this.trackTextBox.Size = new System.Drawing.Size(439, 20);
            this.trackTextBox.TabIndex = 3;
            // 
            // dumpLabel
            // 
            this.dumpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dumpLabel.Location = new System.Drawing.Point(12, 108);
            this.dumpLabel.Name = "dumpLabel";
            this.dumpLabel.Size = new System.Drawing.Size(121, 23);
            this.dumpLabel.TabIndex = 4;
            this.dumpLabel.Text = "DCS Crash Dumps";
            // 
            // dumpButton
            // 
            this.dumpButton.Enabled = false;
            this.dumpButton.Image = ((System.Drawing.Image)(resources.GetObject("dumpButton.Image")));
            this.dumpButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dumpButton.Location = new System.Drawing.Point(420, 108);
            this.dumpButton.Name = "dumpButton";
            this.dumpButton.Size = new System.Drawing.Size(59, 23);
            this.dumpButton.TabIndex = 5;
            this.dumpButton.Text = "delete";
            this.dumpButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.dumpButton.UseVisualStyleBackColor = true;
            this.dumpButton.Click += new System.EventHandler(this.DumpButtonClick);
            // 
            // dumpTextBox
            // 
            this.dumpTextBox.Location = new System.Drawing.Point(40, 137);
            this.dumpTextBox.Name = "dumpTextBox";
            this.dumpTextBox.ReadOnly = true;
            this.dumpTextBox.Size = new System.Drawing.Size(439, 20);
            this.dumpTextBox.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 137);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 20);
            this.label4.TabIndex = 6;
            this.label4.Text = "path:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // screenLabel
            // 
            this.screenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.screenLabel.Location = new System.Drawing.Point(12, 189);
            this.screenLabel.Name = "screenLabel";
            this.screenLabel.Size = new System.Drawing.Size(121, 23);
            this.screenLabel.TabIndex = 8;
            this.screenLabel.Text = "DCS Screenshots";
            // 
            // screenButton
            // 
            this.screenButton.Enabled = false;
            this.screenButton.Image = ((System.Drawing.Image)(resources.GetObject("screenButton.Image")));
            this.screenButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.screenButton.Location = new System.Drawing.Point(420, 189);
            this.screenButton.Name = "screenButton";
            this.screenButton.Size = new System.Drawing.Size(59, 23);
            this.screenButton.TabIndex = 9;
            this.screenButton.Text = "delete";
            this.screenButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.screenButton.UseVisualStyleBackColor = true;
            this.screenButton.Click += new System.EventHandler(this.ScreenButtonClick);
            // 
            // screenTextBox
            // 
            this.screenTextBox.Location = new System.Drawing.Point(40, 218);
            this.screenTextBox.Name = "screenTextBox";
            this.screenTextBox.ReadOnly = true;
            this.screenTextBox.Size = new System.Drawing.Size(439, 20);
            this.screenTextBox.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 218);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 20);
            this.label6.TabIndex = 10;
            this.label6.Text = "path:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackProgressBar
            // 
            this.trackProgressBar.Location = new System.Drawing.Point(298, 27);
            this.trackProgressBar.Name = "trackProgressBar";
            this.trackProgressBar.Size = new System.Drawing.Size(116, 23);
            this.trackProgressBar.TabIndex = 12;
            this.trackProgressBar.Visible = false;
            // 
            // dumpProgressBar
            // 
            this.dumpProgressBar.Location = new System.Drawing.Point(298, 108);
            this.dumpProgressBar.Name = "dumpProgressBar";
            this.dumpProgressBar.Size = new System.Drawing.Size(116, 23);
            this.dumpProgressBar.TabIndex = 13;
            this.dumpProgressBar.Visible = false;
            // 
            // screenProgressBar
            // 
            this.screenProgressBar.Location = new System.Drawing.Point(298, 189);
            this.screenProgressBar.Name = "screenProgressBar";
            this.screenProgressBar.Size = new System.Drawing.Size(116, 23);
            this.screenProgressBar.TabIndex = 14;
            this.screenProgressBar.Visible = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(491, 24);
            this.menuStrip1.TabIndex = 15;
            this.menuStrip1.Text = "mainMenuStrip";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineInformationToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.toolStripSeparator1,
            this.quitToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // onlineInformationToolStripMenuItem
            // 
            this.onlineInformationToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlineInformationToolStripMenuItem.Image")));
            this.onlineInformationToolStripMenuItem.Name = "onlineInformationToolStripMenuItem";
            this.onlineInformationToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.onlineInformationToolStripMenuItem.Text = "Online information";
            this.onlineInformationToolStripMenuItem.Click += new System.EventHandler(this.OnlineInformationToolStripMenuItemClick);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItemClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("quitToolStripMenuItem.Image")));
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.quitToolStripMenuItem.Text = "Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.QuitToolStripMenuItemClick);
            // 
            // screenTrackBar
            // 
            this.screenTrackBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.screenTrackBar.Location = new System.Drawing.Point(40, 244);
            this.screenTrackBar.Maximum = 2;
            this.screenTrackBar.Name = "screenTrackBar";
            this.screenTrackBar.Size = new System.Drawing.Size(252, 45);
            this.screenTrackBar.SmallChange = 0;
            this.screenTrackBar.TabIndex = 16;
            this.screenTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.screenTrackBar.Scroll += new System.EventHandler(this.ScreenTrackBarScroll);
            // 
            // acmiLabel
            // 
            this.acmiLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.acmiLabel.Location = new System.Drawing.Point(12, 321);
            this.acmiLabel.Name = "acmiLabel";
            this.acmiLabel.Size = new System.Drawing.Size(121, 23);
            this.acmiLabel.TabIndex = 20;
            this.acmiLabel.Text = "Tacview ACMI";
            // 
            // acmiProgressBar
            // 
            this.acmiProgressBar.Location = new System.Drawing.Point(298, 321);
            this.acmiProgressBar.Name = "acmiProgressBar";
            this.acmiProgressBar.Size = new System.Drawing.Size(116, 23);
            this.acmiProgressBar.TabIndex = 21;
            this.acmiProgressBar.Visible = false;
            // 
            // acmiButton
            // 
            this.acmiButton.Enabled = false;
            this.acmiButton.Image = ((System.Drawing.Image)(resources.GetObject("acmiButton.Image")));
            this.acmiButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.acmiButton.Location = new System.Drawing.Point(420, 321);
            this.acmiButton.Name = "acmiButton";
            this.acmiButton.Size = new System.Drawing.Size(59, 23);
            this.acmiButton.TabIndex = 22;
            this.acmiButton.Text = "delete";
            this.acmiButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.acmiButton.UseVisualStyleBackColor = true;
            this.acmiButton.Click += new System.EventHandler(this.AcmiButtonClick);
            // 
            // acmiTextBox
            // 
            this.acmiTextBox.Location = new System.Drawing.Point(40, 350);
            this.acmiTextBox.Name = "acmiTextBox";
            this.acmiTextBox.ReadOnly = true;
            this.acmiTextBox.Size = new System.Drawing.Size(439, 20);
            this.acmiTextBox.TabIndex = 23;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 350);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(36, 20);
            this.label8.TabIndex = 24;
            this.label8.Text = "path:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackFilesLabel
            // 
            this.trackFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackFilesLabel.Location = new System.Drawing.Point(171, 27);
            this.trackFilesLabel.Name = "trackFilesLabel";
            this.trackFilesLabel.Size = new System.Drawing.Size(121, 23);
            this.trackFilesLabel.TabIndex = 25;
            // 
            // trackPictureBox
            // 
            this.trackPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("trackPictureBox.Image")));
            this.trackPictureBox.Location = new System.Drawing.Point(150, 27);
            this.trackPictureBox.Name = "trackPictureBox";
            this.trackPictureBox.Size = new System.Drawing.Size(15, 23);
            this.trackPictureBox.TabIndex = 26;
            this.trackPictureBox.TabStop = false;
            this.trackPictureBox.Visible = false;
            // 
            // dumpFilesLabel
            // 
            this.dumpFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dumpFilesLabel.Location = new System.Drawing.Point(171, 108);
            this.dumpFilesLabel.Name = "dumpFilesLabel";
            this.dumpFilesLabel.Size = new System.Drawing.Size(121, 23);
            this.dumpFilesLabel.TabIndex = 27;
            // 
            // dumpPictureBox
            // 
            this.dumpPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("dumpPictureBox.Image")));
            this.dumpPictureBox.Location = new System.Drawing.Point(150, 108);
            this.dumpPictureBox.Name = "dumpPictureBox";
            this.dumpPictureBox.Size = new System.Drawing.Size(15, 23);
            this.dumpPictureBox.TabIndex = 28;
            this.dumpPictureBox.TabStop = false;
            this.dumpPictureBox.Visible = false;
            // 
            // screenFilesLabel
            // 
            this.screenFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.screenFilesLabel.Location = new System.Drawing.Point(171, 189);
            this.screenFilesLabel.Name = "screenFilesLabel";
            this.screenFilesLabel.Size = new System.Drawing.Size(121, 23);
            this.screenFilesLabel.TabIndex = 29;
            // 
            // screenPictureBox
            // 
            this.screenPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("screenPictureBox.Image")));
            this.screenPictureBox.Location = new System.Drawing.Point(150, 189);
            this.screenPictureBox.Name = "screenPictureBox";
            this.screenPictureBox.Size = new System.Drawing.Size(15, 23);
            this.screenPictureBox.TabIndex = 30;
            this.screenPictureBox.TabStop = false;
            this.screenPictureBox.Visible = false;
            // 
            // acmiFilesLabel
            // 
            this.acmiFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.acmiFilesLabel.Location = new System.Drawing.Point(171, 321);
            this.acmiFilesLabel.Name = "acmiFilesLabel";
            this.acmiFilesLabel.Size = new System.Drawing.Size(121, 23);
            this.acmiFilesLabel.TabIndex = 31;
            // 
            // acmiPictureBox
            // 
            this.acmiPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("acmiPictureBox.Image")));
            this.acmiPictureBox.Location = new System.Drawing.Point(150, 321);
            this.acmiPictureBox.Name = "acmiPictureBox";
            this.acmiPictureBox.Size = new System.Drawing.Size(15, 23);
            this.acmiPictureBox.TabIndex = 32;
            this.acmiPictureBox.TabStop = false;
            this.acmiPictureBox.Visible = false;
            // 
            // screenKeepingLabel
            // 
            this.screenKeepingLabel.Location = new System.Drawing.Point(298, 244);
            this.screenKeepingLabel.Name = "screenKeepingLabel";
            this.screenKeepingLabel.Size = new System.Drawing.Size(181, 45);
            this.screenKeepingLabel.TabIndex = 33;
            this.screenKeepingLabel.Text = "keep last month screenshots";
            this.screenKeepingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 377);
            this.Controls.Add(this.screenKeepingLabel);
            this.Controls.Add(this.acmiPictureBox);
            this.Controls.Add(this.acmiFilesLabel);
            this.Controls.Add(this.screenPictureBox);
            this.Controls.Add(this.screenFilesLabel);
            this.Controls.Add(this.dumpPictureBox);
            this.Controls.Add(this.dumpFilesLabel);
            this.Controls.Add(this.trackPictureBox);
            this.Controls.Add(this.trackFilesLabel);
            this.Controls.Add(this.acmiTextBox);
            this.Controls.Add(this.acmiButton);
            this.Controls.Add(this.acmiProgressBar);
            this.Controls.Add(this.acmiLabel);
            this.Controls.Add(this.screenTrackBar);
            this.Controls.Add(this.screenProgressBar);
            this.Controls.Add(this.dumpProgressBar);
            this.Controls.Add(this.trackProgressBar);
            this.Controls.Add(this.screenTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.screenButton);
            this.Controls.Add(this.screenLabel);
            this.Controls.Add(this.dumpTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.dumpButton);
            this.Controls.Add(this.dumpLabel);
            this.Controls.Add(this.trackTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.trackButton);
            this.Controls.Add(this.trackLabel);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.label8);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = Assembly.GetEntryAssembly().GetName().Name + " v" + Assembly.GetEntryAssembly().GetName().Version.ToString(2);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.screenTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dumpPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.screenPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acmiPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		
		void QuitToolStripMenuItemClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
		void TrackButtonClick(object sender, EventArgs e)
		{
			// The path box holds the folder that setPathInformation displayed. The rescan
			// afterwards refreshes the count, the label and the button state.
			string[] paths = {trackTextBox.Text, Path.Combine(trackTextBox.Text, "Multiplayer")};
			deleteFiles(paths, "*.trk", null, trackNb, trackProgressBar);
			initializeTrackPath();
		}
		
		void DumpButtonClick(object sender, EventArgs e)
		{
			string[] paths = {dumpTextBox.Text};
			deleteFiles(paths, "*.crash", null, dumpNb, dumpProgressBar);
			initializeDumpPath();
		}
		
		void ScreenButtonClick(object sender, EventArgs e)
		{
			// The cutoff must match initializeScreenPath, so that the deleted files are the ones
			// the label counted.
			DateTime limit = DateTime.Today;
			string[] paths = {screenTextBox.Text};
			
			if (screenTrackBar.Value == 0) {
				limit = limit.AddDays(-31);
				deleteFiles(paths, "Screen*.png;Screen*.jpg", limit, screenNb, screenProgressBar);
			} else if (screenTrackBar.Value == 1) {
				limit = limit.AddDays(-7);
				deleteFiles(paths, "Screen*.png;Screen*.jpg", limit, screenNb, screenProgressBar);
			} else {
				deleteFiles(paths, "Screen*.png;Screen*.jpg", null, screenNb, screenProgressBar);
			}
			initializeScreenPath();
		}
		
		void AcmiButtonClick(object sender, EventArgs e)
		{
			string[] paths = {acmiTextBox.Text};
			deleteFiles(paths, "*.acmi", null, acmiNb, acmiProgressBar);
			initializeAcmiPath();
		}
		
		/// <summary>
		/// Deletes every matching file that is older than the limit, advancing the progress bar by
		/// one per file. The maximum comes from the count of the last scan, cast to int.
		/// </summary>
		private void deleteFiles(string[] paths, string extensions, DateTime? timeLimit, long filesNb, ProgressBar progressBar) {
			
			try {
				
				progressBar.Visible = true;
				progressBar.Minimum = 0;
				progressBar.Maximum = (int) filesNb;
				progressBar.Value = 0;
				
				foreach (string path in paths) {
				
					DirectoryInfo d = new DirectoryInfo(path);
					
					// Same skip rule as refreshFolderSizes: only the first folder must exist.
					if (path != paths[0] && !d.Exists) {
						continue;
					}
				
					string[] extTab = extensions.Split(';');
					
					foreach (string ext in extTab) {

						FileInfo[] Files = d.GetFiles(ext, SearchOption.TopDirectoryOnly);
						
						foreach (FileInfo file in Files) {
							
							// Same keep rule as the scan, so a file newer than the cutoff
							// survives.
							if (timeLimit != null && file.LastWriteTime >= timeLimit) {
								continue;
							}
							
							
							file.Delete();
							progressBar.Increment(1);
							
						}
						
					}
					
				}
				
			}
			catch (Exception) {
				
				// Deletion stops at a file that can't be deleted: files deleted before it stay
				// deleted, and the caller's rescan shows what is left.
				
			}
			finally {
				// Resetting and hiding the bar in finally leaves the row clean, whether or not
				// deletion stopped early.
				progressBar.Value = 0;
				progressBar.Visible = false;
			}

		}
		
		void ScreenTrackBarScroll(object sender, EventArgs e)
		{
			// Picking a value rescans the screenshot folder, so the count and size reflect the new
			// cutoff before any delete.
			screenStart = screenTrackBar.Value;
			
			if (screenTrackBar.Value == 0) {
				screenKeepingLabel.Text = "keep last month screenshots";
			} else if (screenTrackBar.Value == 1) {
				screenKeepingLabel.Text = "keep last week screenshots";
			} else {
				screenKeepingLabel.Text = "delete all screenshots";
			}
			
			initializeScreenPath();
		}
		
	}
}
