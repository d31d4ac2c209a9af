/*
 * Lets the user paste an activation key by hand or ask for one by email. The constructor keeps the
 * license the key is checked against. Request Key opens a mail message carrying the serial and a
 * request code. Activate validates the typed key and sets KeyValidated and closes the form only on
 * success.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Drasalix.License
{
	/// <summary>
	/// If necessary, the user can ask for an activation key
	/// This form is for a user to fill in the activation key if the
	/// automatic download fails.
	/// </summary>
	public class AlternativeActivation : Form
	{
		private System.ComponentModel.IContainer components;
		private Drasalix.RapidLayout.RapidLayoutPanel rapidLayoutPanel1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button requestButton;
		private System.Windows.Forms.Button activateButton;
		private Drasalix.RapidLayout.HorizontalGuide horizontalGuide1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox activationTextBox;

		private LicenseStoreItem storeItem;
		private DrasalixLicense license;
		/// <summary>
		/// Read by the caller after the form closes; stays false on cancel or when no key passed
		/// validation.
		/// </summary>
		internal bool KeyValidated=false;

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Drasalix.RapidLayout.Connections connections3 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections1 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections2 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections4 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections5 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.HorizontalAligner horizontalAligner1 = new Drasalix.RapidLayout.HorizontalAligner(Drasalix.RapidLayout.HorizontalAlignment.Center);
			Drasalix.RapidLayout.AlignerControl alignerControl1 = new Drasalix.RapidLayout.AlignerControl();
			Drasalix.RapidLayout.AlignerControl alignerControl2 = new Drasalix.RapidLayout.AlignerControl();
			Drasalix.RapidLayout.AlignerControl alignerControl3 = new Drasalix.RapidLayout.AlignerControl();
			this.cancelButton = new System.Windows.Forms.Button();
			this.activateButton = new System.Windows.Forms.Button();
			this.horizontalGuide1 = new Drasalix.RapidLayout.HorizontalGuide();
			this.requestButton = new System.Windows.Forms.Button();
			this.activationTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
			this.rapidLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections3.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections3.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			connections3.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Flexible, Drasalix.RapidLayout.Side.Left);
			connections3.Right = new Drasalix.RapidLayout.ExternalConnection(this.requestButton, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections3.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections3.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.cancelButton, connections3);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(146, 129);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(78, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// activateButton
			// 
			this.activateButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections1.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections1.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			connections1.Left = new Drasalix.RapidLayout.ExternalConnection(this.requestButton, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections1.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections1.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections1.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.activateButton, connections1);
			this.activateButton.Location = new System.Drawing.Point(314, 129);
			this.activateButton.Name = "activateButton";
			this.activateButton.Size = new System.Drawing.Size(78, 23);
			this.activateButton.TabIndex = 1;
			this.activateButton.Text = "Activate";
			this.activateButton.UseVisualStyleBackColor = true;
			this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
			// 
			// horizontalGuide1
			// 
			this.horizontalGuide1.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			this.horizontalGuide1.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Flexible, Drasalix.RapidLayout.Side.Top);
			// 
			// requestButton
			// 
			this.requestButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections2.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections2.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			connections2.Left = new Drasalix.RapidLayout.ExternalConnection(this.cancelButton, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections2.Right = new Drasalix.RapidLayout.ExternalConnection(this.activateButton, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections2.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections2.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.requestButton, connections2);
			this.requestButton.Location = new System.Drawing.Point(230, 129);
			this.requestButton.Name = "requestButton";
			this.requestButton.Size = new System.Drawing.Size(78, 23);
			this.requestButton.TabIndex = 3;
			this.requestButton.Text = "Request Key";
			this.requestButton.UseVisualStyleBackColor = true;
			this.requestButton.Click += new System.EventHandler(this.requestButton_Click);
			// 
			// activationTextBox
			// 
			connections4.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections4.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Minimum);
			connections4.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections4.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections4.Top = new Drasalix.RapidLayout.ExternalConnection(this.label1, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections4.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Minimum);
			this.rapidLayoutPanel1.SetConnections(this.activationTextBox, connections4);
			this.activationTextBox.Location = new System.Drawing.Point(5, 24);
			this.activationTextBox.Multiline = true;
			this.activationTextBox.Name = "activationTextBox";
			this.activationTextBox.Size = new System.Drawing.Size(387, 99);
			this.activationTextBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			connections5.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.activationTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections5.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			connections5.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections5.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Flexible, Drasalix.RapidLayout.Side.Right);
			connections5.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections5.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.label1, connections5);
			this.label1.Location = new System.Drawing.Point(5, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(103, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Enter Activation Key";
			// 
			// rapidLayoutPanel1
			// 
			this.rapidLayoutPanel1.Controls.Add(this.label1);
			this.rapidLayoutPanel1.Controls.Add(this.activationTextBox);
			this.rapidLayoutPanel1.Controls.Add(this.cancelButton);
			this.rapidLayoutPanel1.Controls.Add(this.activateButton);
			this.rapidLayoutPanel1.Controls.Add(this.requestButton);
			this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			horizontalAligner1.Alignment = Drasalix.RapidLayout.HorizontalAlignment.Center;
			alignerControl1.Control = this.requestButton;
			alignerControl2.Control = this.activateButton;
			alignerControl3.Control = this.cancelButton;
			horizontalAligner1.Controls.Add(alignerControl1);
			horizontalAligner1.Controls.Add(alignerControl2);
			horizontalAligner1.Controls.Add(alignerControl3);
			this.rapidLayoutPanel1.HorizontalAligners.Add(horizontalAligner1);
			this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
			this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
			this.rapidLayoutPanel1.SerialNumber = "<SERIAL_NUMBER>";
			this.rapidLayoutPanel1.Size = new System.Drawing.Size(397, 157);
			this.rapidLayoutPanel1.TabIndex = 0;
			// 
			// AlternativeActivation
			// 
			this.AcceptButton = this.activateButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(397, 157);
			this.Controls.Add(this.rapidLayoutPanel1);
			this.Name = "AlternativeActivation";
			this.Text = "Alternative Activation";
			this.rapidLayoutPanel1.ResumeLayout(false);
			this.rapidLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public AlternativeActivation(LicenseStoreItem storeItem,DrasalixLicense license) {
			this.storeItem=storeItem;
			this.license=license;
			InitializeComponent();
		}

		private void cancelButton_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void requestButton_Click(object sender, System.EventArgs e) {
			string email=license.ActivationEmail;
			string subject="Activation Request";
			ActivationKey k=new ActivationKey(license,null);
			string body="Please send me an activation code for "+license.LicenseFor
				+"<br><br>Serial number: "+license.Serial.Number
				+" .<br>Activation request: "+k.GetRequestMessage()+"";
			// Only spaces and <br> markers are escaped, as %20 and a CR LF pair; other characters
			// go into the mailto link as typed.
			System.Diagnostics.Process.Start("mailto:"+email+"?subject="+subject+"&body="+
				body.Replace(" ","%20").Replace("<br>","%0D%0A"));
		}

		private void activateButton_Click(object sender, System.EventArgs e) {
			try {
				ActivationKey k=new ActivationKey(activationTextBox.Text);
				// Validate signals a bad key by throwing; any exception leaves the form open
				// behind an error box.
				k.Validate(license);
				KeyValidated=true;
				Close();
			} catch(Exception) {
				MessageBox.Show(this,"Invalid activation key","Invalid Key",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	}
}
