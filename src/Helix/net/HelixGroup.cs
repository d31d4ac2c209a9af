using System.Windows.Forms;
using drasalix.helix.core;

namespace drasalix.helix.net {
	/// <summary>
	/// Controls of a layout arranged in a grid of rows and columns. connect() ties each member to
	/// its neighbours and the outer members to the border; the kind of each category of those
	/// connections is then set with preferred, spring or fix.
	/// </summary>
	public class HelixGroup {
		public const int GAPS = 12;
		public const int TRAILING_EDGES = 13;
		public const int LEADING_EDGES = 14;

		HelixNetLayout layout;
		Control[] controls;
		int columns;

		public HelixGroup(HelixNetLayout layout, params Control[] controls) {
			this.layout = layout;
			this.controls = controls;
			columns = controls.Length;
		}

		public void setColumns(int columns) {
			this.columns = columns;
		}

		public void connect() {
			for (int i = 0; i < controls.Length; i++) {
				ConnectedObject member = layout.add(controls[i]);
				int column = i % columns;
				connect(member, 0, column == 0 ? -1 : i - 1);
				connect(member, 1, column == columns - 1 || i == controls.Length - 1 ? -1 : i + 1);
				connect(member, 2, i < columns ? -1 : i - columns);
				connect(member, 3, i + columns >= controls.Length ? -1 : i + columns);
			}
		}

		void connect(ConnectedObject member, int side, int neighbour) {
			ExternalConnection connection = member.getExternalConnection(side);
			if (neighbour < 0) {
				connection.connectToBorder(side);
			} else {
				connection.connectTo(layout.add(controls[neighbour]), side ^ 1);
			}
			connection.setLengthType(Connection.PREFERRED_LENGTH);
			connection.setStretchy(false);
		}

		public void preferred(int category) {
			foreach (Connection connection in getConnections(category)) {
				connection.setLengthType(Connection.PREFERRED_LENGTH);
				connection.setStretchy(false);
			}
		}

		public void spring(int category) {
			foreach (Connection connection in getConnections(category)) {
				connection.setLengthType(Connection.FIXED_LENGTH);
				connection.setLength(0);
				connection.setStretchy(true);
			}
		}

		public void fix(int category, int length) {
			foreach (Connection connection in getConnections(category)) {
				connection.setLengthType(Connection.FIXED_LENGTH);
				connection.setLength(length);
				connection.setStretchy(false);
			}
		}

		/// <summary>
		/// 12 the gaps between members, 13 the trailing edges of the last row and column, 14 the
		/// leading edges of the first.
		/// </summary>
		System.Collections.ArrayList getConnections(int category) {
			System.Collections.ArrayList connections = new System.Collections.ArrayList();
			foreach (Control control in controls) {
				ConnectedObject member = layout.add(control);
				for (int side = 0; side < 4; side++) {
					ExternalConnection connection = member.getExternalConnection(side);
					int kind = connection.getConnectToObject() != null ? GAPS : side % 2 == 0 ? LEADING_EDGES : TRAILING_EDGES;
					if (kind == category) {
						connections.Add(connection);
					}
				}
			}
			return connections;
		}
	}
}
