/*
 * Shows a fixed-size about box with a title, a version line and a group of caption and value
 * labels. The constructor first builds every control in InitializeComponent, then overwrites the
 * window caption, title, version and value labels from the public static strings. Callers who want
 * other values must therefore set those statics before creating the dialog. Clicking a link label
 * hands its text to Process.Start, either as a mailto address or as-is.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;

namespace Act.DataTransfer
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label  titleLabel;
		private System.Windows.Forms.Label  versionLabel;
		private System.Windows.Forms.Label  productLabel;
		private System.Windows.Forms.Label  emailCaptionLabel;
		private System.Windows.Forms.Label  webCaptionLabel;
		private System.Windows.Forms.GroupBox  detailsGroupBox;

		private System.Windows.Forms.Label caption24Label;
		private System.Windows.Forms.Label caption56Label;
		private System.Windows.Forms.Label caption120Label;
		private System.Windows.Forms.Label value24Label;
		private System.Windows.Forms.Label value56Label;
		private System.Windows.Forms.Label value120Label;
		private System.Windows.Forms.Label value168Label;
		private System.Windows.Forms.Label caption168Label;
		private System.Windows.Forms.Label value232Label;
		private System.Windows.Forms.Label caption232Label;
		private System.Windows.Forms.Label value336Label;
		private System.Windows.Forms.Label caption336Label;
		private System.Windows.Forms.Label caption88Label;
		private System.Windows.Forms.Label caption264Label;
		private System.Windows.Forms.Label value264Label;
		private System.Windows.Forms.Label caption200Label;
		private System.Windows.Forms.Label value200Label;
		private System.Windows.Forms.Label noticeLabel;
		private System.Windows.Forms.LinkLabel emailLinkLabel;
		private System.Windows.Forms.LinkLabel webLinkLabel;
		private System.Windows.Forms.LinkLabel contactLinkLabel;
		private Label footerLabel;
		private Label footerCaptionLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public static string PlaceholderText = "";
		/// <summary>
		/// These are read only in the constructor, so changing one afterwards does not update a
		/// dialog that is already open.
		/// </summary>
		public static string DetailValue24 = "support@addon-vendor.example";
		public static string DetailValue56 = "http://www.addon-vendor.example";
		public static string ContactLinkText = "service@partner-firm.example";
		public static string DetailValue120 = "http://www.partner-firm.example";
		public static string DetailValue168 = "";
		public static string DetailValue200 = "";
		public static string DetailValue232 = "Gestione assi modo 3 avanzato";
		public static string DetailValue264 = "http://www.addon-vendor.example/cad/face/disegno_protected_onlymessaggi.gif";
		public static string DetailValue336 = "http://www.addon-vendor.example/cad/face/disegno_protected_onlymessaggi.gif";
		public static string FooterText = "http://www.addon-vendor.example/cad/face/disegno_protected_onlymessaggi.gif";

		public AboutDialog( string title, string version )
		{
			// This must run first, because the label fields stay null until InitializeComponent
			// creates them and any Text assignment before it would throw.
			InitializeComponent();
			
			// This replaces the "About " caption set by InitializeComponent with a decoded prefix
			// plus the title, while titleLabel shows the bare title.
			Text = StringDecoder.DecodeString("", 1530468364) + title;
			titleLabel.Text = title;
			versionLabel.Text = StringDecoder.DecodeString("", 492346042) + version;
			value24Label.Text = DetailValue24;
			value56Label.Text = DetailValue56;
			// Clicks on contactLinkLabel are wired to OnEmailLinkClicked, so this text is opened
			// as a mail address.
			contactLinkLabel.Text = ContactLinkText;
			value120Label.Text = DetailValue120;
			value168Label.Text = DetailValue168;
			value200Label.Text = DetailValue200;
			value232Label.Text = DetailValue232;
			value264Label.Text = DetailValue264;
			value336Label.Text = DetailValue336;
			footerLabel.Text = FooterText;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// InitializeComponent never assigns components, so this check keeps Dispose from
			// calling through a null reference.
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutDialog));
			this.cancelButton = new System.Windows.Forms.Button();
			this.titleLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.productLabel = new System.Windows.Forms.Label();
			this.emailCaptionLabel = new System.Windows.Forms.Label();
			this.webCaptionLabel = new System.Windows.Forms.Label();
			this.emailLinkLabel = new System.Windows.Forms.LinkLabel();
			this.webLinkLabel = new System.Windows.Forms.LinkLabel();
			this.detailsGroupBox = new System.Windows.Forms.GroupBox();
			this.footerLabel = new System.Windows.Forms.Label();
			this.footerCaptionLabel = new System.Windows.Forms.Label();
			this.noticeLabel = new System.Windows.Forms.Label();
			this.value200Label = new System.Windows.Forms.Label();
			this.caption200Label = new System.Windows.Forms.Label();
			this.value264Label = new System.Windows.Forms.Label();
			this.caption264Label = new System.Windows.Forms.Label();
			this.caption88Label = new System.Windows.Forms.Label();
			this.value336Label = new System.Windows.Forms.Label();
			this.caption336Label = new System.Windows.Forms.Label();
			this.value232Label = new System.Windows.Forms.Label();
			this.caption232Label = new System.Windows.Forms.Label();
			this.value168Label = new System.Windows.Forms.Label();
			this.caption168Label = new System.Windows.Forms.Label();
			this.value120Label = new System.Windows.Forms.Label();
			this.caption120Label = new System.Windows.Forms.Label();
			this.value56Label = new System.Windows.Forms.Label();
			this.caption56Label = new System.Windows.Forms.Label();
			this.value24Label = new System.Windows.Forms.Label();
			this.caption24Label = new System.Windows.Forms.Label();
			this.contactLinkLabel = new System.Windows.Forms.LinkLabel();
			this.detailsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.cancelButton.Location = new System.Drawing.Point(153, 544);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 32);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "Cancel";
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 7.813954F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.titleLabel.Location = new System.Drawing.Point(16, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(400, 18);
			this.titleLabel.TabIndex = 1;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// versionLabel
			// 
			this.versionLabel.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.versionLabel.Location = new System.Drawing.Point(16, 29);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(368, 18);
			this.versionLabel.TabIndex = 2;
			this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// productLabel
			// 
			this.productLabel.Font = new System.Drawing.Font("Tahoma", 7.813954F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.productLabel.Location = new System.Drawing.Point(16, 50);
			this.productLabel.Name = "productLabel";
			this.productLabel.Size = new System.Drawing.Size(352, 18);
			this.productLabel.TabIndex = 3;
			this.productLabel.Text = "Faro-Focus3d";
			this.productLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// emailCaptionLabel
			// 
			this.emailCaptionLabel.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.emailCaptionLabel.Location = new System.Drawing.Point(16, 80);
			this.emailCaptionLabel.Name = "emailCaptionLabel";
			this.emailCaptionLabel.Size = new System.Drawing.Size(56, 16);
			this.emailCaptionLabel.TabIndex = 4;
			this.emailCaptionLabel.Text = "e-mail";
			this.emailCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// webCaptionLabel
			// 
			this.webCaptionLabel.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.webCaptionLabel.Location = new System.Drawing.Point(16, 104);
			this.webCaptionLabel.Name = "webCaptionLabel";
			this.webCaptionLabel.Size = new System.Drawing.Size(56, 16);
			this.webCaptionLabel.TabIndex = 4;
			this.webCaptionLabel.Text = "http";
			this.webCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// emailLinkLabel
			// 
			this.emailLinkLabel.Location = new System.Drawing.Point(80, 80);
			this.emailLinkLabel.Name = "emailLinkLabel";
			this.emailLinkLabel.Size = new System.Drawing.Size(296, 16);
			this.emailLinkLabel.TabIndex = 5;
			this.emailLinkLabel.TabStop = true;
			this.emailLinkLabel.Text = "support@addon-vendor.example";
			this.emailLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.emailLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEmailLinkClicked);
			// 
			// webLinkLabel
			// 
			this.webLinkLabel.Location = new System.Drawing.Point(80, 104);
			this.webLinkLabel.Name = "webLinkLabel";
			this.webLinkLabel.Size = new System.Drawing.Size(328, 16);
			this.webLinkLabel.TabIndex = 5;
			this.webLinkLabel.TabStop = true;
			this.webLinkLabel.Text = "http://www.addon-vendor.example";
			this.webLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.webLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnWebLinkClicked);
			// 
			// detailsGroupBox
			// 
			this.detailsGroupBox.Controls.Add(this.footerLabel);
			this.detailsGroupBox.Controls.Add(this.footerCaptionLabel);
			this.detailsGroupBox.Controls.Add(this.noticeLabel);
			this.detailsGroupBox.Controls.Add(this.value200Label);
			this.detailsGroupBox.Controls.Add(this.caption200Label);
			this.detailsGroupBox.Controls.Add(this.value264Label);
			this.detailsGroupBox.Controls.Add(this.caption264Label);
			this.detailsGroupBox.Controls.Add(this.caption88Label);
			this.detailsGroupBox.Controls.Add(this.value336Label);
			this.detailsGroupBox.Controls.Add(this.caption336Label);
			this.detailsGroupBox.Controls.Add(this.value232Label);
			this.detailsGroupBox.Controls.Add(this.caption232Label);
			this.detailsGroupBox.Controls.Add(this.value168Label);
			this.detailsGroupBox.Controls.Add(this.caption168Label);
			this.detailsGroupBox.Controls.Add(this.value120Label);
			this.detailsGroupBox.Controls.Add(this.caption120Label);
			this.detailsGroupBox.Controls.Add(this.value56Label);
			this.detailsGroupBox.Controls.Add(this.caption56Label);
			this.detailsGroupBox.Controls.Add(this.value24Label);
			this.detailsGroupBox.Controls.Add(this.caption24Label);
			this.detailsGroupBox.Controls.Add(this.contactLinkLabel);
			this.detailsGroupBox.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.detailsGroupBox.Location = new System.Drawing.Point(8, 136);
			this.detailsGroupBox.Name = "detailsGroupBox";
			this.detailsGroupBox.Size = new System.Drawing.Size(376, 400);
			this.detailsGroupBox.TabIndex = 6;
			this.detailsGroupBox.TabStop = false;
			this.detailsGroupBox.Text = "add-on S.M. vr 12 (Grafici di avanzamento)";
			// 
			// footerLabel
			// 
			this.footerLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.footerLabel.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.footerLabel.ForeColor = System.Drawing.Color.Green;
			this.footerLabel.Location = new System.Drawing.Point(168, 368);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(200, 24);
			this.footerLabel.TabIndex = 20;
			// 
			// footerCaptionLabel
			// 
			this.footerCaptionLabel.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.footerCaptionLabel.Location = new System.Drawing.Point(8, 368);
			this.footerCaptionLabel.Name = "footerCaptionLabel";
			this.footerCaptionLabel.Size = new System.Drawing.Size(152, 24);
			this.footerCaptionLabel.TabIndex = 19;
			this.footerCaptionLabel.Text = "Salva in DB";
			// 
			// noticeLabel
			// 
			this.noticeLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.noticeLabel.Font = new System.Drawing.Font(StringDecoder.DecodeString("", 355230587), 6.139535F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.noticeLabel.ForeColor = System.Drawing.Color.DarkRed;
			this.noticeLabel.Location = new System.Drawing.Point(8, 296);
			this.noticeLabel.Name = "noticeLabel";
			this.noticeLabel.Size = new System.Drawing.Size(360, 32);
			this.noticeLabel.TabIndex = 18;
			this.noticeLabel.Text = StringDecoder.DecodeString("", 1200501395);
			// 
			// value200Label
			// 
			this.value200Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value200Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value200Label.ForeColor = System.Drawing.Color.Green;
			this.value200Label.Location = new System.Drawing.Point(168, 200);
			this.value200Label.Name = "value200Label";
			this.value200Label.Size = new System.Drawing.Size(200, 24);
			this.value200Label.TabIndex = 17;
			// 
			// caption200Label
			// 
			this.caption200Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption200Label.Location = new System.Drawing.Point(8, 200);
			this.caption200Label.Name = "caption200Label";
			this.caption200Label.Size = new System.Drawing.Size(144, 24);
			this.caption200Label.TabIndex = 16;
			this.caption200Label.Text = "Check Presenza DB";
			// 
			// value264Label
			// 
			this.value264Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value264Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value264Label.ForeColor = System.Drawing.Color.Green;
			this.value264Label.Location = new System.Drawing.Point(168, 264);
			this.value264Label.Name = "value264Label";
			this.value264Label.Size = new System.Drawing.Size(200, 24);
			this.value264Label.TabIndex = 15;
			// 
			// caption264Label
			// 
			this.caption264Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption264Label.Location = new System.Drawing.Point(8, 264);
			this.caption264Label.Name = "caption264Label";
			this.caption264Label.Size = new System.Drawing.Size(144, 24);
			this.caption264Label.TabIndex = 14;
			this.caption264Label.Text = "Visualizza Messaggi";
			// 
			// caption88Label
			// 
			this.caption88Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption88Label.Location = new System.Drawing.Point(8, 88);
			this.caption88Label.Name = "caption88Label";
			this.caption88Label.Size = new System.Drawing.Size(80, 24);
			this.caption88Label.TabIndex = 12;
			this.caption88Label.Text = "Vendor Web";
			// 
			// value336Label
			// 
			this.value336Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value336Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value336Label.ForeColor = System.Drawing.Color.Green;
			this.value336Label.Location = new System.Drawing.Point(120, 336);
			this.value336Label.Name = "value336Label";
			this.value336Label.Size = new System.Drawing.Size(248, 24);
			this.value336Label.TabIndex = 11;
			// 
			// caption336Label
			// 
			this.caption336Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption336Label.Location = new System.Drawing.Point(8, 336);
			this.caption336Label.Name = "caption336Label";
			this.caption336Label.Size = new System.Drawing.Size(104, 24);
			this.caption336Label.TabIndex = 10;
			this.caption336Label.Text = "Campi creati";
			// 
			// value232Label
			// 
			this.value232Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value232Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value232Label.ForeColor = System.Drawing.Color.Green;
			this.value232Label.Location = new System.Drawing.Point(168, 232);
			this.value232Label.Name = "value232Label";
			this.value232Label.Size = new System.Drawing.Size(200, 24);
			this.value232Label.TabIndex = 9;
			// 
			// caption232Label
			// 
			this.caption232Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption232Label.Location = new System.Drawing.Point(8, 232);
			this.caption232Label.Name = "caption232Label";
			this.caption232Label.Size = new System.Drawing.Size(144, 24);
			this.caption232Label.TabIndex = 8;
			this.caption232Label.Text = "Campi presenti";
			// 
			// value168Label
			// 
			this.value168Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value168Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value168Label.ForeColor = System.Drawing.Color.Green;
			this.value168Label.Location = new System.Drawing.Point(96, 168);
			this.value168Label.Name = "value168Label";
			this.value168Label.Size = new System.Drawing.Size(272, 24);
			this.value168Label.TabIndex = 7;
			// 
			// caption168Label
			// 
			this.caption168Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption168Label.Location = new System.Drawing.Point(8, 168);
			this.caption168Label.Name = "caption168Label";
			this.caption168Label.Size = new System.Drawing.Size(80, 24);
			this.caption168Label.TabIndex = 6;
			this.caption168Label.Text = "e-mail";
			// 
			// value120Label
			// 
			this.value120Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value120Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value120Label.ForeColor = System.Drawing.Color.Green;
			this.value120Label.Location = new System.Drawing.Point(96, 120);
			this.value120Label.Name = "value120Label";
			this.value120Label.Size = new System.Drawing.Size(272, 40);
			this.value120Label.TabIndex = 5;
			// 
			// caption120Label
			// 
			this.caption120Label.Font = new System.Drawing.Font(StringDecoder.DecodeString("", 1326422345), 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption120Label.Location = new System.Drawing.Point(8, 120);
			this.caption120Label.Name = "caption120Label";
			this.caption120Label.Size = new System.Drawing.Size(80, 24);
			this.caption120Label.TabIndex = 4;
			this.caption120Label.Text = StringDecoder.DecodeString("", 1257277986);
			// 
			// value56Label
			// 
			this.value56Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value56Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value56Label.ForeColor = System.Drawing.Color.Green;
			this.value56Label.Location = new System.Drawing.Point(96, 56);
			this.value56Label.Name = "value56Label";
			this.value56Label.Size = new System.Drawing.Size(272, 24);
			this.value56Label.TabIndex = 3;
			// 
			// caption56Label
			// 
			this.caption56Label.Font = new System.Drawing.Font(StringDecoder.DecodeString("", 1010136642), 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption56Label.Location = new System.Drawing.Point(8, 56);
			this.caption56Label.Name = "caption56Label";
			this.caption56Label.Size = new System.Drawing.Size(80, 24);
			this.caption56Label.TabIndex = 2;
			this.caption56Label.Text = StringDecoder.DecodeString("", 79011379);
			// 
			// value24Label
			// 
			this.value24Label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.value24Label.Font = new System.Drawing.Font("Tahoma", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.value24Label.ForeColor = System.Drawing.Color.Green;
			this.value24Label.Location = new System.Drawing.Point(96, 24);
			this.value24Label.Name = "value24Label";
			this.value24Label.Size = new System.Drawing.Size(272, 24);
			this.value24Label.TabIndex = 1;
			// 
			// caption24Label
			// 
			this.caption24Label.Font = new System.Drawing.Font(StringDecoder.DecodeString("", 1948998387), 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.caption24Label.Location = new System.Drawing.Point(8, 24);
			this.caption24Label.Name = "caption24Label";
			this.caption24Label.Size = new System.Drawing.Size(80, 24);
			this.caption24Label.TabIndex = 0;
			this.caption24Label.Text = StringDecoder.DecodeString("", 1910102098);
			// 
			// contactLinkLabel
			// 
			this.contactLinkLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.contactLinkLabel.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.contactLinkLabel.Location = new System.Drawing.Point(96, 88);
			this.contactLinkLabel.Name = "contactLinkLabel";
			this.contactLinkLabel.Size = new System.Drawing.Size(272, 24);
			this.contactLinkLabel.TabIndex = 7;
			this.contactLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.contactLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEmailLinkClicked);
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.cancelButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(394, 582);
			this.Controls.Add(this.detailsGroupBox);
			this.Controls.Add(this.emailLinkLabel);
			this.Controls.Add(this.productLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.emailCaptionLabel);
			this.Controls.Add(this.webCaptionLabel);
			this.Controls.Add(this.webLinkLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About ";
			this.detailsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both emailLinkLabel and contactLinkLabel use this handler, which reads the clicked
		/// label's trimmed text. For example, " a@b " becomes "mailto:a@b", which opens the default
		/// mail client.
		/// </summary>
		private void OnEmailLinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e ) {
			Process.Start("mailto:"+((LinkLabel) sender).Text.Trim());
		}
		/// <summary>
		/// The trimmed text goes to Process.Start unchanged, so an http address opens in the
		/// associated handler, normally the default browser.
		/// </summary>
		private void OnWebLinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e ) { 
			Process.Start(((LinkLabel) sender).Text.Trim());
		}

	}
}
