using System.Windows.Forms;

namespace Drasalix.RapidLayout.Behavior
{
	/// <summary>
	/// How a control dropped on a panel is connected at first, by its type: a label, button,
	/// check box or radio button takes its preferred size; a single-line text box or combo box
	/// stretches in width; multi-line text boxes, lists, grids and panels stretch both ways;
	/// anything else keeps the size it was dropped with (a default length of 0 means the
	/// control's current size).
	/// </summary>
	public class ControlBehavior
	{
		Constraint width;
		Constraint height;
		bool autoSize;

		ControlBehavior(Constraint width, Constraint height, bool autoSize)
		{
			this.width = width;
			this.height = height;
			this.autoSize = autoSize;
		}

		public static ControlBehavior GetBehavior(Control control)
		{
			if(control is Label || control is ButtonBase) {
				return new ControlBehavior(Constraint.Preferred, Constraint.Preferred, true);
			}
			if((control is TextBoxBase && !((TextBoxBase) control).Multiline) || control is ComboBox) {
				return new ControlBehavior(Constraint.Stretch, Constraint.Preferred, false);
			}
			if(control is TextBoxBase || control is ListControl || control is ListView || control is TreeView
				|| control is DataGridView || control is Panel) {
				return new ControlBehavior(Constraint.Stretch, Constraint.Stretch, false);
			}
			return new ControlBehavior(Constraint.Fixed, Constraint.Fixed, false);
		}

		public Constraint GetDefaultWidthConstraint(Control control)
		{
			return width;
		}

		public Constraint GetDefaultHeightConstraint(Control control)
		{
			return height;
		}

		public int GetDefaultWidth()
		{
			return 0;
		}

		public int GetDefaultHeight()
		{
			return 0;
		}

		public int GetDefaultWidthFlexibility()
		{
			return 0;
		}

		public int GetDefaultHeightFlexibility()
		{
			return 0;
		}

		/// <summary>
		/// A control that sizes to its content is put into auto-size.
		/// </summary>
		public void SetupControl(Control control)
		{
			if(autoSize) {
				control.AutoSize = true;
			}
		}
	}
}
