using System.Collections;
using drasalix.helix.core;

namespace drasalix.helix {
	/// <summary>
	/// Read access to a helix's justify groups.
	/// </summary>
	public class HelixAccess {
		Helix helix;

		public HelixAccess(Helix helix) {
			this.helix = helix;
		}

		/// <summary>
		/// The groups that have members.
		/// </summary>
		public ICollection getJustifyGroups() {
			ArrayList groups = new ArrayList();
			foreach (JustifyGroup group in helix.getGroups()) {
				if (group.getMembers().Count > 0) {
					groups.Add(group);
				}
			}
			return groups;
		}
	}
}
