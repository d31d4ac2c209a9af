/*
 * A width and a height, as BoardComponent.getSize returns them.
 */
namespace drasalix.chess.geom {
	public class Dimension {
		public int width;
		public int height;

		public Dimension(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}
}
