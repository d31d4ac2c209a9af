using System.Drawing;
using System.Windows.Forms;
using drasalix.helix.core;

namespace drasalix.helix.net {
	/// <summary>
	/// The layout manager of a Control container: it owns a helix of the container's children and
	/// lays them out in the container's display rectangle.
	/// </summary>
	public class HelixNetLayout {
		Helix helix = new Helix();
		bool layingOut;

		public HelixNetLayout() {
		}

		public Helix getHelix() {
			return helix;
		}

		/// <summary>
		/// Registers a child. A new one is kept where it is: fixed gaps to the left and top border
		/// at its current location, a fixed size, springs to the right and bottom.
		/// </summary>
		public ConnectedObject add(Control control) {
			ConnectedObject connectedObject = getConnectedObject(control);
			if (connectedObject != null) {
				return connectedObject;
			}
			HComponent component = new HComponent(control);
			connectedObject = helix.getConnectedObject(component);
			Rectangle bounds = component.getBounds();
			setFixed(connectedObject.getExternalConnection(0), bounds.X);
			setFixed(connectedObject.getExternalConnection(2), bounds.Y);
			setFixed(connectedObject.getInternalConnection(AnchorDirection.HORIZONTAL), bounds.Width);
			setFixed(connectedObject.getInternalConnection(AnchorDirection.VERTICAL), bounds.Height);
			for (int side = 1; side < 4; side += 2) {
				Connection spring = connectedObject.getExternalConnection(side);
				spring.setLengthType(Connection.FIXED_LENGTH);
				spring.setLength(0);
				spring.setStretchy(true);
			}
			return connectedObject;
		}

		static void setFixed(Connection connection, int length) {
			connection.setLengthType(Connection.FIXED_LENGTH);
			connection.setLength(length);
			connection.setStretchy(false);
		}

		/// <summary>
		/// The control's object, or null when it was never added.
		/// </summary>
		public ConnectedObject getConnectedObject(Control control) {
			return helix.find(new HComponent(control));
		}

		public bool isLayingOut() {
			return layingOut;
		}

		public void layoutContainer(Control container) {
			layingOut = true;
			try {
				helix.layout(container.DisplayRectangle.Size);
			} finally {
				layingOut = false;
			}
		}
	}
}
