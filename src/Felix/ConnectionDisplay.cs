using System.Drawing;
using System.Windows.Forms;
using drasalix.chess;
using drasalix.chess.graphics;
using drasalix.helix.core;

namespace drasalix.felix {
	/// <summary>
	/// A small picture of one connected object: a box with its four sides reaching out to the
	/// edges and its width and height inside, each drawn by its connection's kind. Clicking a
	/// part that can be edited selects it and tells the connection interface.
	/// </summary>
	public class ConnectionDisplay : Control {
		const int MARGIN = 30;
		const int NEAR = 6;

		ConnectionInterface connectionInterface;
		int[] editable = new int[0];
		int editSide = BoardSide.NONE;
		Connection[] connections = new Connection[8];

		public ConnectionDisplay(ConnectionInterface connectionInterface) {
			this.connectionInterface = connectionInterface;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public void editComponent() {
			setEditable(new int[] { 0, 1, 2, 3, AnchorDirection.HORIZONTAL, AnchorDirection.VERTICAL });
		}

		public void editHBar() {
			setEditable(new int[] { 2, 3 });
		}

		public void editVBar() {
			setEditable(new int[] { 0, 1 });
		}

		public void editNone() {
			setEditable(new int[0]);
		}

		void setEditable(int[] parts) {
			editable = parts;
			connections = new Connection[8];
			if (!isEditable(editSide)) {
				editSide = BoardSide.NONE;
			}
			Invalidate();
		}

		bool isEditable(int part) {
			return System.Array.IndexOf(editable, part) >= 0;
		}

		public bool isEditing() {
			return editSide != BoardSide.NONE;
		}

		public int getEditSide() {
			return editSide;
		}

		/// <summary>
		/// The type of the connection being edited: a side 0 to 3, or 6 width, 7 height.
		/// </summary>
		public int getConnectionType() {
			return editSide;
		}

		/// <summary>
		/// Selects a part that can be edited, and has the interface load it.
		/// </summary>
		public void selectSide(int side) {
			if (!isEditable(side)) {
				return;
			}
			editSide = side;
			Invalidate();
			connectionInterface.newCurrent();
		}

		/// <summary>
		/// Shows the kind of the object's connection of that type.
		/// </summary>
		public void setConnection(Connection connection, int type) {
			connections[type] = connection;
			Invalidate();
		}

		public void boardCatchupNow() {
			Refresh();
		}

		Rectangle getBox() {
			return new Rectangle(MARGIN, MARGIN, System.Math.Max(1, Width - 2 * MARGIN), System.Math.Max(1, Height - 2 * MARGIN));
		}

		/// <summary>
		/// The part at a point: the side whose margin it is in, or the width or height line inside
		/// the box; BoardSide.NONE elsewhere.
		/// </summary>
		int partAt(Point point) {
			Rectangle box = getBox();
			Point center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
			if (box.Contains(point)) {
				if (System.Math.Abs(point.Y - center.Y) <= NEAR) {
					return AnchorDirection.HORIZONTAL;
				}
				if (System.Math.Abs(point.X - center.X) <= NEAR) {
					return AnchorDirection.VERTICAL;
				}
				return BoardSide.NONE;
			}
			if (point.X < box.Left) {
				return BoardSide.LEFT;
			}
			if (point.X >= box.Right) {
				return BoardSide.RIGHT;
			}
			return point.Y < box.Top ? BoardSide.TOP : BoardSide.BOTTOM;
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			selectSide(partAt(e.Location));
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			CGraphics graphics = new CGraphics(e.Graphics);
			Rectangle box = getBox();
			Point center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
			graphics.setColor(Colors.rim());
			graphics.drawRect(box.X, box.Y, box.Width, box.Height);
			drawPart(graphics, BoardSide.LEFT, 0, center.Y, box.Left, center.Y);
			drawPart(graphics, BoardSide.RIGHT, box.Right, center.Y, Width - 1, center.Y);
			drawPart(graphics, BoardSide.TOP, center.X, 0, center.X, box.Top);
			drawPart(graphics, BoardSide.BOTTOM, center.X, box.Bottom, center.X, Height - 1);
			drawPart(graphics, AnchorDirection.HORIZONTAL, box.Left + 4, center.Y, box.Right - 4, center.Y);
			drawPart(graphics, AnchorDirection.VERTICAL, center.X, box.Top + 4, center.X, box.Bottom - 4);
		}

		void drawPart(CGraphics graphics, int part, int x1, int y1, int x2, int y2) {
			if (!isEditable(part) || connections[part] == null) {
				return;
			}
			graphics.setColor(part == editSide ? Colors.editing() : Colors.connection());
			ConnectionStyle.draw(graphics, connections[part], x1, y1, x2, y2);
		}
	}
}
