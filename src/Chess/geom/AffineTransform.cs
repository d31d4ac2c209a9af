namespace drasalix.chess.geom {
	/// <summary>
	/// A transform of the plane; the board uses translations only.
	/// </summary>
	public class AffineTransform {
		double translateX;
		double translateY;

		public AffineTransform() {
		}

		public void translate(double tx, double ty) {
			translateX += tx;
			translateY += ty;
		}
	}
}
