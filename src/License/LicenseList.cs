using System.Collections;

namespace Drasalix.License
{
	/// <summary>
	/// Holds a list of licenses.
	/// </summary>
	internal class LicenseList
	{
		ArrayList list=new ArrayList();
		public LicenseList() {
		}
		/// <summary>
		/// Lets foreach iterate the list without implementing IEnumerable.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return list.GetEnumerator();
		}
		public void Add(DrasalixLicense license) {
			list.Add(license);
		}
	}
}
