namespace drasalix.helix.core {
	/// <summary>
	/// One connection of a connected object: an edge (ExternalConnection) or a size
	/// (InternalConnection). The length type says what the connection rests at: its preferred
	/// length, its minimum or its own length. A stretchy connection takes a share of the slack,
	/// in proportion to its flexibility (0 counts as 1).
	/// </summary>
	public abstract class Connection {
		public const int PREFERRED_LENGTH = 0;
		public const int MINIMUM_LENGTH = 1;
		public const int FIXED_LENGTH = 2;

		protected ConnectedObject owner;
		int type;
		int length;
		int lengthType = PREFERRED_LENGTH;
		bool stretchy;
		bool locked;
		int flexibility;

		protected Connection(ConnectedObject owner, int type) {
			this.owner = owner;
			this.type = type;
		}

		public ConnectedObject getOwner() {
			return owner;
		}

		/// <summary>
		/// 0 left, 1 right, 2 top, 3 bottom, 6 width, 7 height.
		/// </summary>
		public int getType() {
			return type;
		}

		public bool isHorizontal() {
			return type == 0 || type == 1 || type == AnchorDirection.HORIZONTAL;
		}

		public int getLength() {
			return length;
		}

		public void setLength(int length) {
			this.length = length;
		}

		public void setLengthType(int lengthType) {
			if (lengthType < PREFERRED_LENGTH || lengthType > FIXED_LENGTH) {
				throw new drasalix.helix.HelixRuntimeException("Unknown length type " + lengthType);
			}
			this.lengthType = lengthType;
		}

		public bool isFixedLength() {
			return lengthType == FIXED_LENGTH;
		}

		public bool isMinimumLength() {
			return lengthType == MINIMUM_LENGTH;
		}

		public bool isPreferredLength() {
			return lengthType == PREFERRED_LENGTH;
		}

		public bool isStretchy() {
			return stretchy;
		}

		public void setStretchy(bool stretchy) {
			this.stretchy = stretchy;
		}

		public bool isLocked() {
			return locked;
		}

		public void setLocked(bool locked) {
			this.locked = locked;
		}

		public int getFlexibility() {
			return flexibility;
		}

		public void setFlexibility(int flexibility) {
			this.flexibility = flexibility;
		}

		public int getPreferredLength() {
			return owner.getPreferredLength(type);
		}

		/// <summary>
		/// The length the connection rests at: its own length (fixed type), the preferred length
		/// or the minimum.
		/// </summary>
		public abstract int getMinimumLength();

		public int getRestLength() {
			if (isFixedLength()) {
				return length;
			} else if (isMinimumLength()) {
				return getMinimumLength();
			}
			return getPreferredLength();
		}

		public void copyFrom(Connection connection) {
			length = connection.length;
			lengthType = connection.lengthType;
			stretchy = connection.stretchy;
			locked = connection.locked;
			flexibility = connection.flexibility;
		}
	}
}
