/*
 * Places a component on the board as three kinds of piece. The ComponentPiece itself only caches
 * the component's box in panel coordinates and never takes the mouse. A Rim draws the outline with
 * a width handle and a height handle. Four ExternalPiece sides have their handles at the middles
 * of the edges. updateBox turns the component's layout location into panel coordinates by adding
 * the scroll and moves the side handles; the Rim reads the same cached box. Selection of the piece
 * is mirrored onto the Rim, and dragging a Rim handle onto another component puts the two widths
 * or heights in one justify group inside an aligner transaction.
 */
using drasalix.chess;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;

namespace drasalix.felix {
	/// <summary>
	/// A control on the board: its rim (the outline, with the width and height handles) and its
	/// four sides. The piece itself takes no mouse, so the control under it stays reachable.
	/// </summary>
	public class ComponentPiece : Piece {
		ConnectedObject connectedObject;
		EditorInterface editor;
		Rim rim;
		ExternalPiece[] sides = new ExternalPiece[4];
		Rectangle2D box = new Rectangle2D(0, 0, 0, 0);

		public ComponentPiece(ConnectedObject connectedObject, EditorInterface editor) {
			this.connectedObject = connectedObject;
			this.editor = editor;
			rim = new Rim(this, editor);
			for (int side = 0; side < 4; side++) {
				sides[side] = new ExternalPiece(this, side, editor);
			}
			updateBox();
		}

		public ConnectedObject getConnectedObject() {
			return connectedObject;
		}

		public HComponent getComponent() {
			// The connected object wraps a HelixComponent, which wraps the HComponent; updateBox
			// and the drag methods cast to the HelixComponent directly.
			return (HComponent)connectedObject.getObject().getObject();
		}

		public Piece getRim() {
			return rim;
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

		public ExternalPiece getExternalPiece(int side) {
			// Out-of-range sides give null rather than throwing.
			return side >= 0 && side < 4 ? sides[side] : null;
		}

		public override Rectangle2D getBoundingBox() {
			return box;
		}

		public override bool contains(Point point) {
			// Always false, so mouse events fall through to the rim, the side handles and the
			// control beneath.
			return false;
		}

		public override void paint(CGraphics graphics) {
		}

		public override void select() {
			base.select();
			// The rim is a separate piece, so its selection must be set here for it to draw the
			// solid outline and the edited handle.
			rim.select();
		}

		public override void deselect() {
			base.deselect();
			rim.deselect();
		}

		/// <summary>
		/// Takes the component's place from the helix and moves the handles to its sides.
		/// </summary>
		public void updateBox() {
			HelixComponent component = (HelixComponent)connectedObject.getObject();
			// Example: location (40, 30), size 100 by 20 and scroll (0, -10) give the box (40, 20,
			// 100, 20) and handles at left (40, 30), right (140, 30), top (90, 20) and bottom (90,
			// 40).
			int x = component.getLocation().X + editor.getScrollPositionX();
			int y = component.getLocation().Y + editor.getScrollPositionY();
			int width = component.getSize().Width;
			int height = component.getSize().Height;
			box = new Rectangle2D(x, y, width, height);
			sides[BoardSide.LEFT].update(new Point(x, y + height / 2));
			sides[BoardSide.RIGHT].update(new Point(x + width, y + height / 2));
			sides[BoardSide.TOP].update(new Point(x + width / 2, y));
			sides[BoardSide.BOTTOM].update(new Point(x + width / 2, y + height));
		}

		/// <summary>
		/// Holds the component where the user put it, in the layout's coordinates.
		/// </summary>
		public void dragToLocation(int x, int y) {
			((HelixComponent)connectedObject.getObject()).setLocation(new System.Drawing.Point(x, y));
			// Takes layout coordinates, without the scroll; the cached box is only reassigned in
			// updateBox.
			editor.updateHelix(getComponent());
		}

		/// <summary>
		/// Sets location and size together, in layout coordinates, then relays out once.
		/// </summary>
		public void dragBox(int x, int y, int width, int height) {
			HelixComponent component = (HelixComponent)connectedObject.getObject();
			component.setLocation(new System.Drawing.Point(x, y));
			component.setSize(new System.Drawing.Size(width, height));
			editor.updateHelix(getComponent());
		}
	}

	/// <summary>
	/// The outline of a component, selected with it, and its width and height handles: a click on
	/// one opens the size's editor, dragging one onto another component justifies the two sizes.
	/// </summary>
	class Rim : Piece {
		/// <summary>
		/// Size of a handle's square and its inset from the edge; a point hits a handle within 4
		/// pixels (7 / 2 + 1) on both axes.
		/// </summary>
		const int HANDLE = 7;

		ComponentPiece owner;
		EditorInterface editor;
		/// <summary>
		/// Direction of the handle grabbed at the last press, or 0 when the press missed both.
		/// </summary>
		int handle;
		Point pressPoint;
		Point dragPoint;

		internal Rim(ComponentPiece owner, EditorInterface editor) {
			this.owner = owner;
			this.editor = editor;
		}

		public override Rectangle2D getBoundingBox() {
			// One pixel larger on every side than the component's box.
			Rectangle2D box = owner.getBoundingBox();
			return new Rectangle2D(box.getX() - 1, box.getY() - 1, box.getWidth() + 2, box.getHeight() + 2);
		}

		Point handlePoint(int direction) {
			Rectangle2D box = owner.getBoundingBox();
			if (direction == AnchorDirection.HORIZONTAL) {
				// The width handle sits at the middle of the bottom edge, HANDLE pixels up, and
				// the height handle at the middle of the right edge, HANDLE pixels in; for the box
				// (40, 20, 100, 20) they are (90, 33) and (133, 30).
				return new Point((int)(box.getX() + box.getWidth() / 2), (int)(box.getY() + box.getHeight()) - HANDLE);
			}
			return new Point((int)(box.getX() + box.getWidth()) - HANDLE, (int)(box.getY() + box.getHeight() / 2));
		}

		int handleAt(Point point) {
			// The width handle is tried first, so where the two squares overlap on a small
			// component the width handle wins; 0 means neither.
			for (int direction = AnchorDirection.HORIZONTAL; direction <= AnchorDirection.VERTICAL; direction++) {
				Point at = handlePoint(direction);
				if (System.Math.Abs(point.x - at.x) <= HANDLE / 2 + 1 && System.Math.Abs(point.y - at.y) <= HANDLE / 2 + 1) {
					return direction;
				}
			}
			return 0;
		}

		public override bool contains(Point point) {
			return handleAt(point) != 0;
		}

		public override void paint(CGraphics graphics) {
			Rectangle2D box = owner.getBoundingBox();
			graphics.setColor(Colors.rim());
			graphics.setLineStyle(isSelected() ? CGraphics.SOLID : CGraphics.DOTTED);
			// Width and height minus one keep the outline inside the box; solid marks a selected
			// rim, dotted an unselected one.
			graphics.drawRect((int)box.getX(), (int)box.getY(), (int)box.getWidth() - 1, (int)box.getHeight() - 1);
			graphics.setLineStyle(CGraphics.SOLID);
			for (int direction = AnchorDirection.HORIZONTAL; direction <= AnchorDirection.VERTICAL; direction++) {
				InternalConnection size = owner.getConnectedObject().getInternalConnection(direction);
				bool edited = isSelected() && editor.getEditSide() == direction;
				// Error red wins over the editing colour, which needs both a selected rim and the
				// editor's edit side equal to this direction.
				graphics.setColor(ConnectionStyle.isError(editor, size) ? Colors.error() : edited ? Colors.editing() : Colors.connection());
				Point at = handlePoint(direction);
				if (direction == AnchorDirection.HORIZONTAL) {
					// Each size is drawn as a short connection 2 * HANDLE long through its handle,
					// with the handle's square drawn over it.
					ConnectionStyle.draw(graphics, size, at.x - HANDLE, at.y, at.x + HANDLE, at.y);
				} else {
					ConnectionStyle.draw(graphics, size, at.x, at.y - HANDLE, at.x, at.y + HANDLE);
				}
				graphics.drawRect(at.x - HANDLE / 2, at.y - HANDLE / 2, HANDLE - 1, HANDLE - 1);
			}
			// While dragging, a dashed line from the grabbed handle to the pointer previews the
			// justify.
			if (dragPoint != null) {
				Point at = handlePoint(handle);
				graphics.setColor(Colors.justify());
				graphics.setLineStyle(CGraphics.DASHED);
				graphics.drawLine(at.x, at.y, dragPoint.x, dragPoint.y);
				graphics.setLineStyle(CGraphics.SOLID);
			}
		}

		public override void mousePressed(MouseEvent e) {
			handle = handleAt(e.getPoint());
			pressPoint = e.getPoint();
			dragPoint = null;
			if (handle != 0) {
				// Pressing a handle selects that size in the editor before it is known whether
				// this becomes a click or a drag.
				editor.selectSide(owner, handle);
			}
		}

		public override void mouseDragged(MouseEvent e) {
			if (e.isDragFrom(pressPoint)) {
				dragPoint = e.getPoint();
			}
		}

		public override void mouseReleased(MouseEvent e) {
			Point drop = dragPoint;
			pressPoint = null;
			dragPoint = null;
			// Justifies only after a real drag that began on a handle; the target is the topmost
			// component under the release point, null if none.
			if (drop != null && handle != 0) {
				justifyWith(editor.getTopPiece(e.getPoint()));
			}
		}

		public override void mouseClicked(MouseEvent e) {
			// The handle is looked up again at the click point rather than reusing the pressed
			// one.
			int direction = handleAt(e.getPoint());
			if (direction != 0) {
				editor.sideClicked(owner, direction, e.getPoint());
			}
		}

		/// <summary>
		/// Puts the two components' sizes in one justify group: a new one, or the group either
		/// already has. Dropped on no other component, the size leaves its group.
		/// </summary>
		void justifyWith(ComponentPiece target) {
			HComponent component = owner.getComponent();
			// Group of this component's size in the grabbed direction, null if it is in none.
			JustifyGroup group = owner.getConnectedObject().getInternalConnection(handle).getJustifyGroup();
			try {
				editor.startAlignerTransaction(handle == AnchorDirection.HORIZONTAL ? "Justify Widths" : "Justify Heights");
				// Dropping on empty space or back on itself takes this size out of its group, with
				// keepIfOne false.
				if (target == null || target == owner) {
					if (group != null) {
						editor.removeFromJustifyGroup(component, handle, false);
					}
				} else {
					HComponent other = target.getComponent();
					JustifyGroup otherGroup = target.getConnectedObject().getInternalConnection(handle).getJustifyGroup();
					// In each add call the first argument is the component already in a group and
					// the second the one joining; if both already share a group, nothing changes.
					if (otherGroup == null && group == null) {
						editor.newJustifyGroup(component, other, handle);
					} else if (otherGroup == null) {
						editor.addToJustifyGroup(component, other, handle);
					} else if (otherGroup != group) {
						// Joining the other's group first leaves the current one, with keepIfOne
						// true.
						if (group != null) {
							editor.removeFromJustifyGroup(component, handle, true);
						}
						editor.addToJustifyGroup(other, component, handle);
					}
				}
				editor.endAlignerTransaction();
			} catch (HelixRuntimeException exception) {
				// A HelixRuntimeException from any step skips endAlignerTransaction and cancels
				// with the exception's message instead.
				editor.cancelTransaction(exception.Message);
			}
			// The justify display and the layout are refreshed whether the change succeeded or was
			// cancelled.
			editor.refreshJustify();
			editor.updateHelix();
		}
	}
}
