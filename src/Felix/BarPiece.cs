/*
 * Shows a layout guide as a dashed line across the whole panel, placed at the guide's stored
 * position plus the scroll offset. It owns four side pieces, of which only the two facing across
 * the line are active. A press records the point, and a drag of more than a few pixels records a
 * preview position that is drawn as a second line. Release commits that position in one
 * transaction through dragToLocation. A click selects the guide on the board and in the designer.
 * contains and paint read only the cached box, which only updateBox reassigns.
 */
using System.ComponentModel;
using drasalix.chess;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using drasalix.helix;
using drasalix.helix.core;

namespace drasalix.felix {
	/// <summary>
	/// A guide on the board: its line across the panel and its two sides. Dragging the line moves
	/// the guide; a click selects it, on the board and in the designer.
	/// </summary>
	public class BarPiece : Piece {
		/// <summary>
		/// Tolerance in pixels on either side of the line for contains; with the line at y 70,
		/// points from y 67 to 73 hit.
		/// </summary>
		const int NEAR = 3;

		ConnectedObject connectedObject;
		EditorInterface editor;
		/// <summary>
		/// Indexed by side 0 to 3; all four are built so every getter has a piece, though a
		/// horizontal guide uses only sides 2 and 3 and a vertical one only 0 and 1.
		/// </summary>
		BarExternalPiece[] sides = new BarExternalPiece[4];
		Rectangle2D box = new Rectangle2D(0, 0, 0, 0);
		/// <summary>
		/// pressPoint is set on press and cleared on release; dragPoint stays null until the
		/// pointer moves more than two pixels (x and y distance summed) from it, and a null
		/// dragPoint at release means no move.
		/// </summary>
		Point pressPoint;
		Point dragPoint;

		public BarPiece(ConnectedObject connectedObject, EditorInterface editor) {
			this.connectedObject = connectedObject;
			this.editor = editor;
			for (int side = 0; side < 4; side++) {
				sides[side] = new BarExternalPiece(this, side, editor);
				// setActive(false) hides the sides that would run along the line.
				sides[side].setActive(isHorizontal() == (side >= 2));
			}
			updateBox();
		}

		public ConnectedObject getConnectedObject() {
			return connectedObject;
		}

		public HelixBar getBar() {
			return (HelixBar)connectedObject.getObject();
		}

		public bool isHorizontal() {
			return getBar().isHorizontal();
		}

		public Piece getLeft() {
			return sides[BoardSide.LEFT];
		}

		public Piece getRight() {
			return sides[BoardSide.RIGHT];
		}

		public Piece getTop() {
			return sides[BoardSide.TOP];
		}

		public Piece getBottom() {
			return sides[BoardSide.BOTTOM];
		}

		/// <summary>
		/// The piece of one of the guide's two sides; null for the other two.
		/// </summary>
		public BarExternalPiece getBarExternalPiece(int side) {
			// Rejects indices outside 0 to 3 and the two sides this guide's orientation leaves
			// inactive.
			if (side < 0 || side > 3 || isHorizontal() != (side >= 2)) {
				return null;
			}
			return sides[side];
		}

		public override Rectangle2D getBoundingBox() {
			return box;
		}

		public void updateBox() {
			int x = editor.getScrollPositionX();
			int y = editor.getScrollPositionY();
			int position = getBar().getPosition();
			if (isHorizontal()) {
				int width = editor.getLayoutWidth();
				// Example: scroll (10, 20), position 50, width 400 give the box (10, 70, 400, 0)
				// and handles at (110, 70) and (310, 70); only the active pair of handles is
				// moved.
				box = new Rectangle2D(x, y + position, width, 0);
				sides[BoardSide.TOP].update(new Point(x + width / 4, y + position));
				sides[BoardSide.BOTTOM].update(new Point(x + width * 3 / 4, y + position));
			} else {
				int height = editor.getLayoutHeight();
				box = new Rectangle2D(x + position, y, 0, height);
				sides[BoardSide.LEFT].update(new Point(x + position, y + height / 4));
				sides[BoardSide.RIGHT].update(new Point(x + position, y + height * 3 / 4));
			}
		}

		public override bool contains(Point point) {
			if (isHorizontal()) {
				return System.Math.Abs(point.y - box.getY()) <= NEAR && point.x >= box.getX() && point.x <= box.getX() + box.getWidth();
			}
			return System.Math.Abs(point.x - box.getX()) <= NEAR && point.y >= box.getY() && point.y <= box.getY() + box.getHeight();
		}

		public override void paint(CGraphics graphics) {
			graphics.setColor(isSelected() ? Colors.editing() : Colors.rim());
			graphics.setLineStyle(CGraphics.DASHED);
			graphics.drawLine((int)box.getX(), (int)box.getY(), (int)(box.getX() + box.getWidth()), (int)(box.getY() + box.getHeight()));
			// While dragging, a second dashed line previews the new position across the same span.
			if (dragPoint != null) {
				if (isHorizontal()) {
					graphics.drawLine((int)box.getX(), dragPoint.y, (int)(box.getX() + box.getWidth()), dragPoint.y);
				} else {
					graphics.drawLine(dragPoint.x, (int)box.getY(), dragPoint.x, (int)(box.getY() + box.getHeight()));
				}
			}
			graphics.setLineStyle(CGraphics.SOLID);
		}

		public override void mousePressed(MouseEvent e) {
			pressPoint = e.getPoint();
			dragPoint = null;
		}

		public override void mouseDragged(MouseEvent e) {
			Component guide = getBar().getObject() as Component;
			// A locked guide ignores the drag, so dragPoint stays null and release changes
			// nothing.
			if (guide != null && editor.isLocked(guide)) {
				return;
			}
			if (e.isDragFrom(pressPoint)) {
				dragPoint = e.getPoint();
			}
		}

		/// <summary>
		/// A drag ends with the guide held at its new place.
		/// </summary>
		public override void mouseReleased(MouseEvent e) {
			// State is cleared first, so a plain click or a locked drag returns with nothing
			// changed.
			Point drop = dragPoint;
			pressPoint = null;
			dragPoint = null;
			if (drop == null) {
				return;
			}
			editor.startTransaction("Move Guide", this);
			// Removes the scroll to get layout coordinates: scroll (10, 20) and drop (110, 95)
			// give (100, 75), of which a horizontal guide keeps 75.
			dragToLocation(drop.x - editor.getScrollPositionX(), drop.y - editor.getScrollPositionY());
			editor.endTransaction(this);
		}

		public override void mouseClicked(MouseEvent e) {
			if (getBoard() != null) {
				getBoard().clearSelection();
			}
			select();
			editor.designerSelectBar(getBar());
		}

		/// <summary>
		/// Holds the guide at the place, in the layout's coordinates.
		/// </summary>
		public void dragToLocation(int x, int y) {
			// A horizontal guide's position is its y and a vertical one's its x; the other
			// coordinate is ignored.
			getBar().setPosition(isHorizontal() ? y : x);
			editor.updateHelix(getBar());
		}
	}
}
