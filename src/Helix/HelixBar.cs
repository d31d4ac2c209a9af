using System.Drawing;
using drasalix.helix.core;

namespace drasalix.helix {
	/// <summary>
	/// A guide line of zero thickness. A horizontal bar has a top and a bottom connection and is
	/// placed along y; a vertical bar has a left and a right one and is placed along x.
	/// </summary>
	public class HelixBar : HelixObject {
		public const int HORIZONTAL = 0;
		public const int VERTICAL = 1;

		int orientation;
		object userObject;
		int location;

		public HelixBar(int orientation, object userObject) {
			this.orientation = orientation;
			this.userObject = userObject;
		}

		public virtual object getObject() {
			return userObject;
		}

		public int getOrientation() {
			return orientation;
		}

		public bool isHorizontal() {
			return orientation == HORIZONTAL;
		}

		/// <summary>
		/// (0, y) for a horizontal bar, (x, 0) for a vertical one.
		/// </summary>
		public Point getLocation() {
			return isHorizontal() ? new Point(0, location) : new Point(location, 0);
		}

		public int getPosition() {
			return location;
		}

		public void setPosition(int location) {
			this.location = location;
		}
	}
}
