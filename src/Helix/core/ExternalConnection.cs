namespace drasalix.helix.core {
	/// <summary>
	/// An edge of a connected object, tied to a side of another object or, when that object is
	/// null, to a side of the border. A baseline connection puts the text baselines of the two
	/// components level.
	/// </summary>
	public class ExternalConnection : Connection {
		ConnectedObject target;
		int connectionSide;
		bool baseline;

		public ExternalConnection(ConnectedObject owner, int side) : base(owner, side) {
			connectionSide = side;
		}

		public ConnectedObject getConnectToObject() {
			return target;
		}

		public int getConnectionSide() {
			return connectionSide;
		}

		public void connectTo(ConnectedObject target, int side) {
			if (target == owner) {
				throw new drasalix.helix.HelixRuntimeException("An object cannot be connected to itself");
			}
			this.target = target;
			connectionSide = side;
		}

		public void connectToBorder(int side) {
			target = null;
			connectionSide = side;
		}

		public bool isBaseline() {
			return baseline;
		}

		public void setBaseline(bool baseline) {
			this.baseline = baseline;
		}

		public override int getMinimumLength() {
			return getLength();
		}
	}
}
