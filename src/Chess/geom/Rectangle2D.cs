namespace drasalix.chess.geom {
	/// <summary>
	/// A rectangle of double precision: the left and top edges are inside it, the right and
	/// bottom edges are not.
	/// </summary>
	public class Rectangle2D {
		double x;
		double y;
		double width;
		double height;

		public Rectangle2D(double x, double y, double width, double height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public double getX() {
			return x;
		}

		public double getY() {
			return y;
		}

		public double getWidth() {
			return width;
		}

		public double getHeight() {
			return height;
		}

		public bool contains(Point point) {
			return point.x >= x && point.y >= y && point.x < x + width && point.y < y + height;
		}
	}
}
