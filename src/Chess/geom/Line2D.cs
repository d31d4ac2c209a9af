namespace drasalix.chess.geom {
	/// <summary>
	/// A line segment between two points.
	/// </summary>
	public abstract class Line2D {
		public abstract double getX1();
		public abstract double getY1();
		public abstract double getX2();
		public abstract double getY2();

		/// <summary>
		/// The distance from the point to the nearest point of the segment: beyond either end it
		/// is the distance to that end.
		/// </summary>
		public double ptSegDist(Point point) {
			double dx = getX2() - getX1();
			double dy = getY2() - getY1();
			double px = point.getX() - getX1();
			double py = point.getY() - getY1();
			double lengthSq = dx * dx + dy * dy;
			double t = lengthSq == 0 ? 0 : (px * dx + py * dy) / lengthSq;
			if (t < 0) {
				t = 0;
			} else if (t > 1) {
				t = 1;
			}
			double ox = px - t * dx;
			double oy = py - t * dy;
			return System.Math.Sqrt(ox * ox + oy * oy);
		}

		public class Double : Line2D {
			double x1;
			double y1;
			double x2;
			double y2;

			public Double(double x1, double y1, double x2, double y2) {
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
			}

			public override double getX1() {
				return x1;
			}

			public override double getY1() {
				return y1;
			}

			public override double getX2() {
				return x2;
			}

			public override double getY2() {
				return y2;
			}
		}
	}
}
