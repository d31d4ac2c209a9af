namespace drasalix.chess.geom {
	/// <summary>
	/// A transform of the plane; the board uses translations only.
	/// </summary>
	public class AffineTransform {
		double translateX;
		double translateY;

		public AffineTransform() {
		}

		public AffineTransform(AffineTransform transform) {
			translateX = transform.translateX;
			translateY = transform.translateY;
		}

		public void translate(double tx, double ty) {
			translateX += tx;
			translateY += ty;
		}

		public double getTranslateX() {
			return translateX;
		}

		public double getTranslateY() {
			return translateY;
		}

		/// <summary>
		/// Applies the other transform first, then this one.
		/// </summary>
		public void concatenate(AffineTransform transform) {
			translate(transform.translateX, transform.translateY);
		}

		public AffineTransform createInverse() {
			AffineTransform inverse = new AffineTransform();
			inverse.translate(-translateX, -translateY);
			return inverse;
		}

		public Point transform(Point point) {
			return new Point((int)System.Math.Round(point.x + translateX), (int)System.Math.Round(point.y + translateY));
		}
	}
}
