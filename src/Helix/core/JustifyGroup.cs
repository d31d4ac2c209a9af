using System.Collections;

namespace drasalix.helix.core {
	/// <summary>
	/// Components whose widths (direction 6) or heights (direction 7) are justified together:
	/// every member gets a cell the size of the largest member. JUSTIFIED fills the cell; the
	/// other types keep the member's own size at the start, end or middle of its cell.
	/// </summary>
	public class JustifyGroup {
		public const int RIGHT_JUSTIFIED = 20;
		public const int LEFT_JUSTIFIED = 21;
		public const int WIDEST_RIGHT_JUSTIFIED = 22;
		public const int WIDEST_LEFT_JUSTIFIED = 23;
		public const int CENTER_JUSTIFIED = 24;
		public const int JUSTIFIED = 25;

		int direction;
		int type;
		ArrayList members = new ArrayList();

		internal JustifyGroup(int direction, int type) {
			this.direction = direction;
			setType(type);
		}

		public int getDirection() {
			return direction;
		}

		public bool isWidth() {
			return direction == AnchorDirection.HORIZONTAL;
		}

		public int getType() {
			return type;
		}

		public void setType(int type) {
			if (type < RIGHT_JUSTIFIED || type > JUSTIFIED) {
				throw new drasalix.helix.HelixRuntimeException("Unknown justify type " + type);
			}
			this.type = type;
		}

		public ICollection getMembers() {
			return members;
		}

		/// <summary>
		/// A member leaves the group it had in this direction.
		/// </summary>
		public void add(ConnectedObject member) {
			InternalConnection size = member.getInternalConnection(direction);
			if (size.getJustifyGroup() == this) {
				return;
			}
			if (size.getJustifyGroup() != null) {
				size.getJustifyGroup().remove(member);
			}
			members.Add(member);
			size.setJustifyGroup(this);
		}

		public void remove(ConnectedObject member) {
			members.Remove(member);
			InternalConnection size = member.getInternalConnection(direction);
			if (size.getJustifyGroup() == this) {
				size.setJustifyGroup(null);
			}
		}

		public void clear() {
			foreach (ConnectedObject member in new ArrayList(members)) {
				remove(member);
			}
		}

		/// <summary>
		/// The cell: the largest member's length (fixed type) or preferred size.
		/// </summary>
		internal int getCellSize() {
			int cell = 0;
			foreach (ConnectedObject member in members) {
				if (!member.isCollapsed()) {
					cell = System.Math.Max(cell, getOwnSize(member));
				}
			}
			return cell;
		}

		internal int getOwnSize(ConnectedObject member) {
			InternalConnection size = member.getInternalConnection(direction);
			return size.isFixedLength() ? size.getLength() : size.getPreferredLength();
		}

		/// <summary>
		/// Where a member of the given size stands in its cell: 0 at the start, 1 at the end,
		/// 0.5 in the middle.
		/// </summary>
		internal double getPlacement() {
			switch (type) {
				case RIGHT_JUSTIFIED:
				case WIDEST_RIGHT_JUSTIFIED:
					return 1;
				case CENTER_JUSTIFIED:
					return 0.5;
				default:
					return 0;
			}
		}
	}
}
