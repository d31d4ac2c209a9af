using drasalix.chess.geom;

namespace drasalix.chess {
	/// <summary>
	/// The extra transform of a board layer: from the layer's coordinates to the board's.
	/// </summary>
	public class BoardTransform {
		AffineTransform transform;

		public BoardTransform(AffineTransform transform) {
			this.transform = transform;
		}

		public AffineTransform getTransform() {
			return transform;
		}
	}
}
