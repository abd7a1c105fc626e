/*
 * Fixed-size dialog that shows the entry assembly's name and its major.minor version, with an OK
 * button that closes it and also answers Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace DCS_Cleaner
{
	/// <summary>
	/// Description of AboutForm.
	/// </summary>
	public class AboutForm : Form
	{
		
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Button okButton;
		
		public AboutForm()
		{
			//
			// Le constructeur de fenêtres doit appeler la méthode InitializeComponent().
			//
			InitializeComponent();
		}
		
		void InitializeComponent() {
            this.nameLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(12, 9);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(200, 23);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = Assembly.GetEntryAssembly().GetName().Name + " v" + Assembly.GetEntryAssembly().GetName().Version.ToString(2);
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(75, 42);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 77);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.Text = "About";
            this.ResumeLayout(false);
		}
		
		void OkButtonClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
	}
}
