/*
 * Wraps a Windows Forms cursor for pieces and views to pass around.
 */
using System.Windows.Forms;

namespace drasalix.chess.graphics {
	public class CCursor {
		Cursor cursor;

		public CCursor(Cursor cursor) {
			this.cursor = cursor;
		}

		public Cursor get() {
			return cursor;
		}
	}
}
