namespace drasalix.chess {
	/// <summary>
	/// The sides of a box, with the codes of the connections on them.
	/// </summary>
	public class BoardSide {
		public const int NONE = -1;
		public const int LEFT = 0;
		public const int RIGHT = 1;
		public const int TOP = 2;
		public const int BOTTOM = 3;
	}
}
