using System.Windows.Forms;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;

namespace drasalix.chess {
	/// <summary>
	/// Something on a board: a box in its layer's coordinates, shown or hidden, selected or not,
	/// painted through CGraphics, and taking the mouse where it wants to.
	/// </summary>
	public abstract class Piece {
		BoardLayer layer;
		bool selected;
		bool shown = true;

		public BoardLayer getLayer() {
			return layer;
		}

		internal void setLayer(BoardLayer layer) {
			this.layer = layer;
			if (layer == null) {
				selected = false;
			}
		}

		public Board getBoard() {
			return layer == null ? null : layer.getBoard();
		}

		public abstract Rectangle2D getBoundingBox();

		public abstract void paint(CGraphics graphics);

		/// <summary>
		/// Whether the point, in the layer's coordinates, is on the piece.
		/// </summary>
		public virtual bool contains(Point point) {
			return getBoundingBox().contains(point);
		}

		public virtual CCursor getCursor(Point point) {
			return new CCursor(Cursors.Hand);
		}

		public virtual void mousePressed(MouseEvent e) {
		}

		public virtual void mouseDragged(MouseEvent e) {
		}

		public virtual void mouseReleased(MouseEvent e) {
		}

		public virtual void mouseClicked(MouseEvent e) {
		}

		public bool isSelected() {
			return selected;
		}

		public virtual void select() {
			selected = true;
			if (getBoard() != null) {
				getBoard().pieceSelected(this);
			}
		}

		public virtual void deselect() {
			selected = false;
			if (getBoard() != null) {
				getBoard().pieceDeselected(this);
			}
		}

		public bool isShown() {
			return shown;
		}

		public void show() {
			setShown(true);
		}

		public void hide() {
			setShown(false);
		}

		void setShown(bool shown) {
			if (this.shown == shown) {
				return;
			}
			this.shown = shown;
			if (getBoard() != null) {
				getBoard().pieceShown(this, shown);
			}
		}
	}
}
