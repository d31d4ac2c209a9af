/*
 * Wraps a System.Drawing colour; a colour with alpha zero counts as transparent.
 */
using System.Drawing;

namespace drasalix.chess.graphics {
	public class CColor {
		Color color;

		public CColor(Color color) {
			this.color = color;
		}

		public Color get() {
			return color;
		}

		public bool isTransparent() {
			return color.A == 0;
		}
	}
}
