using drasalix.chess.geom;

namespace drasalix.chess.graphics {
	/// <summary>
	/// Where a board view shows: its size, its cursor, its repaint, and the listener the view
	/// passes the board's changes on to.
	/// </summary>
	public class BoardComponent {
		BoardListener listener;
		CCursor cursor;

		public BoardComponent(BoardListener listener) {
			this.listener = listener;
		}

		public BoardListener getListener() {
			return listener;
		}

		public virtual Dimension getSize() {
			return new Dimension(0, 0);
		}

		public virtual void setCursor(CCursor cursor) {
			this.cursor = cursor;
		}

		public virtual CCursor getCursor() {
			return cursor;
		}

		public virtual void repaint(long tm, int x, int y, int width, int height) {
		}
	}
}
