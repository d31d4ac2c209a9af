namespace drasalix.helix.core {
	/// <summary>
	/// The width (6) or height (7) of a connected object, and the justify group it belongs to.
	/// </summary>
	public class InternalConnection : Connection {
		JustifyGroup justifyGroup;

		public InternalConnection(ConnectedObject owner, int direction) : base(owner, direction) {
		}

		public JustifyGroup getJustifyGroup() {
			return justifyGroup;
		}

		internal void setJustifyGroup(JustifyGroup justifyGroup) {
			this.justifyGroup = justifyGroup;
		}

		public override int getMinimumLength() {
			return owner.getMinimumLength(getType());
		}
	}
}
