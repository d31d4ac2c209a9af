using drasalix.chess.graphics;
using drasalix.helix;
using drasalix.helix.core;
using java.util;

namespace drasalix.felix {
	/// <summary>
	/// How the pieces draw a connection's kind, and where objects' edges lie on the panel.
	/// </summary>
	class ConnectionStyle {
		/// <summary>
		/// A spring is a zigzag, a fixed length a solid line with end ticks, a baseline dotted,
		/// a preferred (or minimum) length dashed.
		/// </summary>
		internal static void draw(CGraphics graphics, Connection connection, int x1, int y1, int x2, int y2) {
			bool horizontal = y1 == y2;
			if (connection is ExternalConnection && ((ExternalConnection)connection).isBaseline()) {
				graphics.setLineStyle(CGraphics.DOTTED);
				graphics.drawLine(x1, y1, x2, y2);
			} else if (connection.isStretchy()) {
				int length = System.Math.Max(System.Math.Abs(x2 - x1), System.Math.Abs(y2 - y1));
				int count = System.Math.Max(2, length / 4) + 1;
				int[] xs = new int[count];
				int[] ys = new int[count];
				for (int i = 0; i < count; i++) {
					int across = i == 0 || i == count - 1 ? 0 : (i % 2 == 0 ? 3 : -3);
					xs[i] = x1 + (x2 - x1) * i / (count - 1) + (horizontal ? 0 : across);
					ys[i] = y1 + (y2 - y1) * i / (count - 1) + (horizontal ? across : 0);
				}
				graphics.drawPolyline(xs, ys, count);
			} else if (connection.isFixedLength()) {
				graphics.drawLine(x1, y1, x2, y2);
				int tx = horizontal ? 0 : 3;
				int ty = horizontal ? 3 : 0;
				graphics.drawLine(x1 - tx, y1 - ty, x1 + tx, y1 + ty);
				graphics.drawLine(x2 - tx, y2 - ty, x2 + tx, y2 + ty);
			} else {
				graphics.setLineStyle(CGraphics.DASHED);
				graphics.drawLine(x1, y1, x2, y2);
			}
			graphics.setLineStyle(CGraphics.SOLID);
		}

		/// <summary>
		/// Where the target's side (or the border's, for a null target) lies across the side's
		/// axis, in the panel's coordinates.
		/// </summary>
		internal static int edge(EditorInterface editor, ConnectedObject target, int side) {
			bool horizontal = side < 2;
			int scroll = horizontal ? editor.getScrollPositionX() : editor.getScrollPositionY();
			if (target == null) {
				return scroll + (side % 2 == 0 ? 0 : horizontal ? editor.getLayoutWidth() : editor.getLayoutHeight());
			}
			if (target.isBar()) {
				return scroll + ((HelixBar)target.getObject()).getPosition();
			}
			HelixComponent component = (HelixComponent)target.getObject();
			int start = horizontal ? component.getLocation().X : component.getLocation().Y;
			int length = horizontal ? component.getSize().Width : component.getSize().Height;
			return scroll + start + (side % 2 == 0 ? 0 : length);
		}

		/// <summary>
		/// Whether the editor's last layout could not hold the connection.
		/// </summary>
		internal static bool isError(EditorInterface editor, Connection connection) {
			Vector errors = connection.isHorizontal() ? editor.getHorizontalErrors() : editor.getVerticalErrors();
			if (errors == null) {
				return false;
			}
			Iterator iterator = errors.iterator();
			while (iterator.hasNext()) {
				if (iterator.next() == connection) {
					return true;
				}
			}
			return false;
		}
	}
}
