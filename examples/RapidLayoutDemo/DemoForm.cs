/*
 * Builds a window whose one child, a panel docked to fill it, places five controls and a guide
 * from the connections set in InitializeComponent. The constructor then packs the panel, sizes the
 * window and gets the panel's designer from TypeDescriptor. A right-button release on the panel
 * turns that designer's verbs into a shortcut menu, and both buttons close the window.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.RapidLayout;

namespace RapidLayoutDemo
{
	/// <summary>
	/// A form laid out by a RapidLayoutPanel, made with the calls a designer writes: a name on
	/// one line with its label, notes that take the spare room, and OK and Cancel at the bottom
	/// right, as wide as each other, below a guide. A right click on the panel shows its
	/// designer's verbs, as the forms designer does.
	/// </summary>
	public class DemoForm : Form
	{
		RapidLayoutPanel rapidLayoutPanel1;
		Label nameLabel;
		TextBox nameBox;
		TextBox notesBox;
		HorizontalGuide horizontalGuide1;
		Button okButton;
		Button cancelButton;
		ComponentDesigner designer;

		public DemoForm()
		{
			InitializeComponent();
			rapidLayoutPanel1.PackResizable();
			ClientSize = new Size(420, 300);
			// The host's part: it gets the panel's designer, and reads its verbs for a menu. The
			// designer is not initialized, since that needs a design surface.
			designer = (ComponentDesigner) TypeDescriptor.CreateDesigner(rapidLayoutPanel1, typeof(IDesigner));
			rapidLayoutPanel1.MouseUp += new MouseEventHandler(this.rapidLayoutPanel1_MouseUp);
		}

		void rapidLayoutPanel1_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Right) {
				return;
			}
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach(DesignerVerb verb in designer.Verbs) {
				// Each pass copies the verb into its own local, so each menu item's delegate
				// invokes its own verb rather than whichever one a shared loop variable held last.
				DesignerVerb chosen = verb;
				menu.Items.Add(verb.Text, null, delegate { chosen.Invoke(); });
			}
			// The menu opens at the release point, which is in panel coordinates because the event
			// comes from the panel.
			menu.Show(rapidLayoutPanel1, e.Location);
		}

		void InitializeComponent()
		{
			Connections connections1 = new Connections();
			Connections connections2 = new Connections();
			Connections connections3 = new Connections();
			Connections connections4 = new Connections();
			Connections connections5 = new Connections();
			HorizontalAligner horizontalAligner1 = new HorizontalAligner(Drasalix.RapidLayout.HorizontalAlignment.Size);
			AlignerControl alignerControl1 = new AlignerControl();
			AlignerControl alignerControl2 = new AlignerControl();
			this.rapidLayoutPanel1 = new RapidLayoutPanel();
			this.nameLabel = new Label();
			this.nameBox = new TextBox();
			this.notesBox = new TextBox();
			this.horizontalGuide1 = new HorizontalGuide();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.rapidLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			connections1.Bottom = new ExternalConnection(this.nameBox, Constraint.Baseline, Side.Bottom);
			connections1.Height = new InternalConnection(Constraint.Preferred);
			connections1.Left = new ExternalConnection(Constraint.Preferred, Side.Left);
			connections1.Right = new ExternalConnection(this.nameBox, Constraint.Preferred, Side.Left);
			connections1.Top = new ExternalConnection(this.nameBox, Constraint.Baseline, Side.Top);
			connections1.Width = new InternalConnection(Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.nameLabel, connections1);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Text = "Name:";
			// 
			// nameBox
			// 
			connections2.Bottom = new ExternalConnection(this.notesBox, Constraint.Preferred, Side.Top);
			connections2.Height = new InternalConnection(Constraint.Preferred);
			connections2.Left = new ExternalConnection(this.nameLabel, Constraint.Preferred, Side.Right);
			connections2.Right = new ExternalConnection(Constraint.Preferred, Side.Right);
			connections2.Top = new ExternalConnection(Constraint.Preferred, Side.Top);
			connections2.Width = new InternalConnection(Constraint.Stretch);
			this.rapidLayoutPanel1.SetConnections(this.nameBox, connections2);
			this.nameBox.Name = "nameBox";
			// 
			// notesBox
			// 
			connections3.Bottom = new ExternalConnection(this.horizontalGuide1, Constraint.Preferred, Side.Top);
			connections3.Height = new InternalConnection(Constraint.Stretch);
			connections3.Left = new ExternalConnection(Constraint.Preferred, Side.Left);
			connections3.Right = new ExternalConnection(Constraint.Preferred, Side.Right);
			connections3.Top = new ExternalConnection(this.nameBox, Constraint.Preferred, Side.Bottom);
			connections3.Width = new InternalConnection(Constraint.Stretch);
			this.rapidLayoutPanel1.SetConnections(this.notesBox, connections3);
			this.notesBox.Multiline = true;
			this.notesBox.Name = "notesBox";
			this.notesBox.Size = new Size(200, 80);
			this.notesBox.Text = "Resize the window: the notes take the spare room.";
			// 
			// horizontalGuide1
			// 
			this.horizontalGuide1.Bottom = new ExternalConnection(Constraint.Preferred, Side.Bottom);
			this.horizontalGuide1.Top = new ExternalConnection(Constraint.Spring, Side.Top);
			// 
			// okButton
			// 
			connections4.Bottom = new ExternalConnection(Constraint.Preferred, Side.Bottom);
			connections4.Height = new InternalConnection(Constraint.Preferred);
			connections4.Left = new ExternalConnection(this.cancelButton, Constraint.Preferred, Side.Right);
			connections4.Right = new ExternalConnection(Constraint.Preferred, Side.Right);
			connections4.Top = new ExternalConnection(this.horizontalGuide1, Constraint.Preferred, Side.Bottom);
			connections4.Width = new InternalConnection(Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.okButton, connections4);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.closeButton_Click);
			// 
			// cancelButton
			// 
			connections5.Bottom = new ExternalConnection(Constraint.Preferred, Side.Bottom);
			connections5.Height = new InternalConnection(Constraint.Preferred);
			connections5.Left = new ExternalConnection(Constraint.Spring, Side.Left);
			connections5.Right = new ExternalConnection(this.okButton, Constraint.Preferred, Side.Left);
			connections5.Top = new ExternalConnection(this.horizontalGuide1, Constraint.Preferred, Side.Bottom);
			connections5.Width = new InternalConnection(Constraint.Preferred);
			this.rapidLayoutPanel1.SetConnections(this.cancelButton, connections5);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new EventHandler(this.closeButton_Click);
			// 
			// rapidLayoutPanel1
			// 
			this.rapidLayoutPanel1.Controls.Add(this.nameLabel);
			this.rapidLayoutPanel1.Controls.Add(this.nameBox);
			this.rapidLayoutPanel1.Controls.Add(this.notesBox);
			this.rapidLayoutPanel1.Controls.Add(this.okButton);
			this.rapidLayoutPanel1.Controls.Add(this.cancelButton);
			this.rapidLayoutPanel1.Dock = DockStyle.Fill;
			alignerControl1.Control = this.okButton;
			alignerControl2.Control = this.cancelButton;
			horizontalAligner1.Controls.Add(alignerControl1);
			horizontalAligner1.Controls.Add(alignerControl2);
			this.rapidLayoutPanel1.HorizontalAligners.Add(horizontalAligner1);
			this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
			this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
			// 
			// DemoForm
			// 
			this.Controls.Add(this.rapidLayoutPanel1);
			this.Name = "DemoForm";
			this.Text = "Rapid Layout .NET";
			this.rapidLayoutPanel1.ResumeLayout(false);
			this.rapidLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Windows Forms needs its UI thread in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new DemoForm());
		}
	}
}
