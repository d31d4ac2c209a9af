using System.Drawing;
using drasalix.chess.graphics;

namespace drasalix.felix {
	/// <summary>
	/// The colours of the connection editor.
	/// </summary>
	public class Colors {
		/// <summary>
		/// Transparent, so the form shows through the designer's adorner.
		/// </summary>
		public static CColor background() {
			return new CColor(Color.Transparent);
		}

		internal static CColor connection() {
			return new CColor(Color.FromArgb(0, 90, 200));
		}

		internal static CColor editing() {
			return new CColor(Color.FromArgb(230, 120, 0));
		}

		internal static CColor error() {
			return new CColor(Color.Red);
		}

		internal static CColor rim() {
			return new CColor(Color.FromArgb(120, 120, 120));
		}

		internal static CColor justify() {
			return new CColor(Color.FromArgb(0, 150, 60));
		}
	}
}
