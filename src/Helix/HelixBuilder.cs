using drasalix.helix.core;

namespace drasalix.helix {
	/// <summary>
	/// The editing operations of the connection editor on a helix: tying an edge to a side of
	/// another object or to the border. The connection keeps its kind.
	/// </summary>
	public class HelixBuilder {
		Helix helix;

		public HelixBuilder(Helix helix) {
			this.helix = helix;
		}

		/// <summary>
		/// Ties the owner's side to the target's side; both sides must lie across the same axis,
		/// and a bar can only be reached across its line.
		/// </summary>
		public void connect(ConnectedObject owner, int side, ConnectedObject target, int targetSide) {
			if ((side < 2) != (targetSide < 2)) {
				throw new HelixRuntimeException("A side can only be connected to a side along the same axis");
			}
			if (target.isBar() && ((HelixBar)target.getObject()).isHorizontal() == (side < 2)) {
				throw new HelixRuntimeException("A guide can only be connected across its line");
			}
			owner.getExternalConnection(side).connectTo(target, targetSide);
		}

		/// <summary>
		/// Ties the owner's side to a side of the border.
		/// </summary>
		public void disconnect(ConnectedObject owner, int side, int borderSide) {
			owner.getExternalConnection(side).connectToBorder(borderSide);
		}
	}
}
