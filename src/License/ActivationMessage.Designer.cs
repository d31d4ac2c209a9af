using Drasalix.RapidLayout;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Drasalix.License
{
    public class ActivationMessage : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        
		protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
			Connections connections1 = new Connections();
			Connections connections2 = new Connections();
			Connections connections3 = new Connections();
			Connections connections4 = new Connections();
			Connections connections5 = new Connections();
			Connections connections6 = new Connections();
			HorizontalAligner horizontalAligner1 = new HorizontalAligner( Drasalix.RapidLayout.HorizontalAlignment.Right );
			HorizontalAligner horizontalAligner2 = new HorizontalAligner( Drasalix.RapidLayout.HorizontalAlignment.Right );
			AlignerControl alignerControl1 = new AlignerControl();
			AlignerControl alignerControl2 = new AlignerControl();
			AlignerControl alignerControl3 = new AlignerControl();
			this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
			this.internetButton = new System.Windows.Forms.Button();
			this.horizontalGuide1 = new Drasalix.RapidLayout.HorizontalGuide();
			this.emailButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.messageLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.rapidLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// internetButton
			// 
			this.internetButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections2.Bottom = new ExternalConnection( Constraint.Preferred, Side.Bottom );
			connections2.Height = new InternalConnection( Constraint.Preferred );
			connections2.Left = new ExternalConnection( this.emailButton, Constraint.Preferred, Side.Right );
			connections2.Right = new ExternalConnection( Constraint.Preferred, Side.Right );
			connections2.Top = new ExternalConnection( this.horizontalGuide1, Constraint.Preferred, Side.Bottom );
			connections2.Width = new InternalConnection( Constraint.Preferred );
			this.rapidLayoutPanel1.SetConnections( this.internetButton, connections2 );
			this.internetButton.Location = new System.Drawing.Point(266, 80);
			this.internetButton.Name = "internetButton";
			this.internetButton.Size = new System.Drawing.Size(67, 23);
			this.internetButton.TabIndex = 1;
			this.internetButton.Text = "OK";
			this.internetButton.UseVisualStyleBackColor = true;
			this.internetButton.Click += new System.EventHandler(this.internetButton_Click);
			// 
			// horizontalGuide1
			// 
			this.horizontalGuide1.Bottom = new ExternalConnection( Constraint.Preferred, Side.Bottom );
			this.horizontalGuide1.Top = new ExternalConnection( Constraint.Spring, Side.Top );
			// 
			// emailButton
			// 
			this.emailButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections3.Bottom = new ExternalConnection( Constraint.Preferred, Side.Bottom );
			connections3.Height = new InternalConnection( Constraint.Preferred );
			connections3.Left = new ExternalConnection( this.cancelButton, Constraint.Preferred, Side.Right );
			connections3.Right = new ExternalConnection( this.internetButton, Constraint.Preferred, Side.Left );
			connections3.Top = new ExternalConnection( this.horizontalGuide1, Constraint.Preferred, Side.Top );
			connections3.Width = new InternalConnection( Constraint.Preferred );
			this.rapidLayoutPanel1.SetConnections( this.emailButton, connections3 );
			this.emailButton.Location = new System.Drawing.Point(193, 80);
			this.emailButton.Name = "emailButton";
			this.emailButton.Size = new System.Drawing.Size(67, 23);
			this.emailButton.TabIndex = 2;
			this.emailButton.Text = "Alternative";
			this.emailButton.UseVisualStyleBackColor = true;
			this.emailButton.Click += new System.EventHandler(this.emailButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			connections1.Bottom = new ExternalConnection( Constraint.Preferred, Side.Bottom );
			connections1.Height = new InternalConnection( Constraint.Preferred );
			connections1.Left = new ExternalConnection( Constraint.Spring, Side.Left );
			connections1.Right = new ExternalConnection( this.emailButton, Constraint.Preferred, Side.Left );
			connections1.Top = new ExternalConnection( this.horizontalGuide1, Constraint.Preferred, Side.Top );
			connections1.Width = new InternalConnection( Constraint.Preferred );
			this.rapidLayoutPanel1.SetConnections( this.cancelButton, connections1 );
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(120, 80);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(67, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// messageLabel
			// 
			connections6.Bottom = new ExternalConnection( this.emailTextBox, Constraint.Preferred, Side.Top );
			connections6.Height = new InternalConnection( Constraint.Preferred );
			connections6.Left = new ExternalConnection( Constraint.Preferred, Side.Left );
			connections6.Right = new ExternalConnection( Constraint.Preferred, Side.Right );
			connections6.Top = new ExternalConnection( Constraint.Spring, Side.Top );
			connections6.Width = new InternalConnection( Constraint.Stretch );
			this.rapidLayoutPanel1.SetConnections( this.messageLabel, connections6 );
			this.messageLabel.Location = new System.Drawing.Point(5, 9);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(328, 39);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.Text = "An attempt will now be made to activate your  license.\r\nActivation is performed " +
				"by connecting to the internet.\r\nIf you experience problems you can choose an alte" +
				"rnative activation method.";
			this.messageLabel.Click += new System.EventHandler(this.messageLabel_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			connections5.Bottom = new ExternalConnection( this.emailTextBox, Constraint.Stretch, Side.Bottom );
			connections5.Height = new InternalConnection( Constraint.Preferred );
			connections5.Left = new ExternalConnection( Constraint.Preferred, Side.Left );
			connections5.Right = new ExternalConnection( this.emailTextBox, Constraint.Preferred, Side.Left );
			connections5.Top = new ExternalConnection( this.emailTextBox, Constraint.Stretch, Side.Top );
			connections5.Width = new InternalConnection( Constraint.Preferred );
			this.rapidLayoutPanel1.SetConnections( this.label1, connections5 );
			this.label1.Location = new System.Drawing.Point(5, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(119, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Email Address (optional)";
			// 
			// emailTextBox
			// 
			connections4.Bottom = new ExternalConnection( this.horizontalGuide1, Constraint.Preferred, Side.Bottom );
			connections4.Height = new InternalConnection( Constraint.Fixed, 20 );
			connections4.Left = new ExternalConnection( this.label1, Constraint.Preferred, Side.Right );
			connections4.Right = new ExternalConnection( Constraint.Preferred, Side.Right );
			connections4.Top = new ExternalConnection( this.messageLabel, Constraint.Preferred, Side.Bottom );
			connections4.Width = new InternalConnection( Constraint.Stretch );
			this.rapidLayoutPanel1.SetConnections( this.emailTextBox, connections4 );
			this.emailTextBox.Location = new System.Drawing.Point(130, 54);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(203, 20);
			this.emailTextBox.TabIndex = 0;
			// 
			// rapidLayoutPanel1
			// 
			this.rapidLayoutPanel1.Controls.Add(this.label1);
			this.rapidLayoutPanel1.Controls.Add(this.emailTextBox);
			this.rapidLayoutPanel1.Controls.Add(this.cancelButton);
			this.rapidLayoutPanel1.Controls.Add(this.emailButton);
			this.rapidLayoutPanel1.Controls.Add(this.messageLabel);
			this.rapidLayoutPanel1.Controls.Add(this.internetButton);
			this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			horizontalAligner1.Alignment = Drasalix.RapidLayout.HorizontalAlignment.Right;
			horizontalAligner2.Alignment = Drasalix.RapidLayout.HorizontalAlignment.Right;
			alignerControl1.Control = this.emailButton;
			alignerControl2.Control = this.internetButton;
			alignerControl3.Control = this.cancelButton;
			horizontalAligner2.Controls.Add(alignerControl1);
			horizontalAligner2.Controls.Add(alignerControl2);
			horizontalAligner2.Controls.Add(alignerControl3);
			this.rapidLayoutPanel1.HorizontalAligners.Add(horizontalAligner1);
			this.rapidLayoutPanel1.HorizontalAligners.Add(horizontalAligner2);
			this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
			this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
			this.rapidLayoutPanel1.SerialNumber = "SERIAL-NUMBER-PLACEHOLDER";
			this.rapidLayoutPanel1.Size = new System.Drawing.Size(338, 108);
			this.rapidLayoutPanel1.TabIndex = 0;
			// 
			// ActivationMessage
			// 
			this.AcceptButton = this.internetButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(338, 108);
			this.Controls.Add(this.rapidLayoutPanel1);
			this.Name = "ActivationMessage";
			this.Text = "Activate License";
			this.rapidLayoutPanel1.ResumeLayout(false);
			this.rapidLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private RapidLayoutPanel rapidLayoutPanel1;
		private Button internetButton;
		private Label messageLabel;
		private Button emailButton;
		private Button cancelButton;
		private HorizontalGuide horizontalGuide1;
		private Label label1;
		private TextBox emailTextBox;
		public bool ViaInternet;
        public bool ViaEmail;

        public ActivationMessage()
        {
            InitializeComponent();
			rapidLayoutPanel1.Pack();
        }

        private void messageLabel_Click(object sender, EventArgs e)
        {
        }

        private void internetButton_Click(object sender, EventArgs e)
        {
			ViaInternet = true;
			Cursor = Cursors.WaitCursor;
			Close();
        }

		private void emailButton_Click(object sender, EventArgs e)
		{
			ViaEmail = true;
			Close();
		}

        private void cancelButton_Click(object sender, EventArgs e)
		{
            Close();
		}

		internal string EmailAddress { get { return emailTextBox.Text; } }
	}
}
