/*
 * An about dialog whose label fills the top and whose three buttons sit in a row below a
 * horizontal guide, each button tied to its neighbours' sides by the layout panel. Callers set
 * Version and License, then call SetLabel to fill in the text. The update button opens a
 * version-check address carrying Version, and the license button passes control to Designer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Drasalix.RapidLayout.Design
{
	internal class AboutForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;

        public double Version;

        /// <summary>
        /// When null, SetLabel shows that there is no valid license instead of a licensee.
        /// </summary>
        public Drasalix.License.DrasalixLicense License;

        /// <summary>
        /// Must be set before the license button is clicked, since the click calls straight through
        /// it.
        /// </summary>
        public RapidLayoutPanelDesigner Designer;
        private RapidLayoutPanel rapidLayoutPanel1;
        private System.Windows.Forms.Button licenseButton;
        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label aboutLabel;
        private HorizontalGuide horizontalGuide1;
    
		public AboutForm()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Drasalix.RapidLayout.Connections connections1 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections2 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections3 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections4 = new Drasalix.RapidLayout.Connections();
            this.licenseButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.horizontalGuide1 = new Drasalix.RapidLayout.HorizontalGuide();
            this.updateButton = new System.Windows.Forms.Button();
            this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
            this.aboutLabel = new System.Windows.Forms.Label();
            this.rapidLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // licenseButton
            // 
            this.licenseButton.AutoSize = true;
            this.licenseButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections1.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Parent, Drasalix.RapidLayout.Side.Bottom);
            connections1.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            connections1.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Parent, Drasalix.RapidLayout.Side.Left);
            connections1.Right = new Drasalix.RapidLayout.ExternalConnection(this.updateButton, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Left);
            connections1.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Top);
            connections1.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            this.rapidLayoutPanel1.SetConnections(this.licenseButton, connections1);
            this.licenseButton.Location = new System.Drawing.Point(143, 129);
            this.licenseButton.Name = "licenseButton";
            this.licenseButton.Size = new System.Drawing.Size(54, 23);
            this.licenseButton.TabIndex = 3;
            this.licenseButton.Text = "License";
            this.licenseButton.UseVisualStyleBackColor = true;
            this.licenseButton.Click += new System.EventHandler(this.licenseButton_Click);
            // 
            // okButton
            // 
            this.okButton.AutoSize = true;
            this.okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections2.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Bottom);
            connections2.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            connections2.Left = new Drasalix.RapidLayout.ExternalConnection(this.updateButton, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Right);
            connections2.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Right);
            connections2.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Bottom);
            connections2.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            this.rapidLayoutPanel1.SetConnections(this.okButton, connections2);
            this.okButton.Location = new System.Drawing.Point(310, 129);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(32, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // horizontalGuide1
            // 
            this.horizontalGuide1.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Bottom);
            this.horizontalGuide1.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Parent, Drasalix.RapidLayout.Side.Top);
            // 
            // updateButton
            // 
            this.updateButton.AutoSize = true;
            this.updateButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections3.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Parent, Drasalix.RapidLayout.Side.Bottom);
            connections3.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            connections3.Left = new Drasalix.RapidLayout.ExternalConnection(this.licenseButton, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Right);
            connections3.Right = new Drasalix.RapidLayout.ExternalConnection(this.okButton, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Left);
            connections3.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Top);
            connections3.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Value);
            this.rapidLayoutPanel1.SetConnections(this.updateButton, connections3);
            this.updateButton.Location = new System.Drawing.Point(203, 129);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(101, 23);
            this.updateButton.TabIndex = 2;
            this.updateButton.Text = "Check for Update";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // rapidLayoutPanel1
            // 
            this.rapidLayoutPanel1.Controls.Add(this.licenseButton);
            this.rapidLayoutPanel1.Controls.Add(this.updateButton);
            this.rapidLayoutPanel1.Controls.Add(this.okButton);
            this.rapidLayoutPanel1.Controls.Add(this.aboutLabel);
            this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
            this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
            this.rapidLayoutPanel1.SerialNumber = "XXX-00000-00";
            this.rapidLayoutPanel1.Size = new System.Drawing.Size(347, 157);
            this.rapidLayoutPanel1.TabIndex = 0;
            // 
            // aboutLabel
            // 
            connections4.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Top);
            connections4.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Percentage);
            connections4.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Left);
            connections4.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Right);
            connections4.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Value, Drasalix.RapidLayout.Side.Top);
            connections4.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Percentage);
            this.rapidLayoutPanel1.SetConnections(this.aboutLabel, connections4);
            this.aboutLabel.Location = new System.Drawing.Point(5, 5);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Size = new System.Drawing.Size(337, 118);
            this.aboutLabel.TabIndex = 0;
            this.aboutLabel.Text = "Rapid Layout about box";
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 157);
            this.Controls.Add(this.rapidLayoutPanel1);
            this.Name = "AboutForm";
            this.Text = "About Rapid Layout .NET";
            this.rapidLayoutPanel1.ResumeLayout(false);
            this.rapidLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        internal void SetLabel()
        {
            // The text is rebuilt from Version and License on each call, so call it again after
            // changing either.
            aboutLabel.Text = "Rapid Layout .NET\n\r" +
                "Copyright (c) 2005 Drasalix Software\n\r" +
       "Patent Pending\n\r\n\r" +
                "Version: " + Version +"\n\r" +
                (License == null ? "No valid license" : "Licensed to: " + License.LicensedTo);
        }

        private void updateButton_Click(object sender, System.EventArgs e)
        {
            // Version is sent in the invariant culture, so 1.5 is "1.5" whatever the machine's culture.
            System.Diagnostics.Process.Start("http://drasalix.example/rla/checkVersion.php?version=" + Version.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void licenseButton_Click(object sender, System.EventArgs e)
        {
            Designer.ShowLicenseEditor();
        }
	}
}
