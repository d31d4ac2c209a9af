namespace drasalix.chess.geom {
	/// <summary>
	/// A point with integer coordinates.
	/// </summary>
	public class Point {
		public int x;
		public int y;

		public Point(int x, int y) {
			this.x = x;
			this.y = y;
		}

		public double getX() {
			return x;
		}

		public double getY() {
			return y;
		}
	}
}
