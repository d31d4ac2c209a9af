using drasalix.chess;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using drasalix.helix;
using drasalix.helix.core;

namespace drasalix.felix {
	/// <summary>
	/// One side of an object on the board: a handle on the side and the connection drawn from it
	/// to its target or the border. A press selects the side in the editor, a click opens its
	/// editor, and dragging the handle onto another object or a border ties the side there.
	/// </summary>
	public abstract class ConnectionPiece : Piece {
		protected const int HANDLE = 7;

		protected EditorInterface editor;
		protected ConnectedObject connectedObject;
		protected int side;
		bool active = true;
		Point handle = new Point(0, 0);
		int farEnd;
		Point pressPoint;
		Point dragPoint;

		protected ConnectionPiece(ConnectedObject connectedObject, int side, EditorInterface editor) {
			this.connectedObject = connectedObject;
			this.side = side;
			this.editor = editor;
		}

		public ExternalConnection getConnection() {
			return connectedObject.getExternalConnection(side);
		}

		internal void setActive(bool active) {
			this.active = active;
			if (!active) {
				hide();
			}
		}

		/// <summary>
		/// Puts the handle at the point and follows the connection to where it ends now.
		/// </summary>
		internal void update(Point handle) {
			this.handle = handle;
			ExternalConnection connection = getConnection();
			farEnd = ConnectionStyle.edge(editor, connection.getConnectToObject(), connection.getConnectionSide());
		}

		Point getFarPoint() {
			return side < 2 ? new Point(farEnd, handle.y) : new Point(handle.x, farEnd);
		}

		public override Rectangle2D getBoundingBox() {
			Point far = getFarPoint();
			int x = System.Math.Min(handle.x, far.x) - HANDLE;
			int y = System.Math.Min(handle.y, far.y) - HANDLE;
			return new Rectangle2D(x, y, System.Math.Abs(handle.x - far.x) + 2 * HANDLE, System.Math.Abs(handle.y - far.y) + 2 * HANDLE);
		}

		/// <summary>
		/// Only the handle takes the mouse, so the controls under the lines stay reachable.
		/// </summary>
		public override bool contains(Point point) {
			return active && System.Math.Abs(point.x - handle.x) <= HANDLE / 2 + 1 && System.Math.Abs(point.y - handle.y) <= HANDLE / 2 + 1;
		}

		public override void paint(CGraphics graphics) {
			if (!active) {
				return;
			}
			ExternalConnection connection = getConnection();
			bool edited = editor.getEditSide() == side && isEdited();
			graphics.setColor(ConnectionStyle.isError(editor, connection) ? Colors.error() : edited ? Colors.editing() : Colors.connection());
			Point far = getFarPoint();
			ConnectionStyle.draw(graphics, connection, handle.x, handle.y, far.x, far.y);
			graphics.fillRect(handle.x - HANDLE / 2, handle.y - HANDLE / 2, HANDLE, HANDLE);
			if (dragPoint != null) {
				graphics.setLineStyle(CGraphics.DASHED);
				graphics.drawLine(handle.x, handle.y, dragPoint.x, dragPoint.y);
				graphics.setLineStyle(CGraphics.SOLID);
			}
		}

		public override void mousePressed(MouseEvent e) {
			pressPoint = e.getPoint();
			dragPoint = null;
			pressed();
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
			if (drop != null) {
				dropAt(e.getPoint());
			}
		}

		public override void mouseClicked(MouseEvent e) {
			clicked(e.getPoint());
		}

		/// <summary>
		/// Ties the side to the nearest piece under the drop, or else to the nearer border.
		/// </summary>
		void dropAt(Point point) {
			Piece target = editor.getClosestPiece(getOwner(), side, point);
			HelixBuilder builder = editor.getBuilder();
			try {
				startTransaction("Connect");
				if (target is ComponentPiece) {
					Rectangle2D box = target.getBoundingBox();
					double start = side < 2 ? box.getX() : box.getY();
					double end = start + (side < 2 ? box.getWidth() : box.getHeight());
					double at = side < 2 ? point.x : point.y;
					int targetSide = (side < 2 ? 0 : 2) + (System.Math.Abs(at - start) <= System.Math.Abs(at - end) ? 0 : 1);
					builder.connect(connectedObject, side, ((ComponentPiece)target).getConnectedObject(), targetSide);
				} else if (target is BarPiece) {
					builder.connect(connectedObject, side, ((BarPiece)target).getConnectedObject(), side ^ 1);
				} else {
					builder.disconnect(connectedObject, side, editor.getBorderSide(side, point));
				}
				endTransaction();
			} catch (HelixRuntimeException exception) {
				editor.cancelTransaction(exception.Message);
			}
			editor.updateHelix();
			editor.updateConnectionDisplay();
		}

		/// <summary>
		/// Where the target ties its facing side back to this one, it takes this connection's
		/// kind and length.
		/// </summary>
		public void copyIfReversible() {
			ExternalConnection connection = getConnection();
			ConnectedObject target = connection.getConnectToObject();
			if (target == null) {
				return;
			}
			ExternalConnection back = target.getExternalConnection(connection.getConnectionSide());
			if (back.getConnectToObject() == connectedObject && back.getConnectionSide() == side) {
				back.copyFrom(connection);
				back.setBaseline(connection.isBaseline());
			}
		}

		protected abstract Piece getOwner();

		protected abstract bool isEdited();

		protected abstract void pressed();

		protected abstract void clicked(Point point);

		protected abstract void startTransaction(string name);

		protected abstract void endTransaction();
	}

	/// <summary>
	/// A side of a component.
	/// </summary>
	public class ExternalPiece : ConnectionPiece {
		ComponentPiece owner;

		public ExternalPiece(ComponentPiece owner, int side, EditorInterface editor)
			: base(owner.getConnectedObject(), side, editor) {
			this.owner = owner;
		}

		protected override Piece getOwner() {
			return owner;
		}

		protected override bool isEdited() {
			return owner.isSelected();
		}

		protected override void pressed() {
			editor.selectSide(owner, side);
		}

		protected override void clicked(Point point) {
			editor.sideClicked(owner, side, point);
		}

		protected override void startTransaction(string name) {
			editor.startTransaction(name, owner.getComponent());
		}

		protected override void endTransaction() {
			editor.endTransaction(owner.getComponent());
		}
	}

	/// <summary>
	/// A side of a guide: top and bottom of a horizontal one, left and right of a vertical one.
	/// </summary>
	public class BarExternalPiece : ConnectionPiece {
		BarPiece owner;

		public BarExternalPiece(BarPiece owner, int side, EditorInterface editor)
			: base(owner.getConnectedObject(), side, editor) {
			this.owner = owner;
		}

		protected override Piece getOwner() {
			return owner;
		}

		protected override bool isEdited() {
			return owner.isSelected();
		}

		protected override void pressed() {
			editor.selectSide(owner, side);
		}

		protected override void clicked(Point point) {
			editor.sideClicked(owner, side, point);
		}

		protected override void startTransaction(string name) {
			editor.startTransaction(name, owner);
		}

		protected override void endTransaction() {
			editor.endTransaction(owner);
		}
	}
}
