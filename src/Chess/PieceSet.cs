using System.Collections;

namespace drasalix.chess {
	/// <summary>
	/// A set of pieces in the order they joined it.
	/// </summary>
	public class PieceSet {
		ArrayList pieces = new ArrayList();

		public bool add(Piece piece) {
			if (pieces.Contains(piece)) {
				return false;
			}
			pieces.Add(piece);
			return true;
		}

		public bool remove(Piece piece) {
			if (!pieces.Contains(piece)) {
				return false;
			}
			pieces.Remove(piece);
			return true;
		}

		/// <summary>
		/// Iterates over the pieces as they are now, so the set may change meanwhile.
		/// </summary>
		public PieceSetIterator iterator() {
			return new PieceSetIterator(new ArrayList(pieces));
		}
	}

	public class PieceSetIterator {
		ArrayList pieces;
		int index;

		internal PieceSetIterator(ArrayList pieces) {
			this.pieces = pieces;
		}

		public bool hasNext() {
			return index < pieces.Count;
		}

		public object next() {
			return pieces[index++];
		}
	}
}
