namespace drasalix.helix {
	/// <summary>
	/// The editing operations of the connection editor on a helix.
	/// </summary>
	public class HelixBuilder {
		Helix helix;

		public HelixBuilder(Helix helix) {
			this.helix = helix;
		}
	}
}
