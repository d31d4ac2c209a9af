/*
 * A WinForms pop-up edits one connection: how its length behaves (fixed, zero, preferred, or a
 * spring combined with each), the length value, its flexibility and its drag lock. NewCurrent
 * loads a connection into the controls, picking the radio button from its stretchy flag, length
 * type and length, and showing or hiding rows. While it runs, switchingConnection is true, so the
 * change events raised by setting Checked and Text are ignored. Each user edit opens a
 * PropertyUpdater transaction, changes the connection, refreshes the controls through NewCurrent,
 * calls UpdateHelix, then reports Changed and ends the transaction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.RapidLayout;
using EnvDTE;


namespace Drasalix.FelixNet
{
	/// <summary>
	/// The pop-up for editing a Connection.
	/// </summary>
	[System.ComponentModel.DesignerCategory("designer")]
	public class ExternalPopup : ConnectionPopup
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Drasalix.RapidLayout.RapidLayoutPanel rapidLayoutPanel1;
		private System.Windows.Forms.Label name;
		private System.Windows.Forms.RadioButton radioFixedLength;
		private System.Windows.Forms.RadioButton radioZeroLength;
		private System.Windows.Forms.RadioButton radioPreferredLength;
		private System.Windows.Forms.RadioButton radioSpring;
		private System.Windows.Forms.RadioButton radioSpringAndFixed;
		private System.Windows.Forms.RadioButton radioSpringAndPreferred;
		private System.Windows.Forms.TextBox lengthTextBox;
		private System.Windows.Forms.CheckBox dragLockCheckbox;
		private System.Windows.Forms.TextBox flexibilityTextBox;
		private System.Windows.Forms.Label flexibilityLabel;
		private System.Windows.Forms.Label preferredLengthLabel;
		/// <summary>
		/// The connection being edited, set only by NewCurrent. Every handler uses it without a
		/// null check, so NewCurrent must run before the user can act.
		/// </summary>
		drasalix.helix.core.Connection connection;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			Drasalix.RapidLayout.Connections connections17 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections18 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections19 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections20 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections21 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections22 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections23 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections24 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections25 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections26 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections27 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections28 = new Drasalix.RapidLayout.Connections();
			this.radioPreferredLength = new System.Windows.Forms.RadioButton();
			this.radioFixedLength = new System.Windows.Forms.RadioButton();
			this.radioSpringAndFixed = new System.Windows.Forms.RadioButton();
			this.radioSpring = new System.Windows.Forms.RadioButton();
			this.radioZeroLength = new System.Windows.Forms.RadioButton();
			this.name = new System.Windows.Forms.Label();
			this.flexibilityTextBox = new System.Windows.Forms.TextBox();
			this.lengthTextBox = new System.Windows.Forms.TextBox();
			this.radioSpringAndPreferred = new System.Windows.Forms.RadioButton();
			this.flexibilityLabel = new System.Windows.Forms.Label();
			this.dragLockCheckbox = new System.Windows.Forms.CheckBox();
			this.preferredLengthLabel = new System.Windows.Forms.Label();
			this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
			this.rapidLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioPreferredLength
			// 
			this.radioPreferredLength.AutoSize = true;
			connections17.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpring, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections17.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections17.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections17.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections17.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioZeroLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections17.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioPreferredLength, connections17);
			this.radioPreferredLength.Location = new System.Drawing.Point(5, 70);
			this.radioPreferredLength.Name = "radioPreferredLength";
			this.radioPreferredLength.Size = new System.Drawing.Size(104, 17);
			this.radioPreferredLength.TabIndex = 15;
			this.radioPreferredLength.Text = "Preferred Length";
			this.radioPreferredLength.CheckedChanged += new System.EventHandler(this.radioPreferredLength_CheckedChanged);
			// 
			// radioFixedLength
			// 
			this.radioFixedLength.AutoSize = true;
			connections18.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioZeroLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections18.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections18.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections18.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections18.Top = new Drasalix.RapidLayout.ExternalConnection(this.name, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections18.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioFixedLength, connections18);
			this.radioFixedLength.Location = new System.Drawing.Point(5, 24);
			this.radioFixedLength.Name = "radioFixedLength";
			this.radioFixedLength.Size = new System.Drawing.Size(86, 17);
			this.radioFixedLength.TabIndex = 14;
			this.radioFixedLength.Text = "Fixed Length";
			this.radioFixedLength.CheckedChanged += new System.EventHandler(this.radioFixedLength_CheckedChanged);
			// 
			// radioSpringAndFixed
			// 
			this.radioSpringAndFixed.AutoSize = true;
			connections19.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndPreferred, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections19.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections19.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections19.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections19.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpring, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections19.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringAndFixed, connections19);
			this.radioSpringAndFixed.Location = new System.Drawing.Point(5, 116);
			this.radioSpringAndFixed.Name = "radioSpringAndFixed";
			this.radioSpringAndFixed.Size = new System.Drawing.Size(128, 17);
			this.radioSpringAndFixed.TabIndex = 17;
			this.radioSpringAndFixed.Text = "Spring + Fixed Length";
			this.radioSpringAndFixed.CheckedChanged += new System.EventHandler(this.radioSpringAndFixed_CheckedChanged);
			// 
			// radioSpring
			// 
			this.radioSpring.AutoSize = true;
			connections20.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndFixed, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections20.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections20.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections20.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections20.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioPreferredLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections20.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioSpring, connections20);
			this.radioSpring.Location = new System.Drawing.Point(5, 93);
			this.radioSpring.Name = "radioSpring";
			this.radioSpring.Size = new System.Drawing.Size(55, 17);
			this.radioSpring.TabIndex = 16;
			this.radioSpring.Text = "Spring";
			this.radioSpring.CheckedChanged += new System.EventHandler(this.radioSpring_CheckedChanged);
			// 
			// radioZeroLength
			// 
			this.radioZeroLength.AutoSize = true;
			connections21.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioPreferredLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections21.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections21.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections21.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections21.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioFixedLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections21.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioZeroLength, connections21);
			this.radioZeroLength.Location = new System.Drawing.Point(5, 47);
			this.radioZeroLength.Name = "radioZeroLength";
			this.radioZeroLength.Size = new System.Drawing.Size(83, 17);
			this.radioZeroLength.TabIndex = 25;
			this.radioZeroLength.Text = "Zero Length";
			this.radioZeroLength.CheckedChanged += new System.EventHandler(this.radioZeroLength_CheckedChanged);
			// 
			// name
			// 
			this.name.AutoSize = true;
			connections22.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioFixedLength, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections22.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 13);
			connections22.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Fixed, Drasalix.RapidLayout.Side.Left, 2);
			connections22.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections22.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections22.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 56);
			this.rapidLayoutPanel1.SetConnections(this.name, connections22);
			this.name.Location = new System.Drawing.Point(2, 5);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(56, 13);
			this.name.TabIndex = 24;
			this.name.Text = "Item Label";
			// 
			// flexibilityTextBox
			// 
			connections23.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Bottom);
			connections23.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 20);
			connections23.Left = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityLabel, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections23.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections23.Top = new Drasalix.RapidLayout.ExternalConnection(this.dragLockCheckbox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections23.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 51);
			this.rapidLayoutPanel1.SetConnections(this.flexibilityTextBox, connections23);
			this.flexibilityTextBox.Location = new System.Drawing.Point(56, 211);
			this.flexibilityTextBox.Name = "flexibilityTextBox";
			this.flexibilityTextBox.Size = new System.Drawing.Size(51, 20);
			this.flexibilityTextBox.TabIndex = 22;
			this.flexibilityTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.flexibilityTextBox_KeyUp);
			this.flexibilityTextBox.TextChanged += new System.EventHandler(this.flexibilityTextBox_TextChanged);
			// 
			// lengthTextBox
			// 
			connections24.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.dragLockCheckbox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections24.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 20);
			connections24.Left = new Drasalix.RapidLayout.ExternalConnection(this.preferredLengthLabel, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Right);
			connections24.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections24.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndPreferred, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections24.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 51);
			this.rapidLayoutPanel1.SetConnections(this.lengthTextBox, connections24);
			this.lengthTextBox.Location = new System.Drawing.Point(48, 162);
			this.lengthTextBox.Name = "lengthTextBox";
			this.lengthTextBox.Size = new System.Drawing.Size(51, 20);
			this.lengthTextBox.TabIndex = 19;
			this.lengthTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lengthTextBox_KeyUp);
			this.lengthTextBox.TextChanged += new System.EventHandler(this.lengthTextBox_TextChanged);
			// 
			// radioSpringAndPreferred
			// 
			this.radioSpringAndPreferred.AutoSize = true;
			connections25.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections25.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections25.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections25.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections25.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndFixed, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections25.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringAndPreferred, connections25);
			this.radioSpringAndPreferred.Location = new System.Drawing.Point(5, 139);
			this.radioSpringAndPreferred.Name = "radioSpringAndPreferred";
			this.radioSpringAndPreferred.Size = new System.Drawing.Size(146, 17);
			this.radioSpringAndPreferred.TabIndex = 18;
			this.radioSpringAndPreferred.Text = "Spring + Preferred Length";
			this.radioSpringAndPreferred.CheckedChanged += new System.EventHandler(this.radioSpringAndPreferred_CheckedChanged);
			// 
			// flexibilityLabel
			// 
			this.flexibilityLabel.AutoSize = true;
			connections26.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Baseline, Drasalix.RapidLayout.Side.Bottom);
			connections26.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 13);
			connections26.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Fixed, Drasalix.RapidLayout.Side.Left, 2);
			connections26.Right = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections26.Top = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Baseline, Drasalix.RapidLayout.Side.Top);
			connections26.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 48);
			this.rapidLayoutPanel1.SetConnections(this.flexibilityLabel, connections26);
			this.flexibilityLabel.Location = new System.Drawing.Point(2, 215);
			this.flexibilityLabel.Name = "flexibilityLabel";
			this.flexibilityLabel.Size = new System.Drawing.Size(48, 13);
			this.flexibilityLabel.TabIndex = 23;
			this.flexibilityLabel.Text = "Flexibility";
			// 
			// dragLockCheckbox
			// 
			this.dragLockCheckbox.AutoSize = true;
			connections27.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Top);
			connections27.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 17);
			connections27.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections27.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Spring, Drasalix.RapidLayout.Side.Right);
			connections27.Top = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Bottom);
			connections27.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 76);
			this.rapidLayoutPanel1.SetConnections(this.dragLockCheckbox, connections27);
			this.dragLockCheckbox.Location = new System.Drawing.Point(5, 188);
			this.dragLockCheckbox.Name = "dragLockCheckbox";
			this.dragLockCheckbox.Size = new System.Drawing.Size(76, 17);
			this.dragLockCheckbox.TabIndex = 21;
			this.dragLockCheckbox.Text = "Drag Lock";
			this.dragLockCheckbox.CheckedChanged += new System.EventHandler(this.dragLockCheckbox_CheckedChanged);
			// 
			// preferredLengthLabel
			// 
			this.preferredLengthLabel.AutoSize = true;
			connections28.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Baseline, Drasalix.RapidLayout.Side.Bottom);
			connections28.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 13);
			connections28.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Fixed, Drasalix.RapidLayout.Side.Left, 2);
			connections28.Right = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Preferred, Drasalix.RapidLayout.Side.Left);
			connections28.Top = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Baseline, Drasalix.RapidLayout.Side.Top);
			connections28.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Fixed, 40);
			this.rapidLayoutPanel1.SetConnections(this.preferredLengthLabel, connections28);
			this.preferredLengthLabel.Location = new System.Drawing.Point(2, 166);
			this.preferredLengthLabel.Name = "preferredLengthLabel";
			this.preferredLengthLabel.Size = new System.Drawing.Size(40, 13);
			this.preferredLengthLabel.TabIndex = 20;
			this.preferredLengthLabel.Text = "Length";
			// 
			// rapidLayoutPanel1
			// 
			this.rapidLayoutPanel1.Controls.Add(this.name);
			this.rapidLayoutPanel1.Controls.Add(this.radioZeroLength);
			this.rapidLayoutPanel1.Controls.Add(this.radioFixedLength);
			this.rapidLayoutPanel1.Controls.Add(this.flexibilityLabel);
			this.rapidLayoutPanel1.Controls.Add(this.radioPreferredLength);
			this.rapidLayoutPanel1.Controls.Add(this.flexibilityTextBox);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpring);
			this.rapidLayoutPanel1.Controls.Add(this.dragLockCheckbox);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringAndFixed);
			this.rapidLayoutPanel1.Controls.Add(this.preferredLengthLabel);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringAndPreferred);
			this.rapidLayoutPanel1.Controls.Add(this.lengthTextBox);
			this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
			this.rapidLayoutPanel1.SerialNumber = "SERIAL-NUMBER-PLACEHOLDER";
			this.rapidLayoutPanel1.Size = new System.Drawing.Size(189, 275);
			this.rapidLayoutPanel1.TabIndex = 14;
			// 
			// ExternalPopup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(189, 275);
			this.Controls.Add(this.rapidLayoutPanel1);
			this.Name = "ExternalPopup";
			this.Load += new System.EventHandler(this.ExternalPopup_Load);
			this.rapidLayoutPanel1.ResumeLayout(false);
			this.rapidLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public ExternalPopup()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Packs the layout after the RapidLayout connections built above exist. NewCurrent
			// packs again after collapsing rows.
			this.rapidLayoutPanel1.PackResizable();
		}

		private void ExternalPopup_Load(object sender, System.EventArgs e)
		{
		
		}

		private void dragLockCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			// NewCurrent sets dragLockCheckbox.Checked, which raises this event. Without this
			// guard, loading a connection would open an edit transaction.
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction(
				dragLockCheckbox.Checked? "Drag Lock On": "Drag Lock Off");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setLocked(dragLockCheckbox.Checked);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void flexibilityTextBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void lengthTextBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		public void NewCurrent(drasalix.helix.core.Connection connection) {
			switchingConnection = true;
			this.connection = connection;
			// Guides show the fixed text "Guide" instead of a component name.
			if(IsGuide()) {
				name.Text = "Guide";
			}
			else {
				name.Text = EditingComponent.getName();
			}
			// For a stretchy connection, the radio comes from its type and length: preferred type
			// checks Spring + Preferred, length 0 checks Spring, and any other length checks
			// Spring + Fixed. Drag lock is hidden and flexibility is shown.
			if(connection.isStretchy()) {
				if(connection.isPreferredLength()) {
					radioSpringAndPreferred.Checked = true;
					lengthTextBox.ReadOnly = true;
					// In preferred mode the length box is read-only and the connection's length is
					// replaced by PreferredLength, so the box below displays that value.
					connection.setLength(PreferredLength);
				}
				else if(connection.getLength()==0) {
					radioSpring.Checked = true;
					lengthTextBox.ReadOnly = false;
				}
				else {
					radioSpringAndFixed.Checked = true;
					lengthTextBox.ReadOnly = false;
				}
				this.rapidLayoutPanel1.SetCollapsed(this.dragLockCheckbox, true);
				this.rapidLayoutPanel1.SetCollapsed(this.flexibilityTextBox, false);
				this.rapidLayoutPanel1.SetCollapsed(this.flexibilityLabel, false);
			}			
			else {
				// For a non-stretchy connection, a stored length of 12 checks Fixed Length with an
				// editable box showing "12", and a length of 0 checks Zero Length. Drag lock is
				// collapsed in preferred mode and for guides. Flexibility is always collapsed
				// here.
				if(connection.isPreferredLength()) {
					radioPreferredLength.Checked = true;
					lengthTextBox.ReadOnly = true;
					this.rapidLayoutPanel1.SetCollapsed(this.dragLockCheckbox, true);
					connection.setLength(PreferredLength);
				}
				else {
					if(connection.getLength()==0) {
						radioZeroLength.Checked = true;
					}
					else {
						radioFixedLength.Checked = true;
					}
					lengthTextBox.ReadOnly = false;
					this.rapidLayoutPanel1.SetCollapsed(this.dragLockCheckbox, IsGuide());
				}
				this.rapidLayoutPanel1.SetCollapsed(this.flexibilityTextBox, true);
				this.rapidLayoutPanel1.SetCollapsed(this.flexibilityLabel, true);
			}
			lengthTextBox.Text = "" + connection.getLength();
			dragLockCheckbox.Checked = connection.isLocked();
			flexibilityTextBox.Text = "" + connection.getFlexibility();
			// The flag is cleared only after every control is set. The layout is then repacked
			// because rows may have been collapsed or expanded.
			switchingConnection = false;
			this.rapidLayoutPanel1.PackResizable();
		}

		private void radioFixedLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clicking a radio raises CheckedChanged on both the old and the new button. This test
			// lets only the newly checked one act.
			if(!radioFixedLength.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection Fixed Length");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setStretchy(false);
			connection.setLengthType(drasalix.helix.core.Connection.FIXED_LENGTH);
			// Only Fixed Length and Spring + Fixed call Editor.FixLocation before the refresh.
			Editor.FixLocation(ConnectedObject);
			// Re-running NewCurrent re-syncs the controls, such as drag-lock visibility, with the
			// new length mode.
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void radioZeroLength_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioZeroLength.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection Zero Length");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setStretchy(false);
			connection.setLengthType(drasalix.helix.core.Connection.FIXED_LENGTH);
			// Zero length is a non-stretchy fixed connection of length 0. This is the combination
			// NewCurrent recognises as radioZeroLength.
			connection.setLength(0);
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void radioPreferredLength_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioPreferredLength.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection Preferred Length");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setStretchy(false);
			connection.setLengthType(drasalix.helix.core.Connection.PREFERRED_LENGTH);
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void radioSpring_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioSpring.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection To Spring");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			// Spring is stored as a stretchy fixed-length connection of length 0, which is how
			// NewCurrent tells it apart from Spring + Fixed.
			connection.setStretchy(true);
			connection.setLengthType(drasalix.helix.core.Connection.FIXED_LENGTH);
			connection.setLength(0);
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void radioSpringAndFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioSpringAndFixed.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection To Spring And Fixed");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setStretchy(true);
			connection.setLengthType(drasalix.helix.core.Connection.FIXED_LENGTH);
			// A length of 0 would make NewCurrent show plain Spring. The code tries
			// PreferredLength first and falls back to 1, so a length of 0 with a PreferredLength
			// of 0 becomes 1.
			if(connection.getLength()==0)
				connection.setLength(PreferredLength);
			if(connection.getLength()==0)
				connection.setLength(1);
			Editor.FixLocation(ConnectedObject);
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void radioSpringAndPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioSpringAndPreferred.Checked)
				return;
			if (switchingConnection)
				return;
			PropertyUpdater.StartTransaction("Connection To Spring and Preferred");
			PropertyUpdater.ControlSizeSet(ConnectedObject);
			connection.setStretchy(true);
			// NewCurrent then replaces the length with PreferredLength and makes the box
			// read-only.
			connection.setLengthType(drasalix.helix.core.Connection.PREFERRED_LENGTH);
			NewCurrent(connection);
			this.UpdateHelix();
			PropertyUpdater.Changed(ConnectedObject);
			PropertyUpdater.EndTransaction();
		}

		private void lengthTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only the Return key commits a typed length; other keys just edit the box.
			if(e.KeyCode.Equals(Keys.Return)) {
				if (switchingConnection)
					return;
				PropertyUpdater.StartTransaction("Connection Length");
				PropertyUpdater.ControlSizeSet(ConnectedObject);
				try {
					// Text such as "12a" or "" makes int.Parse throw. The catch leaves the
					// connection and controls unchanged, but the transaction is still reported as
					// changed and closed.
					int length = int.Parse(lengthTextBox.Text);
					connection.setLength(length);
					NewCurrent(connection);
					this.UpdateHelix();
				} catch (Exception) {}	// don't care about bad length typed
				PropertyUpdater.Changed(ConnectedObject);
				PropertyUpdater.EndTransaction();
			}
		}

		private void flexibilityTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Commits a typed flexibility on Return, with the same parse and catch handling as the
			// length box.
			if(e.KeyCode.Equals(Keys.Return)) {
				PropertyUpdater.StartTransaction("Connection Flexibility");
				PropertyUpdater.ControlSizeSet(ConnectedObject);
				if (switchingConnection)
					return;
				try {
					int flexibility = int.Parse(flexibilityTextBox.Text);
					connection.setFlexibility(flexibility);
					NewCurrent(connection);
					this.UpdateHelix();
				} catch (Exception) {}	// don't care about bad flexibility typed
				PropertyUpdater.Changed(ConnectedObject);
				PropertyUpdater.EndTransaction();
			}
		}

	}
}
