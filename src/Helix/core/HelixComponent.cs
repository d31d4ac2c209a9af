using System.Drawing;
using drasalix.helix.net;

namespace drasalix.helix.core {
	/// <summary>
	/// A component in a helix: it wraps an HComponent and holds the place the last layout gave it.
	/// </summary>
	public class HelixComponent : HelixObject {
		HComponent component;
		Point location;
		Size size;

		public HelixComponent(HComponent component) {
			this.component = component;
			Rectangle bounds = component.getBounds();
			location = bounds.Location;
			size = bounds.Size;
		}

		public object getObject() {
			return component;
		}

		public Point getLocation() {
			return location;
		}

		public Size getSize() {
			return size;
		}

		/// <summary>
		/// Sets where the component is now, without moving the control; a layout with hold keeps
		/// it there.
		/// </summary>
		public void setLocation(Point location) {
			this.location = location;
		}

		public void setSize(Size size) {
			this.size = size;
		}

		internal void setBounds(Rectangle bounds) {
			location = bounds.Location;
			size = bounds.Size;
			component.setBounds(bounds);
		}
	}
}
