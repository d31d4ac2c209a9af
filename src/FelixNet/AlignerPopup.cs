/*
 * Shows a popup with four radio buttons that reads a JustifyGroup's direction and alignment type
 * and writes a new choice back to it. NewCurrent loads a group into the buttons with
 * switchingConnection raised, so the CheckedChanged handlers ignore the changes it makes itself.
 * Each handler acts only on a user click. It opens a transaction, sets the group's type, reloads
 * the buttons through NewCurrent and calls UpdateHelix before closing the transaction. Any
 * exception cancels the transaction with the exception's message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Drasalix.FelixNet;
using drasalix.helix.core;
using drasalix.helix;

namespace Drasalix.FelixNet
{
	/// <summary>
	/// Summary description for AlignerPopup.
	/// </summary>
	[DesignerCategory("designer")]
	internal class AlignerPopup : ConnectionPopup
	{
		/// <summary>
		/// Direction and type codes compared against JustifyGroup.getDirection and getType; a type
		/// other than 20 to 25 makes NewCurrent throw.
		/// </summary>
		private const int HORIZONTAL=6;
		private const int RIGHT_JUSTIFIED=20;
		private const int LEFT_JUSTIFIED=21;
		private const int WIDEST_RIGHT_JUSTIFIED=22;
		private const int WIDEST_LEFT_JUSTIFIED=23;
		private const int CENTER_JUSTIFIED=24;
		private const int JUSTIFIED=25;

		private JustifyGroup justifyGroup=null;
		
		private System.ComponentModel.IContainer components = null;
		private RadioButton radioRightJustify;
		private RadioButton radioCenterJustify;
		private RadioButton radioLeftJustify;
		private RadioButton radioStretch;

		public AlignerPopup()
		{
			InitializeComponent();
		}
		public void NewCurrent(JustifyGroup justifyGroup) {
			switchingConnection=true;
			this.justifyGroup=justifyGroup;
			int direction=justifyGroup.getDirection();
			// Any direction other than HORIZONTAL is treated as vertical, so the side buttons read
			// Bottom and Top instead of Right and Left.
			if(direction==HORIZONTAL){
				radioRightJustify.Text="Align Right";
				radioLeftJustify.Text="Align Left";
				radioCenterJustify.Text="Center";
				radioStretch.Text="Justify";
			}
			else {
				radioRightJustify.Text="Align Bottom";
				radioLeftJustify.Text="Align Top";
				radioCenterJustify.Text="Center";
				radioStretch.Text="Justify";
			}			
			// The widest and plain variants of a side share one button, so the button alone cannot
			// tell them apart; the handlers recover the variant from isWidth.
			switch(justifyGroup.getType()){
				case WIDEST_RIGHT_JUSTIFIED:
					radioRightJustify.Checked=true;
					break;
				case WIDEST_LEFT_JUSTIFIED:
					radioLeftJustify.Checked=true;
					break;
				case RIGHT_JUSTIFIED:
					radioRightJustify.Checked=true;
					break;
				case LEFT_JUSTIFIED:
					radioLeftJustify.Checked=true;
					break;
				case CENTER_JUSTIFIED:
					radioCenterJustify.Checked=true;
					break;
				case JUSTIFIED:
					radioStretch.Checked=true;
					break;
				default:
					throw new HelixRuntimeException("Error");
			}
			switchingConnection=false;
		}

		private void radioRightJustify_CheckedChanged(object sender, System.EventArgs e) {
			// Checking one radio button unchecks another and fires this event on both, so only the
			// newly checked button goes on.
			if(!radioRightJustify.Checked)return;
			if(switchingConnection)return;
			try {
				Editor.startAlignerTransaction("Right Justify Aligner");
				// isWidth picks the variant: true gives WIDEST_RIGHT_JUSTIFIED (22), false gives
				// RIGHT_JUSTIFIED (20).
				if(justifyGroup.isWidth())
					justifyGroup.setType(WIDEST_RIGHT_JUSTIFIED);
				else justifyGroup.setType(RIGHT_JUSTIFIED);
				NewCurrent(justifyGroup);
				UpdateHelix();
				Editor.endAlignerTransaction();
			} catch(Exception ex){
				Editor.cancelTransaction(ex.Message);
			}
		}

		private void radioCenterJustify_CheckedChanged(object sender, System.EventArgs e) {
			if(!radioCenterJustify.Checked)return;
			if(switchingConnection)return;
			try {
				Editor.startAlignerTransaction("Center Aligner");
				justifyGroup.setType(CENTER_JUSTIFIED);
				NewCurrent(justifyGroup);
				UpdateHelix();
				Editor.endAlignerTransaction();
			} catch(Exception ex){
				Editor.cancelTransaction(ex.Message);
			}
		}

		private void radioLeftJustify_CheckedChanged(object sender, System.EventArgs e) {
			if(!radioLeftJustify.Checked)return;
			if(switchingConnection)return;
			try {
				Editor.startAlignerTransaction("Left Justify Aligner");
				if(justifyGroup.isWidth())
					justifyGroup.setType(WIDEST_LEFT_JUSTIFIED);
				else justifyGroup.setType(LEFT_JUSTIFIED);
				NewCurrent(justifyGroup);
				UpdateHelix();
				Editor.endAlignerTransaction();
			} catch(Exception ex){
				Editor.cancelTransaction(ex.Message);
			}
		}

		private void radioStretch_CheckedChanged(object sender, System.EventArgs e) {
			if(!radioStretch.Checked)return;
			if(switchingConnection)return;
			try {
				Editor.startAlignerTransaction("Justify");
				justifyGroup.setType(JUSTIFIED);
				NewCurrent(justifyGroup);
				// Unlike the other handlers, this one runs the transaction through
				// PropertyUpdater, calling CheckChangingAlignerControls before UpdateHelix and
				// ChangedAligners after it.
				PropertyUpdater.CheckChangingAlignerControls();
				UpdateHelix();
				PropertyUpdater.ChangedAligners();
				PropertyUpdater.EndTransaction();
			} catch(Exception ex){
				PropertyUpdater.CancelTransaction(ex.Message);
			}
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.radioRightJustify = new System.Windows.Forms.RadioButton();
			this.radioCenterJustify = new System.Windows.Forms.RadioButton();
			this.radioLeftJustify = new System.Windows.Forms.RadioButton();
			this.radioStretch = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// radioRightJustify
			// 
			this.radioRightJustify.AutoSize = true;
			this.radioRightJustify.Location = new System.Drawing.Point(13, 13);
			this.radioRightJustify.Name = "radioRightJustify";
			this.radioRightJustify.Size = new System.Drawing.Size(78, 17);
			this.radioRightJustify.TabIndex = 0;
			this.radioRightJustify.Text = "Right Justify";
			this.radioRightJustify.CheckedChanged += new System.EventHandler(this.radioRightJustify_CheckedChanged);
			// 
			// radioCenterJustify
			// 
			this.radioCenterJustify.AutoSize = true;
			this.radioCenterJustify.Location = new System.Drawing.Point(13, 37);
			this.radioCenterJustify.Name = "radioCenterJustify";
			this.radioCenterJustify.Size = new System.Drawing.Size(84, 17);
			this.radioCenterJustify.TabIndex = 1;
			this.radioCenterJustify.Text = "Center Justify";
			this.radioCenterJustify.CheckedChanged += new System.EventHandler(this.radioCenterJustify_CheckedChanged);
			// 
			// radioLeftJustify
			// 
			this.radioLeftJustify.AutoSize = true;
			this.radioLeftJustify.Location = new System.Drawing.Point(13, 61);
			this.radioLeftJustify.Name = "radioLeftJustify";
			this.radioLeftJustify.Size = new System.Drawing.Size(71, 17);
			this.radioLeftJustify.TabIndex = 2;
			this.radioLeftJustify.Text = "Left Justify";
			this.radioLeftJustify.CheckedChanged += new System.EventHandler(this.radioLeftJustify_CheckedChanged);
			// 
			// radioStretch
			// 
			this.radioStretch.AutoSize = true;
			this.radioStretch.Location = new System.Drawing.Point(13, 85);
			this.radioStretch.Name = "radioStretch";
			this.radioStretch.Size = new System.Drawing.Size(105, 17);
			this.radioStretch.TabIndex = 3;
			this.radioStretch.Text = "Stretch to Largest";
			this.radioStretch.CheckedChanged += new System.EventHandler(this.radioStretch_CheckedChanged);
			// 
			// AlignerPopup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(138, 116);
			this.Controls.Add(this.radioStretch);
			this.Controls.Add(this.radioLeftJustify);
			this.Controls.Add(this.radioCenterJustify);
			this.Controls.Add(this.radioRightJustify);
			this.Name = "JustifyPopup";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
