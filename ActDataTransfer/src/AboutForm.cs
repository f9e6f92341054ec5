/*
 * Shows a fixed dialog telling the user that computed advance files must be replaced, with link
 * labels and a download button that each pass an address to Process.Start. Continue first calls
 * CommandBarHelper.PromptForKey; only when it returns true does it show AboutDialog modally and
 * then close this form.
 */
using System;

namespace Act.DataTransfer
{
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Drawing;

	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label backupWarningLabel;
		private System.Windows.Forms.Label explanationLabel;
		private System.Windows.Forms.LinkLabel portableAppsLink;
		private System.Windows.Forms.Label chooseLocationLabel;
		private System.Windows.Forms.LinkLabel exampleLink;
		private System.Windows.Forms.LinkLabel mailingLabelsLink;
		private System.Windows.Forms.Label pathExampleLabel;
		private System.Windows.Forms.LinkLabel textFileFormatLink;
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Button continueButton;
		private System.Windows.Forms.Button downloadButton;
		private System.ComponentModel.Container components = null;
		private string _downloadUrl = null;

		public AboutForm(string title, string downloadUrl)
		{
			InitializeComponent();
			// Set after InitializeComponent, which assigns its own caption; in the reverse order
			// this title would be overwritten.
			Text = title + " Update";
			_downloadUrl = downloadUrl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(
					typeof(AboutForm));
			this.continueButton = new Button();
			this.backupWarningLabel = new System.Windows.Forms.Label();
			this.explanationLabel = new System.Windows.Forms.Label();
			this.portableAppsLink = new System.Windows.Forms.LinkLabel();
			this.chooseLocationLabel = new System.Windows.Forms.Label();
			this.exampleLink = new System.Windows.Forms.LinkLabel();
			this.mailingLabelsLink = new System.Windows.Forms.LinkLabel();
			this.pathExampleLabel = new System.Windows.Forms.Label();
			this.textFileFormatLink = new System.Windows.Forms.LinkLabel();
			this.headerLabel = new System.Windows.Forms.Label();
			this.downloadButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			
			
			// continueButton
		
			continueButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			continueButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			continueButton.Location = new System.Drawing.Point(293, 400);
			continueButton.Name = "continueButton";
			continueButton.Size = new System.Drawing.Size(232, 40);
			continueButton.TabIndex = 11;
			continueButton.Text = "Continue";
			continueButton.Click += new System.EventHandler(OnContinueButtonClick);
			
			// backupWarningLabel
			
			this.backupWarningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.backupWarningLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.backupWarningLabel.Location = new System.Drawing.Point(9, 352);
			this.backupWarningLabel.Name = "backupWarningLabel";
			this.backupWarningLabel.Size = new System.Drawing.Size(544, 24);
			this.backupWarningLabel.TabIndex = 9;
			this.backupWarningLabel.Text = "Please be sure to backup the computed advance files before replacing.";
			this.backupWarningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			

			this.explanationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.explanationLabel.Location = new System.Drawing.Point(16, 256);
			this.explanationLabel.Name = "explanationLabel";
			this.explanationLabel.Size = new System.Drawing.Size(536, 40);
			this.explanationLabel.TabIndex = 7;
			this.explanationLabel.Text = "Abacus calculated expressions have changed.  In order to take advantage of new fe"
				+ "atures, the current computed advance files need to be replaced.";
			this.explanationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			// portableAppsLink
			this.portableAppsLink.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.portableAppsLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.portableAppsLink.Location = new System.Drawing.Point(94, 304);
			this.portableAppsLink.Name = "portableAppsLink";
			this.portableAppsLink.Size = new System.Drawing.Size(376, 32);
			this.portableAppsLink.TabIndex = 8;
			this.portableAppsLink.TabStop = true;
			this.portableAppsLink.Text = "Portable Apps.Com";
			this.portableAppsLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.portableAppsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnPortableAppsLinkClicked);

			
			// chooseLocationLabel
			
			this.chooseLocationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.chooseLocationLabel.ForeColor = System.Drawing.Color.Green;
			this.chooseLocationLabel.Location = new System.Drawing.Point(39, 48);
			this.chooseLocationLabel.Name = "chooseLocationLabel";
			this.chooseLocationLabel.Size = new System.Drawing.Size(487, 24);
			this.chooseLocationLabel.TabIndex = 2;
			this.chooseLocationLabel.Text = "Please choose the location of your Abacus.  For example:";
			this.chooseLocationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			// exampleLink
			this.exampleLink.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.exampleLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.exampleLink.Location = new System.Drawing.Point(9, 116);
			this.exampleLink.Name = "exampleLink";
			this.exampleLink.Size = new System.Drawing.Size(544, 32);
			this.exampleLink.TabIndex = 4;
			this.exampleLink.TabStop = true;
			this.exampleLink.Text = "http://www.portableapps.com/node/12444";
			this.exampleLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.exampleLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnExampleLinkClicked);
			
			// mailingLabelsLink
			this.mailingLabelsLink.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mailingLabelsLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.mailingLabelsLink.Location = new System.Drawing.Point(9, 190);
			this.mailingLabelsLink.Name = "mailingLabelsLink";
			this.mailingLabelsLink.Size = new System.Drawing.Size(544, 32);
			this.mailingLabelsLink.TabIndex = 6;
			this.mailingLabelsLink.TabStop = true;
			this.mailingLabelsLink.Text = "http://www.abacus.ca/Labels-for-Mailing-Labels-Font";
			this.mailingLabelsLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.mailingLabelsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnMailingLabelsLinkClicked);
			
			// pathExampleLabel
			this.pathExampleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.pathExampleLabel.Location = new System.Drawing.Point(90, 88);
			this.pathExampleLabel.Name = "pathExampleLabel";
			this.pathExampleLabel.Size = new System.Drawing.Size(384, 23);
			this.pathExampleLabel.TabIndex = 3;
			this.pathExampleLabel.Text = "xxx/Abacus";
			this.pathExampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			// textFileFormatLink
			this.textFileFormatLink.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.textFileFormatLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.textFileFormatLink.Location = new System.Drawing.Point(9, 153);
			this.textFileFormatLink.Name = "textFileFormatLink";
			this.textFileFormatLink.Size = new System.Drawing.Size(544, 32);
			this.textFileFormatLink.TabIndex = 5;
			this.textFileFormatLink.TabStop = true;
			this.textFileFormatLink.Text = "http://www.abacus.ca/Text-File-Format";
			this.textFileFormatLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.textFileFormatLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnTextFileFormatLinkClicked);
				
			
			// headerLabel
			this.headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.headerLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.headerLabel.Location = new System.Drawing.Point(38, 16);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(487, 24);
			this.headerLabel.TabIndex = 1;
			this.headerLabel.Text = "New Abacus expressions detected!";
			this.headerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				
			// downloadButton
			
			downloadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			downloadButton.Location = new System.Drawing.Point(45, 400);
			downloadButton.Name = "downloadButton";
			downloadButton.Size = new System.Drawing.Size(232, 40);
			downloadButton.TabIndex = 10;
			downloadButton.Text = "Open website to download";

			downloadButton.Click += new System.EventHandler(OnDownloadButtonClick);
			// AboutForm
	
			this.AcceptButton = downloadButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(562, 470);
			this.Controls.Add(this.downloadButton);
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.textFileFormatLink);
			this.Controls.Add(this.pathExampleLabel);
			this.Controls.Add(this.mailingLabelsLink);
			this.Controls.Add(this.exampleLink);
			this.Controls.Add(this.chooseLocationLabel);
			this.Controls.Add(this.portableAppsLink);
			this.Controls.Add(this.explanationLabel);
			this.Controls.Add(this.backupWarningLabel);
			this.Controls.Add(this.continueButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Upgrade Computed Advance Files";
			this.ResumeLayout(false);
	

		}

		void OnPortableAppsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.portableapps.com/node/12444");
		}

		void OnExampleLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.portableapps.com/node/12444");
		}

		void OnTextFileFormatLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(
"http://www.abacus.ca/Text-File-Format");
		}

		void OnMailingLabelsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.abacus.ca/Labels-for-Mailing-Labels-Font");
		}
		
		void OnDownloadButtonClick(object sender, EventArgs e)
		{
			// Uses the address supplied to the constructor rather than a fixed one.
			Process.Start(_downloadUrl);
		}
		
		void OnContinueButtonClick(object sender, EventArgs e)
		{
			// A false result leaves this form open with no further action.
			if (!CommandBarHelper.PromptForKey())
				return;

			using (AboutDialog dialog = new AboutDialog(
				CommandBarHelper.ApplicationTitle,
				CommandBarHelper.ApplicationVersion))
				dialog.ShowDialog();
			// Reached only after the modal AboutDialog has been closed and disposed.
			this.Close();
		}
	}
}
