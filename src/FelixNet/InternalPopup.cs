/*
 * Shows a popup for editing one internal layout connection: whether it stretches, how its length
 * is chosen (fixed, preferred or minimum), and its length and flexibility values. NewCurrent loads
 * a connection, and PopulateConnection maps its state onto seven radio buttons, two text boxes and
 * which panel controls are collapsed. Each radio handler, and each Enter press in a text box,
 * changes the connection inside a PropertyUpdater transaction. It then calls NewCurrent to redraw
 * the popup from the changed connection and UpdateHelix to sync the edited component's AutoSize.
 * The switchingConnection flag is raised while the popup fills itself, so the CheckedChanged
 * events caused by that filling are ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using drasalix.helix.core;

namespace Drasalix.FelixNet
{
	[DesignerCategory("designer")]
	public class InternalPopup : ConnectionPopup
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Positions every control through the per-control connections set in InitializeComponent,
		/// and hides controls through SetCollapsed.
		/// </summary>
		private Drasalix.RapidLayout.RapidLayoutPanel rapidLayoutPanel1;
		private System.Windows.Forms.RadioButton radioMinimumLength;
		private System.Windows.Forms.Label TextLabel;
		private System.Windows.Forms.RadioButton radioFixedLength;
		private System.Windows.Forms.TextBox textBox;
		private Drasalix.RapidLayout.VerticalGuide verticalGuide1;
		private System.Windows.Forms.RadioButton radioSpringAndMinimumLength;
		private System.Windows.Forms.RadioButton radioPreferredLength;
		private System.Windows.Forms.Label flexibilityLabel;
		private System.Windows.Forms.Label name;
		private System.Windows.Forms.TextBox flexibilityTextBox;
		private System.Windows.Forms.RadioButton radioSpringAndFixedLength;
		private System.Windows.Forms.RadioButton radioSpringLength;
		private System.Windows.Forms.Label preferredLengthLabel;
		private System.Windows.Forms.TextBox lengthTextBox;
		private Drasalix.RapidLayout.HorizontalGuide horizontalGuide1;
		private Drasalix.RapidLayout.HorizontalGuide horizontalGuide2;
		private Drasalix.RapidLayout.VerticalGuide verticalGuide2;
		private System.Windows.Forms.RadioButton radioSpringAndPreferredLength;
		/// <summary>
		/// The connection being edited, stored by NewCurrent and changed by every handler below, so
		/// NewCurrent has to run before the user can click a radio or press Enter.
		/// </summary>
		drasalix.helix.core.Connection connection;


		/// <summary>
		/// Disposes the designer container only when disposing is true, and always passes the call
		/// on to the base class afterwards.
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


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Drasalix.RapidLayout.Connections connections2 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections4 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections9 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections11 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections1 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections3 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections5 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections6 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections7 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections8 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections10 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections12 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections13 = new Drasalix.RapidLayout.Connections();
			Drasalix.RapidLayout.Connections connections14 = new Drasalix.RapidLayout.Connections();
			this.horizontalGuide1 = new Drasalix.RapidLayout.HorizontalGuide();
			this.horizontalGuide2 = new Drasalix.RapidLayout.HorizontalGuide();
			this.flexibilityTextBox = new System.Windows.Forms.TextBox();
			this.verticalGuide1 = new Drasalix.RapidLayout.VerticalGuide();
			this.textBox = new System.Windows.Forms.TextBox();
			this.lengthTextBox = new System.Windows.Forms.TextBox();
			this.radioSpringAndMinimumLength = new System.Windows.Forms.RadioButton();
			this.verticalGuide2 = new Drasalix.RapidLayout.VerticalGuide();
			this.radioSpringAndFixedLength = new System.Windows.Forms.RadioButton();
			this.radioSpringAndPreferredLength = new System.Windows.Forms.RadioButton();
			this.radioSpringLength = new System.Windows.Forms.RadioButton();
			this.radioPreferredLength = new System.Windows.Forms.RadioButton();
			this.radioMinimumLength = new System.Windows.Forms.RadioButton();
			this.radioFixedLength = new System.Windows.Forms.RadioButton();
			this.name = new System.Windows.Forms.Label();
			this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
			this.TextLabel = new System.Windows.Forms.Label();
			this.flexibilityLabel = new System.Windows.Forms.Label();
			this.preferredLengthLabel = new System.Windows.Forms.Label();
			this.rapidLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// horizontalGuide1
			// 
			this.horizontalGuide1.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide2, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Top);
			this.horizontalGuide1.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			// 
			// horizontalGuide2
			// 
			this.horizontalGuide2.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			this.horizontalGuide2.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Bottom);
			// 
			// flexibilityTextBox
			// 
			connections2.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.textBox, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections2.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 20);
			connections2.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections2.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections2.Top = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections2.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 51);
			this.rapidLayoutPanel1.SetConnections(this.flexibilityTextBox, connections2);
			this.flexibilityTextBox.Location = new System.Drawing.Point(59, 222);
			this.flexibilityTextBox.Name = "flexibilityTextBox";
			this.flexibilityTextBox.Size = new System.Drawing.Size(51, 20);
			this.flexibilityTextBox.TabIndex = 21;
			this.flexibilityTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.flexibilityTextBox_KeyUp);
			// 
			// verticalGuide1
			// 
			this.verticalGuide1.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			this.verticalGuide1.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Right);
			// 
			// textBox
			// 
			connections4.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections4.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 20);
			connections4.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections4.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections4.Top = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections4.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 118);
			this.rapidLayoutPanel1.SetConnections(this.textBox, connections4);
			this.textBox.Location = new System.Drawing.Point(59, 248);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(118, 20);
			this.textBox.TabIndex = 40;
			// 
			// lengthTextBox
			// 
			connections9.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections9.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 20);
			connections9.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Neighbour, Drasalix.RapidLayout.Side.Left, 3);
			connections9.Right = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Neighbour, Drasalix.RapidLayout.Side.Right, 0, Drasalix.RapidLayout.DragLock.ConnectionKeepsFixedSideOnDrag);
			connections9.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections9.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Groupsize);
			this.rapidLayoutPanel1.SetConnections(this.lengthTextBox, connections9);
			this.lengthTextBox.Location = new System.Drawing.Point(59, 196);
			this.lengthTextBox.Name = "lengthTextBox";
			this.lengthTextBox.Size = new System.Drawing.Size(51, 20);
			this.lengthTextBox.TabIndex = 18;
			this.lengthTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lengthTextBox_KeyUp);
			// 
			// radioSpringAndMinimumLength
			// 
			this.radioSpringAndMinimumLength.AutoSize = true;
			connections11.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide2, Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Top);
			connections11.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections11.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections11.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections11.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndPreferredLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections11.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringAndMinimumLength, connections11);
			this.radioSpringAndMinimumLength.Location = new System.Drawing.Point(13, 162);
			this.radioSpringAndMinimumLength.Name = "radioSpringAndMinimumLength";
			this.radioSpringAndMinimumLength.Size = new System.Drawing.Size(144, 17);
			this.radioSpringAndMinimumLength.TabIndex = 17;
			this.radioSpringAndMinimumLength.Text = "Spring + Minimum Length";
			this.radioSpringAndMinimumLength.CheckedChanged += new System.EventHandler(this.radioSpringAndMinimumLength_CheckedChanged);
			// 
			// verticalGuide2
			// 
			this.verticalGuide2.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Neighbour, Drasalix.RapidLayout.Side.Left, 10);
			this.verticalGuide2.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Right);
			// 
			// radioSpringAndFixedLength
			// 
			this.radioSpringAndFixedLength.AutoSize = true;
			connections1.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndPreferredLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections1.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections1.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections1.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections1.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections1.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringAndFixedLength, connections1);
			this.radioSpringAndFixedLength.Location = new System.Drawing.Point(13, 116);
			this.radioSpringAndFixedLength.Name = "radioSpringAndFixedLength";
			this.radioSpringAndFixedLength.Size = new System.Drawing.Size(128, 17);
			this.radioSpringAndFixedLength.TabIndex = 16;
			this.radioSpringAndFixedLength.Text = "Spring + Fixed Length";
			this.radioSpringAndFixedLength.CheckedChanged += new System.EventHandler(this.radioSpringAndFixedLength_CheckedChanged);
			// 
			// radioSpringAndPreferredLength
			// 
			this.radioSpringAndPreferredLength.AutoSize = true;
			connections3.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndMinimumLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections3.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections3.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections3.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections3.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndFixedLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections3.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringAndPreferredLength, connections3);
			this.radioSpringAndPreferredLength.Location = new System.Drawing.Point(13, 139);
			this.radioSpringAndPreferredLength.Name = "radioSpringAndPreferredLength";
			this.radioSpringAndPreferredLength.Size = new System.Drawing.Size(146, 17);
			this.radioSpringAndPreferredLength.TabIndex = 42;
			this.radioSpringAndPreferredLength.Text = "Spring + Preferred Length";
			this.radioSpringAndPreferredLength.CheckedChanged += new System.EventHandler(this.radioSpringAndPreferredLength_CheckedChanged);
			// 
			// radioSpringLength
			// 
			this.radioSpringLength.AutoSize = true;
			connections5.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringAndFixedLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections5.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections5.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections5.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections5.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioMinimumLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections5.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioSpringLength, connections5);
			this.radioSpringLength.Location = new System.Drawing.Point(13, 93);
			this.radioSpringLength.Name = "radioSpringLength";
			this.radioSpringLength.Size = new System.Drawing.Size(55, 17);
			this.radioSpringLength.TabIndex = 15;
			this.radioSpringLength.Text = "Spring";
			this.radioSpringLength.CheckedChanged += new System.EventHandler(this.radioSpringLength_CheckedChanged);
			// 
			// radioPreferredLength
			// 
			this.radioPreferredLength.AutoSize = true;
			connections6.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioMinimumLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections6.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections6.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections6.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections6.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioFixedLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections6.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioPreferredLength, connections6);
			this.radioPreferredLength.Location = new System.Drawing.Point(13, 47);
			this.radioPreferredLength.Name = "radioPreferredLength";
			this.radioPreferredLength.Size = new System.Drawing.Size(104, 17);
			this.radioPreferredLength.TabIndex = 14;
			this.radioPreferredLength.Text = "Preferred Length";
			this.radioPreferredLength.CheckedChanged += new System.EventHandler(this.radioPreferredLength_CheckedChanged);
			// 
			// radioMinimumLength
			// 
			this.radioMinimumLength.AutoSize = true;
			connections7.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioSpringLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections7.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections7.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Right);
			connections7.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections7.Top = new Drasalix.RapidLayout.ExternalConnection(this.radioPreferredLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Bottom);
			connections7.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioMinimumLength, connections7);
			this.radioMinimumLength.Location = new System.Drawing.Point(13, 70);
			this.radioMinimumLength.Name = "radioMinimumLength";
			this.radioMinimumLength.Size = new System.Drawing.Size(102, 17);
			this.radioMinimumLength.TabIndex = 34;
			this.radioMinimumLength.Text = "Minimum Length";
			this.radioMinimumLength.CheckedChanged += new System.EventHandler(this.radioMinimumLength_CheckedChanged);
			// 
			// radioFixedLength
			// 
			this.radioFixedLength.AutoSize = true;
			connections8.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.radioPreferredLength, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections8.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			connections8.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide2, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			connections8.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections8.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections8.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Siblingsize);
			this.rapidLayoutPanel1.SetConnections(this.radioFixedLength, connections8);
			this.radioFixedLength.Location = new System.Drawing.Point(13, 24);
			this.radioFixedLength.Name = "radioFixedLength";
			this.radioFixedLength.Size = new System.Drawing.Size(86, 17);
			this.radioFixedLength.TabIndex = 13;
			this.radioFixedLength.Text = "Fixed Length";
			this.radioFixedLength.CheckedChanged += new System.EventHandler(this.radioFixedLength_CheckedChanged);
			// 
			// name
			// 
			this.name.AutoSize = true;
			connections10.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections10.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 13);
			connections10.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			connections10.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Out, Drasalix.RapidLayout.Side.Right);
			connections10.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Top);
			connections10.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 56);
			this.rapidLayoutPanel1.SetConnections(this.name, connections10);
			this.name.Location = new System.Drawing.Point(5, 5);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(56, 13);
			this.name.TabIndex = 23;
			this.name.Text = "Item Label";
			// 
			// rapidLayoutPanel1
			// 
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringAndPreferredLength);
			this.rapidLayoutPanel1.Controls.Add(this.radioMinimumLength);
			this.rapidLayoutPanel1.Controls.Add(this.TextLabel);
			this.rapidLayoutPanel1.Controls.Add(this.radioFixedLength);
			this.rapidLayoutPanel1.Controls.Add(this.textBox);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringAndMinimumLength);
			this.rapidLayoutPanel1.Controls.Add(this.radioPreferredLength);
			this.rapidLayoutPanel1.Controls.Add(this.flexibilityLabel);
			this.rapidLayoutPanel1.Controls.Add(this.name);
			this.rapidLayoutPanel1.Controls.Add(this.flexibilityTextBox);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringAndFixedLength);
			this.rapidLayoutPanel1.Controls.Add(this.radioSpringLength);
			this.rapidLayoutPanel1.Controls.Add(this.preferredLengthLabel);
			this.rapidLayoutPanel1.Controls.Add(this.lengthTextBox);
			this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
			this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide2);
			this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
			this.rapidLayoutPanel1.SerialNumber = "SERIAL-NUMBER-PLACEHOLDER";
			this.rapidLayoutPanel1.Size = new System.Drawing.Size(219, 273);
			this.rapidLayoutPanel1.TabIndex = 42;
			this.rapidLayoutPanel1.VerticalGuides.Add(this.verticalGuide1);
			this.rapidLayoutPanel1.VerticalGuides.Add(this.verticalGuide2);
			this.rapidLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.rapidLayoutPanel1_Paint);
			// 
			// TextLabel
			// 
			this.TextLabel.AutoSize = true;
			connections12.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.textBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Bottom);
			connections12.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 13);
			connections12.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Left);
			connections12.Right = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			connections12.Top = new Drasalix.RapidLayout.ExternalConnection(this.textBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Top);
			connections12.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 28);
			this.rapidLayoutPanel1.SetConnections(this.TextLabel, connections12);
			this.TextLabel.Location = new System.Drawing.Point(25, 252);
			this.TextLabel.Name = "TextLabel";
			this.TextLabel.Size = new System.Drawing.Size(28, 13);
			this.TextLabel.TabIndex = 41;
			this.TextLabel.Text = "Text";
			// 
			// flexibilityLabel
			// 
			this.flexibilityLabel.AutoSize = true;
			connections13.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Bottom);
			connections13.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 13);
			connections13.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Left);
			connections13.Right = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			connections13.Top = new Drasalix.RapidLayout.ExternalConnection(this.flexibilityTextBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Top);
			connections13.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 48);
			this.rapidLayoutPanel1.SetConnections(this.flexibilityLabel, connections13);
			this.flexibilityLabel.Location = new System.Drawing.Point(5, 226);
			this.flexibilityLabel.Name = "flexibilityLabel";
			this.flexibilityLabel.Size = new System.Drawing.Size(48, 13);
			this.flexibilityLabel.TabIndex = 22;
			this.flexibilityLabel.Text = "Flexibility";
			// 
			// preferredLengthLabel
			// 
			this.preferredLengthLabel.AutoSize = true;
			connections14.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Bottom);
			connections14.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 13);
			connections14.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Left);
			connections14.Right = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.Side, Drasalix.RapidLayout.Side.Left);
			connections14.Top = new Drasalix.RapidLayout.ExternalConnection(this.lengthTextBox, Drasalix.RapidLayout.Constraint.Bottom, Drasalix.RapidLayout.Side.Top);
			connections14.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Size, 40);
			this.rapidLayoutPanel1.SetConnections(this.preferredLengthLabel, connections14);
			this.preferredLengthLabel.Location = new System.Drawing.Point(13, 200);
			this.preferredLengthLabel.Name = "preferredLengthLabel";
			this.preferredLengthLabel.Size = new System.Drawing.Size(40, 13);
			this.preferredLengthLabel.TabIndex = 19;
			this.preferredLengthLabel.Text = "Length";
			// 
			// InternalPopup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(219, 273);
			this.Controls.Add(this.rapidLayoutPanel1);
			this.Name = "InternalPopup";
			this.rapidLayoutPanel1.ResumeLayout(false);
			this.rapidLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


		public InternalPopup()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// The text box and its label are collapsed from the start, so the panel lays itself
			// out without them.
			rapidLayoutPanel1.SetCollapsed (textBox, true);
			rapidLayoutPanel1.SetCollapsed (TextLabel, true);
		}


		/// <summary>
		/// The flag is raised before PopulateConnection sets any radio's Checked property and
		/// lowered only afterwards. The CheckedChanged handlers return early while it is set, so
		/// they do not re-enter this method.
		/// </summary>
		public void NewCurrent (drasalix.helix.core.Connection connection)
		{
			switchingConnection = true;
			name.Text = EditingComponent.getName();
			this.connection = connection;
			PopulateConnection (connection);
			switchingConnection = false;
		}


		public void PopulateConnection (drasalix.helix.core.Connection connection)
		{
			// Both minimum-length choices are hidden when the edited component's minimum height is
			// 0. Only Height is tested, so a minimum width alone does not show them.
			rapidLayoutPanel1.SetCollapsed (radioMinimumLength, EditingComponent.get().MinimumSize.Height == 0);
			rapidLayoutPanel1.SetCollapsed (radioSpringAndMinimumLength, EditingComponent.get().MinimumSize.Height == 0);

			// Stretchy connections map to the four Spring radios and show the flexibility box. The
			// others map to the three plain radios and hide it.
			if (connection.isStretchy())
			{
				if (connection.isMinimumLength()) 
				{
					radioSpringAndMinimumLength.Checked = true;
					lengthTextBox.ReadOnly = true;
					// For the minimum and preferred types, the length is taken from
					// PreferredLength, the edited size's own, and the box is read-only. Only fixed
					// lengths are typed by the user.
					connection.setLength (PreferredLength);
				}
				else if (connection.isPreferredLength())
				{
					radioSpringAndPreferredLength.Checked = true;
					lengthTextBox.ReadOnly = true;
					connection.setLength (PreferredLength);
				}
				else if (connection.getLength() == 0)
				{
					// A stretchy connection with the fixed type and length 0 is shown as plain
					// Spring. The same type with length 5 falls through to Spring + Fixed Length.
					radioSpringLength.Checked = true;
					lengthTextBox.ReadOnly = false;
				}
				else 
				{
					radioSpringAndFixedLength.Checked = true;
					lengthTextBox.ReadOnly = false;
				}
				  
				rapidLayoutPanel1.SetCollapsed (flexibilityTextBox, false);
				rapidLayoutPanel1.SetCollapsed (flexibilityLabel, false);
			}
			else 
			{
				if (connection.isPreferredLength())
				{
					radioPreferredLength.Checked = true;
					lengthTextBox.ReadOnly = true;
					connection.setLength (PreferredLength);
				}
				else if (connection.isMinimumLength())
				{
					radioMinimumLength.Checked = true;
					lengthTextBox.ReadOnly = true;
					connection.setLength (PreferredLength);
				}
				else 
				{
					radioFixedLength.Checked = true;
					lengthTextBox.ReadOnly = false;
				}
				
				rapidLayoutPanel1.SetCollapsed (flexibilityTextBox, true);
				rapidLayoutPanel1.SetCollapsed (flexibilityLabel, true);
			}

			// The boxes are filled after the branches above, so they show any length just copied
			// from PreferredLength.
			lengthTextBox.Text = "" + connection.getLength();
			flexibilityTextBox.Text = "" + connection.getFlexibility();

			// Runs last, after every collapse change above, so the panel is packed with the final
			// set of visible controls.
			rapidLayoutPanel1.PackResizable();
		}


		public override void UpdateHelix()
		{
			// AutoSize is only toggled for component types that expose an AutoSizeMode property.
			// Any other component is left as it is, and only the base update runs.
			System.Reflection.PropertyInfo pi = EditingComponent.get().GetType().GetProperty("AutoSizeMode");
			if (pi != null)
			{
				if (hasFixedLengthInternal())
				{
					if (EditingComponent.get().AutoSize)
					{
						EditingComponent.get().AutoSize = false;
					}
				}
				else 
				{
					// GrowAndShrink is set only when AutoSize is switched on here. A component
					// whose AutoSize was already true keeps whatever mode it had.
					if (!EditingComponent.get().AutoSize)
					{
						EditingComponent.get().AutoSize = true;
						pi.SetValue (EditingComponent.get(), AutoSizeMode.GrowAndShrink, null);
					}
				}
			}
			base.UpdateHelix();
		}

		
		/// <summary>
		/// Every radio handler follows the same order: ignore programmatic changes and the
		/// unchecking radio, open a transaction and record the control's size, change the
		/// connection, redraw with NewCurrent, sync with UpdateHelix, then report the change and
		/// close the transaction.
		/// </summary>
		private void radioFixedLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;
      
			if (! radioFixedLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Fixed Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			// The current length is kept. For example, leaving Preferred Length after 80 was
			// copied from PreferredLength makes 80 the fixed length, now editable in the box.
			connection.setStretchy (false);
			// The fixed length type is also used for plain Spring and Spring + Fixed.
			connection.setLengthType (Connection.FIXED_LENGTH);

			// Only the two fixed-length handlers call FixSize.
			Editor.FixSize (ConnectedObject);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}


		private void radioPreferredLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;
      
			if (! radioPreferredLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Preferred Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (false);
			connection.setLengthType (Connection.PREFERRED_LENGTH);

			// For this type, the length change itself happens inside NewCurrent, where
			// PopulateConnection copies PreferredLength into the connection before UpdateHelix
			// runs.
			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}

		
		private void radioMinimumLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;
      
			if (! radioMinimumLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Minimum Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (false);
			connection.setLengthType (Connection.MINIMUM_LENGTH);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}

		
		private void radioSpringLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;
      
			if (! radioSpringLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Spring");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (true);
			connection.setLengthType (Connection.FIXED_LENGTH);
			// Length 0 is the only thing that separates plain Spring from Spring + Fixed Length
			// when PopulateConnection reads the connection back.
			connection.setLength (0);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}
		

		private void radioSpringAndPreferredLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;

			if (! radioSpringAndPreferredLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Spring and Preferred Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (true);
			connection.setLengthType (Connection.PREFERRED_LENGTH);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}


		private void radioSpringAndFixedLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;

			if (! radioSpringAndFixedLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Spring and Fixed Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (true);
			connection.setLengthType (Connection.FIXED_LENGTH);
			// A zero length here would be read back as plain Spring. Fall back to the preferred
			// size, then to 1 if that is also 0. For example, length 0 with PreferredLength 0 ends
			// up as 1.
			if (connection.getLength() == 0)
			  connection.setLength (PreferredLength);
			if (connection.getLength() == 0)
			  connection.setLength (1);

			Editor.FixSize (ConnectedObject);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}

		
		private void radioSpringAndMinimumLength_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignore this event if this program is temporarily busy
			if (switchingConnection)
				return;
      
			if (! radioSpringAndMinimumLength.Checked)
				return;

			this.PropertyUpdater.StartTransaction ("Internal Spring and Minimum Length");
			this.PropertyUpdater.ControlSizeSet (ConnectedObject);

			connection.setStretchy (true);
			connection.setLengthType (Connection.MINIMUM_LENGTH);

			NewCurrent (connection);
			UpdateHelix();

			this.PropertyUpdater.Changed (ConnectedObject);
			this.PropertyUpdater.EndTransaction();
		}

		
		private void lengthTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyUp fires for every key, but the typed value is applied only on Enter.
			if (e.KeyCode.Equals (Keys.Enter))
			{
				// Ignore this event if this program is temporarily busy
				if (switchingConnection)
					return;

				this.PropertyUpdater.StartTransaction ("Change Text");
				this.PropertyUpdater.ControlSizeSet (ConnectedObject);

				try
				{
					// int.Parse throws on text such as "abc" or on values beyond the int range.
					// The catch then leaves the connection unchanged and skips NewCurrent, so the
					// box keeps the typed text, but the transaction is still reported and closed.
					int newSize = int.Parse (lengthTextBox.Text);
					connection.setLength (newSize);

					NewCurrent (connection);
					UpdateHelix();
				}
				catch (Exception)
				{
				}

				this.PropertyUpdater.Changed (ConnectedObject);
				this.PropertyUpdater.EndTransaction();
			}
		}


        /// <summary>
        /// The flexibility box is visible only for stretchy connections, because PopulateConnection
        /// collapses it otherwise. Bad input takes the same path as in the length box: the value is
        /// ignored and the transaction is still closed.
        /// </summary>
        private void flexibilityTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode.Equals (Keys.Enter))
			{
				// Ignore this event if this program is temporarily busy
				if (switchingConnection)
					return;

				this.PropertyUpdater.StartTransaction ("Internal Flexibility");
				this.PropertyUpdater.ControlSizeSet (ConnectedObject);

				try
				{
					int newFlexibility = int.Parse (flexibilityTextBox.Text);
					connection.setFlexibility (newFlexibility);

					NewCurrent (connection);
					UpdateHelix();
				}
				catch (Exception)
				{
				}

				this.PropertyUpdater.Changed (ConnectedObject);
				this.PropertyUpdater.EndTransaction();
			}
		}
		
		private void rapidLayoutPanel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}
	}
}
