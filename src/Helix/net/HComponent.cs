using System.Drawing;
using System.Windows.Forms;

namespace drasalix.helix.net {
	/// <summary>
	/// The .NET binding of a helix component: a Control. Two HComponents of one control are equal.
	/// </summary>
	public class HComponent {
		Control control;

		public HComponent(Control control) {
			this.control = control;
		}

		public Control get() {
			return control;
		}

		public string getName() {
			return control.Name;
		}

		/// <summary>
		/// GetPreferredSize(Size.Empty), with the current size where that reports 0.
		/// </summary>
		public Size getPreferredSize() {
			Size size = control.GetPreferredSize(Size.Empty);
			if (size.Width <= 0) {
				size.Width = control.Width;
			}
			if (size.Height <= 0) {
				size.Height = control.Height;
			}
			return size;
		}

		public Size getMinimumSize() {
			return control.MinimumSize;
		}

		/// <summary>
		/// The text baseline below the control's top: the top of the client area plus the font's
		/// ascent.
		/// </summary>
		public int getBaseline() {
			Font font = control.Font;
			FontFamily family = font.FontFamily;
			int ascent = font.Height * family.GetCellAscent(font.Style) / family.GetLineSpacing(font.Style);
			return (control.Height - control.ClientSize.Height) / 2 + ascent;
		}

		/// <summary>
		/// Bounds in the parent's display area, so a scrolled parent works.
		/// </summary>
		public Rectangle getBounds() {
			Rectangle bounds = control.Bounds;
			Point origin = getOrigin();
			bounds.Offset(-origin.X, -origin.Y);
			return bounds;
		}

		public void setBounds(Rectangle bounds) {
			Point origin = getOrigin();
			control.SetBounds(bounds.X + origin.X, bounds.Y + origin.Y, bounds.Width, bounds.Height);
		}

		public void setVisible(bool visible) {
			control.Visible = visible;
		}

		Point getOrigin() {
			return control.Parent == null ? Point.Empty : control.Parent.DisplayRectangle.Location;
		}

		public override bool Equals(object o) {
			return o is HComponent && ((HComponent)o).control == control;
		}

		public override int GetHashCode() {
			return control.GetHashCode();
		}
	}
}
