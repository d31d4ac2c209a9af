namespace drasalix.helix.core {
	/// <summary>
	/// The two directions of a size: the codes of the width and height connections.
	/// </summary>
	public class AnchorDirection {
		public const int HORIZONTAL = 6;
		public const int VERTICAL = 7;
	}
}
