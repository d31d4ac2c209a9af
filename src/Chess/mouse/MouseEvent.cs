using drasalix.chess.geom;

namespace drasalix.chess.mouse {
	/// <summary>
	/// A mouse event at a point of the board or of a layer.
	/// </summary>
	public class MouseEvent {
		const int DRAG_DISTANCE = 2;

		int id;
		int modifiers;
		int x;
		int y;
		int clickCount;
		bool popupTrigger;

		public MouseEvent(int id, int modifiers, int x, int y, int clickCount, bool popupTrigger) {
			this.id = id;
			this.modifiers = modifiers;
			this.x = x;
			this.y = y;
			this.clickCount = clickCount;
			this.popupTrigger = popupTrigger;
		}

		public int getX() {
			return x;
		}

		public int getY() {
			return y;
		}

		public Point getPoint() {
			return new Point(x, y);
		}

		public int getClickCount() {
			return clickCount;
		}

		/// <summary>
		/// Whether the mouse has moved far enough from where it was pressed to be dragging.
		/// </summary>
		public bool isDragFrom(Point pressPoint) {
			return pressPoint != null && System.Math.Abs(x - pressPoint.x) + System.Math.Abs(y - pressPoint.y) > DRAG_DISTANCE;
		}

		/// <summary>
		/// The same event at another point.
		/// </summary>
		public MouseEvent at(Point point) {
			return new MouseEvent(id, modifiers, point.x, point.y, clickCount, popupTrigger);
		}
	}
}
