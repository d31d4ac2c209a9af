using System.Drawing;
using drasalix.helix.net;

namespace drasalix.helix.core {
	/// <summary>
	/// An object placed by a helix, with its four edges (0 left, 1 right, 2 top, 3 bottom) and
	/// its two sizes (6 width, 7 height). A new object rests at its preferred gaps to the border
	/// and its preferred size.
	/// </summary>
	public class ConnectedObject {
		public const int COMPONENT_GAP = 6;
		public const int BORDER_GAP = 5;
		public const int BAR_GAP = 3;

		HelixObject helixObject;
		ExternalConnection[] externals = new ExternalConnection[4];
		InternalConnection[] internals = new InternalConnection[2];
		bool collapsed;

		public ConnectedObject(HelixObject helixObject) {
			this.helixObject = helixObject;
			for (int side = 0; side < 4; side++) {
				externals[side] = new ExternalConnection(this, side);
			}
			internals[0] = new InternalConnection(this, AnchorDirection.HORIZONTAL);
			internals[1] = new InternalConnection(this, AnchorDirection.VERTICAL);
		}

		public HelixObject getObject() {
			return helixObject;
		}

		public bool isBar() {
			return helixObject is HelixBar;
		}

		public Connection getConnection(int type) {
			if (type >= 0 && type < 4) {
				return externals[type];
			}
			return getInternalConnection(type);
		}

		public ExternalConnection getExternalConnection(int side) {
			return externals[side];
		}

		public InternalConnection getInternalConnection(int direction) {
			if (direction == AnchorDirection.HORIZONTAL) {
				return internals[0];
			} else if (direction == AnchorDirection.VERTICAL) {
				return internals[1];
			}
			throw new drasalix.helix.HelixRuntimeException("Unknown connection type " + direction);
		}

		public bool isCollapsed() {
			return collapsed;
		}

		/// <summary>
		/// A collapsed component takes no height and leaves no vertical gap; it is hidden.
		/// </summary>
		public void setCollapsed(bool collapsed) {
			this.collapsed = collapsed;
			if (!isBar()) {
				getComponent().setVisible(!collapsed);
			}
		}

		internal HComponent getComponent() {
			return (HComponent)helixObject.getObject();
		}

		/// <summary>
		/// For a size, the control's preferred size; for an edge, the standard gap to what it is
		/// connected to: 6 between components, 5 to the border, 3 between a component and a bar,
		/// 0 from a bar to a bar or the border.
		/// </summary>
		public int getPreferredLength(int type) {
			if (type == AnchorDirection.HORIZONTAL || type == AnchorDirection.VERTICAL) {
				if (isBar()) {
					return 0;
				}
				Size size = getComponent().getPreferredSize();
				return type == AnchorDirection.HORIZONTAL ? size.Width : size.Height;
			}
			ConnectedObject target = externals[type].getConnectToObject();
			if (isBar()) {
				return target == null || target.isBar() ? 0 : BAR_GAP;
			}
			if (target == null) {
				return BORDER_GAP;
			}
			return target.isBar() ? BAR_GAP : COMPONENT_GAP;
		}

		public int getMinimumLength(int type) {
			if (isBar() || (type != AnchorDirection.HORIZONTAL && type != AnchorDirection.VERTICAL)) {
				return getConnection(type).getLength();
			}
			Size size = getComponent().getMinimumSize();
			return type == AnchorDirection.HORIZONTAL ? size.Width : size.Height;
		}
	}
}
