/*
 * A WinForms panel that shows and edits the layout connections of one connected object, either a
 * bar or a component, in a helix layout. setEditor must run first, because it supplies the editor
 * and the layout that setEditingComponent looks objects up in. The setEditing methods fill the
 * side labels and load each connection into the ConnectionDisplay. newCurrent then copies the
 * connection currently picked in that display into the radio buttons, check boxes and text boxes.
 * The change handlers write user edits back to that same connection, refresh the display and call
 * editor.updateHelix, while switchingConnection keeps them quiet during newCurrent's own updates.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using drasalix.chess;
using drasalix.felix;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;
using Drasalix.FelixNet;

namespace Drasalix.FelixNet {

	[ToolboxItem(false)]
	public class ConnectionEditor : System.Windows.Forms.UserControl, drasalix.felix.ConnectionInterface {
		/// <summary>
		/// Drawn inside connectionHolder and given this control when built; it tracks which side or
		/// dimension is being edited.
		/// </summary>
		private drasalix.felix.ConnectionDisplay connectionDisplay;
		/// <summary>
		/// Layout of the editor's panel, assigned in setEditor; setEditingComponent reads it, so it
		/// needs setEditor to have run.
		/// </summary>
		private drasalix.helix.net.HelixNetLayout layout;
		/// <summary>
		/// True only while newCurrent fills the controls; every change handler returns at once
		/// while it is set, so loading values does not write them back.
		/// </summary>
		private bool switchingConnection;
		public DesignEditor editor;
		/// <summary>
		/// Object whose connections are shown; editNone sets it to null.
		/// </summary>
		private drasalix.helix.core.ConnectedObject editingObject;
		/// <summary>
		/// Object whose length and flexibility were last copied into the text boxes;
		/// updateFromTextFields writes only while this still equals editingObject.
		/// </summary>
		private drasalix.helix.core.ConnectedObject textFieldObject;
	private System.Windows.Forms.Panel radioPanel;
	private System.Windows.Forms.RadioButton fixedLength;
	private System.Windows.Forms.RadioButton minimumLength;
	private System.Windows.Forms.RadioButton preferredLength;
	private System.Windows.Forms.TextBox value;
	private System.Windows.Forms.Panel connectionHolder;
	private System.Windows.Forms.Label flexibilityLabel;
	private System.Windows.Forms.Label valueLabel;
	private System.Windows.Forms.CheckBox stretch;
	private System.Windows.Forms.CheckBox dragLock;
	private System.Windows.Forms.TextBox flexibility;
	private System.Windows.Forms.Label bottom;
	private System.Windows.Forms.Label top;
	private System.Windows.Forms.Label right;
	private System.Windows.Forms.Label left;
	private System.Windows.Forms.Label name;
	private System.Windows.Forms.Label bottomLabel;
	private System.Windows.Forms.Label topLabel;
	private System.Windows.Forms.Label rightLabel;
	private System.Windows.Forms.Label leftLabel;
	private System.Windows.Forms.Label nameLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConnectionEditor() {

			//This call is required by the Windows Form Designer.
			InitializeComponent();

			// Created after InitializeComponent because connectionHolder must already exist to
			// host it.
			connectionDisplay = new drasalix.felix.ConnectionDisplay(this);
            connectionHolder.Controls.Add(connectionDisplay);
			connectionDisplay.Dock= DockStyle.Fill;
			connectionDisplay.Name = "connectionDisplay";

			// Start with nothing selected, so every side label reads "None".
			editNone();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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

		private void InitializeComponent() {
			this.radioPanel = new System.Windows.Forms.Panel();
			this.fixedLength = new System.Windows.Forms.RadioButton();
			this.minimumLength = new System.Windows.Forms.RadioButton();
			this.preferredLength = new System.Windows.Forms.RadioButton();
			this.value = new System.Windows.Forms.TextBox();
			this.connectionHolder = new System.Windows.Forms.Panel();
			this.flexibilityLabel = new System.Windows.Forms.Label();
			this.valueLabel = new System.Windows.Forms.Label();
			this.stretch = new System.Windows.Forms.CheckBox();
			this.dragLock = new System.Windows.Forms.CheckBox();
			this.flexibility = new System.Windows.Forms.TextBox();
			this.bottom = new System.Windows.Forms.Label();
			this.top = new System.Windows.Forms.Label();
			this.right = new System.Windows.Forms.Label();
			this.left = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.Label();
			this.bottomLabel = new System.Windows.Forms.Label();
			this.topLabel = new System.Windows.Forms.Label();
			this.rightLabel = new System.Windows.Forms.Label();
			this.leftLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.radioPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioPanel
			// 
			this.radioPanel.Controls.Add(this.fixedLength);
			this.radioPanel.Controls.Add(this.minimumLength);
			this.radioPanel.Controls.Add(this.preferredLength);
			this.radioPanel.Location = new System.Drawing.Point(184, 96);
			this.radioPanel.Name = "radioPanel";
			this.radioPanel.Size = new System.Drawing.Size(112, 80);
			this.radioPanel.TabIndex = 38;
			// 
			// fixedLength
			// 
			this.fixedLength.Location = new System.Drawing.Point(0, 0);
			this.fixedLength.Name = "fixedLength";
			this.fixedLength.TabIndex = 10;
			this.fixedLength.Text = "Fixed length";
			this.fixedLength.CheckedChanged += new System.EventHandler(this.fixedLength_CheckedChanged);
			// 
			// minimumLength
			// 
			this.minimumLength.Location = new System.Drawing.Point(0, 24);
			this.minimumLength.Name = "minimumLength";
			this.minimumLength.Size = new System.Drawing.Size(120, 24);
			this.minimumLength.TabIndex = 11;
			this.minimumLength.Text = "Minimum length";
			this.minimumLength.CheckedChanged += new System.EventHandler(this.minimumLength_CheckedChanged);
			// 
			// preferredLength
			// 
			this.preferredLength.Location = new System.Drawing.Point(0, 48);
			this.preferredLength.Name = "preferredLength";
			this.preferredLength.TabIndex = 12;
			this.preferredLength.Text = "Preferred length";
			this.preferredLength.CheckedChanged += new System.EventHandler(this.preferredLength_CheckedChanged);
			// 
			// value
			// 
			this.value.AcceptsTab = true;
			this.value.Location = new System.Drawing.Point(248, 208);
			this.value.Name = "value";
			this.value.TabIndex = 13;
			this.value.Text = "??";
			this.value.ModifiedChanged += new System.EventHandler(this.value_ModifiedChanged);
			this.value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.value_KeyDown);
			this.value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.value_KeyPress);
			this.value.Validated += new System.EventHandler(this.value_Validated);
			this.value.Leave += new System.EventHandler(this.value_Leave);
			this.value.KeyUp += new System.Windows.Forms.KeyEventHandler(this.value_KeyUp);
			// 
			// connectionHolder
			// 
			this.connectionHolder.Location = new System.Drawing.Point(8, 112);
			this.connectionHolder.Name = "connectionHolder";
			this.connectionHolder.Size = new System.Drawing.Size(118, 118);
			this.connectionHolder.TabIndex = 37;
			// 
			// flexibilityLabel
			// 
			this.flexibilityLabel.Location = new System.Drawing.Point(192, 288);
			this.flexibilityLabel.Name = "flexibilityLabel";
			this.flexibilityLabel.Size = new System.Drawing.Size(56, 16);
			this.flexibilityLabel.TabIndex = 36;
			this.flexibilityLabel.Text = "Flexibility";
			// 
			// valueLabel
			// 
			this.valueLabel.Location = new System.Drawing.Point(184, 208);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.Size = new System.Drawing.Size(56, 16);
			this.valueLabel.TabIndex = 35;
			this.valueLabel.Text = "Value:";
			this.valueLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// stretch
			// 
			this.stretch.Location = new System.Drawing.Point(184, 256);
			this.stretch.Name = "stretch";
			this.stretch.TabIndex = 15;
			this.stretch.Text = "Stretch";
			this.stretch.CheckedChanged += new System.EventHandler(this.stretch_CheckedChanged);
			// 
			// dragLock
			// 
			this.dragLock.Location = new System.Drawing.Point(184, 232);
			this.dragLock.Name = "dragLock";
			this.dragLock.TabIndex = 14;
			this.dragLock.Text = "Drag Lock";
			this.dragLock.CheckedChanged += new System.EventHandler(this.dragLock_CheckedChanged);
			// 
			// flexibility
			// 
			this.flexibility.Location = new System.Drawing.Point(248, 280);
			this.flexibility.Name = "flexibility";
			this.flexibility.TabIndex = 16;
			this.flexibility.Text = "??";
			this.flexibility.Leave += new System.EventHandler(this.flexibility_Leave);
			// 
			// bottom
			// 
			this.bottom.Location = new System.Drawing.Point(120, 72);
			this.bottom.Name = "bottom";
			this.bottom.Size = new System.Drawing.Size(216, 23);
			this.bottom.TabIndex = 30;
			this.bottom.Text = "Bottom unknown";
			// 
			// top
			// 
			this.top.Location = new System.Drawing.Point(120, 56);
			this.top.Name = "top";
			this.top.Size = new System.Drawing.Size(216, 23);
			this.top.TabIndex = 29;
			this.top.Text = "Top unknown";
			// 
			// right
			// 
			this.right.Location = new System.Drawing.Point(120, 40);
			this.right.Name = "right";
			this.right.Size = new System.Drawing.Size(224, 23);
			this.right.TabIndex = 28;
			this.right.Text = "Right unknown";
			// 
			// left
			// 
			this.left.Location = new System.Drawing.Point(120, 24);
			this.left.Name = "left";
			this.left.Size = new System.Drawing.Size(216, 23);
			this.left.TabIndex = 27;
			this.left.Text = "Left unknown";
			// 
			// name
			// 
			this.name.Location = new System.Drawing.Point(120, 8);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(224, 23);
			this.name.TabIndex = 26;
			this.name.Text = "Unknown";
			// 
			// bottomLabel
			// 
			this.bottomLabel.Location = new System.Drawing.Point(16, 72);
			this.bottomLabel.Name = "bottomLabel";
			this.bottomLabel.TabIndex = 25;
			this.bottomLabel.Text = "Bottom Connection";
			this.bottomLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// topLabel
			// 
			this.topLabel.Location = new System.Drawing.Point(16, 56);
			this.topLabel.Name = "topLabel";
			this.topLabel.TabIndex = 24;
			this.topLabel.Text = "Top Connection";
			this.topLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// rightLabel
			// 
			this.rightLabel.Location = new System.Drawing.Point(16, 40);
			this.rightLabel.Name = "rightLabel";
			this.rightLabel.TabIndex = 23;
			this.rightLabel.Text = "Right Connection";
			this.rightLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// leftLabel
			// 
			this.leftLabel.Location = new System.Drawing.Point(16, 24);
			this.leftLabel.Name = "leftLabel";
			this.leftLabel.TabIndex = 22;
			this.leftLabel.Text = "Left Connection";
			this.leftLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(16, 8);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(100, 16);
			this.nameLabel.TabIndex = 21;
			this.nameLabel.Text = "Control";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ConnectionEditor
			// 
			this.Controls.Add(this.radioPanel);
			this.Controls.Add(this.value);
			this.Controls.Add(this.connectionHolder);
			this.Controls.Add(this.flexibilityLabel);
			this.Controls.Add(this.valueLabel);
			this.Controls.Add(this.stretch);
			this.Controls.Add(this.dragLock);
			this.Controls.Add(this.flexibility);
			this.Controls.Add(this.bottom);
			this.Controls.Add(this.top);
			this.Controls.Add(this.right);
			this.Controls.Add(this.left);
			this.Controls.Add(this.name);
			this.Controls.Add(this.bottomLabel);
			this.Controls.Add(this.topLabel);
			this.Controls.Add(this.rightLabel);
			this.Controls.Add(this.leftLabel);
			this.Controls.Add(this.nameLabel);
			this.Name = "ConnectionEditor";
			this.Size = new System.Drawing.Size(360, 312);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConnectionEditor_KeyPress);
			this.Load += new System.EventHandler(this.ConnectionEditor_Load);
			this.radioPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Passes through the side currently chosen in the display.
		/// </summary>
		public int getEditSide() {
			return connectionDisplay.getEditSide();
		}

		/// <summary>
		/// Loads the connection the display is editing into the controls; returns without touching
		/// them when the display is not editing.
		/// </summary>
		public void newCurrent() {
			if(!connectionDisplay.isEditing()) {
				return;
			}
			switchingConnection = true;
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			// The minimum-length choice is shown only for internal connections, which
			// minimumLength_CheckedChanged relies on when it casts.
			if(connection is drasalix.helix.core.InternalConnection) {
				minimumLength.Visible = true;
			} else {
				minimumLength.Visible = false;
			}
			// Each radio button is set only when its test holds; none is cleared here.
			if(connection.isFixedLength()) {
				fixedLength.Checked = true;
			}
			if(connection.isMinimumLength()) {
				minimumLength.Checked = true;
			}
			if(connection.isPreferredLength()) {
				preferredLength.Checked = true;
			}
			// Marks the text boxes as belonging to this object so later edits are accepted.
			textFieldObject = editingObject;
			// Concatenating with an empty string gives the decimal text, e.g. a length of 25
			// becomes "25".
			value.Text = "" + connection.getLength();
			stretch.Checked = connection.isStretchy();
			dragLock.Checked = connection.isLocked();
			flexibility.Text = "" + connection.getFlexibility();
			switchingConnection = false;
		}

		/// <summary>
		/// The object is loaded first so the display holds its connections before the side is
		/// picked.
		/// </summary>
		public void selectSide(ConnectedObject connectedObject, int side) {
			setEditingObject(connectedObject);
			connectionDisplay.selectSide(side);
		}

		private void setDisplay(int connectionType) {
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			connectionDisplay.setConnection(connection, connectionType);
		}

		public void setEditingComponent(Control editingComponent) {
            setEditingObject(layout.getConnectedObject(editingComponent));
        }

		
		/// <summary>
		/// A null object is ignored and leaves the previous object and labels in place.
		/// </summary>
		public void setEditingObject(ConnectedObject connectedObject) {
		
			if(connectedObject == null) {
				return;
			}
			
			editingObject = connectedObject;
			// A bar has only two sides: a horizontal bar loads top and bottom, a vertical bar left
			// and right, and the other pair reads "None".
			if(connectedObject.isBar()) {
				HelixBar hBar = (HelixBar) connectedObject.getObject();
				if(hBar.getOrientation() == HelixBar.HORIZONTAL) {
					connectionDisplay.editHBar();
					name.Text = "Horizontal Bar";
					left.Text = "None";
					right.Text = "None";

					setLabel(top, BoardSide.TOP);
					setLabel(bottom, BoardSide.BOTTOM);
					setDisplay(BoardSide.TOP);
					setDisplay(BoardSide.BOTTOM);
				} else {
					connectionDisplay.editVBar();
					name.Text = "Vertical Bar";
					top.Text = "None";
					bottom.Text = "None";

					setLabel(left, BoardSide.LEFT);
					setLabel(right, BoardSide.RIGHT);
					setDisplay(BoardSide.LEFT);
					setDisplay(BoardSide.RIGHT);
				}
			} else {
				connectionDisplay.editComponent();
				// The object is unwrapped twice to reach the HComponent, whose control name
				// becomes the title.
				HComponent hc = (HComponent) connectedObject.getObject().getObject();
				name.Text = hc.get().Name;
				setLabel(left, BoardSide.LEFT);
				setLabel(right, BoardSide.RIGHT);
				setLabel(top, BoardSide.TOP);
				setLabel(bottom, BoardSide.BOTTOM);
				setDisplay(BoardSide.LEFT);
				setDisplay(BoardSide.RIGHT);
				setDisplay(BoardSide.TOP);
				setDisplay(BoardSide.BOTTOM);
				// Components also load their width and height connections into the display, in
				// addition to the four sides.
				setDisplay(AnchorDirection.HORIZONTAL);
				setDisplay(AnchorDirection.VERTICAL);
			}
			
			// Runs last so the controls match whatever connection the display now edits.
			newCurrent();
		}
		/// <summary>
		/// Clears the display and the object, so later handlers see a display that is not editing.
		/// </summary>
		private void editNone() {
			connectionDisplay.editNone();
			editingObject = null;
			name.Text = "None";
			left.Text = "None";
			right.Text = "None";
			top.Text = "None";
			bottom.Text = "None";
		}

        /// <summary>
        /// An empty list clears the editor; otherwise only the first object is shown, since the
        /// loop breaks after one pass.
        /// </summary>
        public void setEditingObjects(System.Collections.ArrayList connectedObjects) {
			if(connectedObjects.Count == 0) {
				editNone();
				return;
			}
            foreach(ConnectedObject connectedObject in connectedObjects) {
                setEditingObject(connectedObject);
                break;
            }
        }
       

		public void setEditor(DesignEditor editor) {
			this.editor = editor;
			// Fetches the helix layout of the editor's panel, used to map a control to its
			// connected object.
			layout = Drasalix.RapidLayout.DesignHelper.HelixDesignHelper.GetHelixLayout(editor.Panel);
		}
		
		/// <summary>
		/// Names what the given side is tied to: "Bar", the target component's control name, or a
		/// border such as "(left border)".
		/// </summary>
		private void setLabel(Label label, int connectionType) {
			drasalix.helix.core.ExternalConnection connection = editingObject.getExternalConnection(connectionType);
			drasalix.helix.core.ConnectedObject connectObject = connection.getConnectToObject();
			// A connection with no target object is tied to the form border, and its label names
			// the border side. Any other side yields "( border)".
			if(connectObject == null) {
				string text = "(";
				switch(connection.getConnectionSide()) {
				case BoardSide.LEFT:
					text += "left";
					break;
				case BoardSide.RIGHT:
					text += "right";
					break;
				case BoardSide.TOP:
					text += "top";
					break;
				case BoardSide.BOTTOM:
					text += "bottom";
					break;
				}
				text += " border)";
				label.Text = text;
			} else {
				if(connectObject.isBar()) {
					label.Text = "Bar";
				} else {
					label.Text = ((HComponent) connectObject.getObject().getObject()).get().Name;
				}
			}
		}

	    /// <summary>
	    /// Stacks the three radio buttons in one column with a separate local layout; the layout
	    /// field is untouched. Gaps take their preferred size, trailing edges spring, and leading
	    /// edges are fixed at 0.
	    /// </summary>
	    public void setupRadioPanel() {
            drasalix.helix.net.HelixNetLayout layout = new drasalix.helix.net.HelixNetLayout();
            layout.add(minimumLength);
            layout.add(preferredLength);
            layout.add(fixedLength);
            HelixGroup group = new HelixGroup(layout, minimumLength, preferredLength, fixedLength);
            group.setColumns(1);
            group.connect();
			 
            group.preferred(HelixGroup.GAPS);
            group.spring(HelixGroup.TRAILING_EDGES);
            group.fix(HelixGroup.LEADING_EDGES, 0);
        }

        /// <summary>
        /// Reloads the current object so labels and display reflect changed connections; with no
        /// object it does nothing.
        /// </summary>
        public void updateConnectionDisplay() {
            setEditingObject(editingObject);
        }

        /// <summary>
        /// Commits the two text boxes to the connection picked in the display, then updates the
        /// layout.
        /// </summary>
        public void updateFromTextFields() {
        
			// Text typed for another object is dropped rather than applied to the new one.
			if(editingObject != textFieldObject) {
				return;
			}
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			try {
				// Text that does not parse, e.g. "abc", makes int.Parse throw, and the box is
				// reset to the stored length; setLength runs only when the number differs.
				int newLength = int.Parse(value.Text);
				if(newLength != connection.getLength()) {
					connection.setLength(newLength);
				}
			} catch (Exception) {
				value.Text = "" + connection.getLength();
			}
			// Handled apart from the length, so bad flexibility text does not undo a good length.
			try {
				int newFlex = int.Parse(flexibility.Text);
				if(newFlex != connection.getFlexibility()) {
					connection.setFlexibility(newFlex);
				}
			} catch (Exception) {
				flexibility.Text = "" + connection.getFlexibility();
			}
			editor.updateHelix();
		}

		private void rightLabel_Click(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Each commit handler below follows one pattern: fetch the connection, change it in place,
		/// hand it back to the display, make the display catch up, then update the layout.
		/// </summary>
		private void value_Leave(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			updateFromTextFields();
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Makes the current connection fixed length.
		/// </summary>
		private void fixedLength_CheckedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			connection.setLengthType(drasalix.helix.core.Connection.FIXED_LENGTH);
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Makes the current connection minimum length.
		/// </summary>
		private void minimumLength_CheckedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			// The cast throws for a connection that is not internal; newCurrent shows this button
			// only for internal ones.
			drasalix.helix.core.InternalConnection ic = (drasalix.helix.core.InternalConnection) connection;
			connection.setLengthType(drasalix.helix.core.Connection.MINIMUM_LENGTH);
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Makes the current connection preferred length.
		/// </summary>
		private void preferredLength_CheckedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			connection.setLengthType(drasalix.helix.core.Connection.PREFERRED_LENGTH);
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Copies the Drag Lock box into the connection's locked state.
		/// </summary>
		private void dragLock_CheckedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			connection.setLocked(dragLock.Checked);
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Copies the Stretch box into the connection's stretchy state.
		/// </summary>
		private void stretch_CheckedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			connection.setStretchy(stretch.Checked);
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Commits both text boxes when the flexibility box loses focus.
		/// </summary>
		private void flexibility_Leave(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}			
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			updateFromTextFields();
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		/// <summary>
		/// Commits when the value box's Modified flag changes, not on every keystroke.
		/// </summary>
		private void value_ModifiedChanged(object sender, System.EventArgs e) {
		
			if(switchingConnection) {
				return;
			}
			if(!connectionDisplay.isEditing()) {
				return;
			}		
			int connectionType = connectionDisplay.getConnectionType();
			drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
			updateFromTextFields();
			connectionDisplay.setConnection(connection, connectionType);
			connectionDisplay.boardCatchupNow();
			editor.updateHelix();
		}

		private void ConnectionEditor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
		
		}

		/// <summary>
		/// A tab or newline character commits the text boxes at once.
		/// </summary>
		private void value_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
		
			if(e.KeyChar.Equals('\t') || e.KeyChar.Equals('\n')) {
				if(switchingConnection) {
					return;
				}
				if(!connectionDisplay.isEditing()) {
					return;
				}			
				int connectionType = connectionDisplay.getConnectionType();
				drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
				updateFromTextFields();
				connectionDisplay.setConnection(connection, connectionType);
				connectionDisplay.boardCatchupNow();
				editor.updateHelix();
			}
		}

		private void ConnectionEditor_Load(object sender, System.EventArgs e) {
		
		}

		private void value_Validated(object sender, System.EventArgs e) {
		
		}

		/// <summary>
		/// Tab commits and marks the key handled; AcceptsTab lets the box receive Tab at all.
		/// </summary>
		private void value_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		
			if(e.KeyCode.Equals(System.Windows.Forms.Keys.Tab)) {
				if(switchingConnection) {
					return;
				}
				if(!connectionDisplay.isEditing()) {
					return;
				}			
				int connectionType = connectionDisplay.getConnectionType();
				drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
				updateFromTextFields();
				connectionDisplay.setConnection(connection, connectionType);
				connectionDisplay.boardCatchupNow();
				editor.updateHelix();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Return commits on key release and marks the key handled.
		/// </summary>
		private void value_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
		
			if(e.KeyCode.Equals(System.Windows.Forms.Keys.Return)) {
				if(switchingConnection) {
					return;
				}
				if(!connectionDisplay.isEditing()) {
					return;
				}			
				int connectionType = connectionDisplay.getConnectionType();
				drasalix.helix.core.Connection connection = editingObject.getConnection(connectionType);
				updateFromTextFields();
				connectionDisplay.setConnection(connection, connectionType);
				connectionDisplay.boardCatchupNow();
				editor.updateHelix();
				e.Handled = true;
			}
		}
	}
}
