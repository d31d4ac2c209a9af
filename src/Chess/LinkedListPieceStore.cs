using System.Collections;
using System.Collections.Generic;

namespace drasalix.chess {
	/// <summary>
	/// The pieces of a layer, bottom first.
	/// </summary>
	public class LinkedListPieceStore {
		LinkedList<Piece> pieces = new LinkedList<Piece>();

		public void add(Piece piece) {
			if (!pieces.Contains(piece)) {
				pieces.AddLast(piece);
			}
		}

		public bool remove(Piece piece) {
			return pieces.Remove(piece);
		}

		public bool contains(Piece piece) {
			return pieces.Contains(piece);
		}

		/// <summary>
		/// The pieces as they are now, bottom first.
		/// </summary>
		public ArrayList getPieces() {
			return new ArrayList(pieces);
		}
	}
}
