/*
 * Keeps a layer's pieces in a LinkedListPieceStore and reports each change to the owning Board.
 * addPiece skips a piece the store already holds and removePiece skips one it lacks, so the board
 * hears of each real change only once.
 */
using System.Collections;

namespace drasalix.chess {
	/// <summary>
	/// A layer of a board: its pieces and the extra transform from the layer to the board.
	/// </summary>
	public class BoardLayer {
		LinkedListPieceStore store;
		Board board;
		BoardTransform transform = new BoardTransform(new drasalix.chess.geom.AffineTransform());

		public BoardLayer(LinkedListPieceStore store) {
			this.store = store;
		}

		public Board getBoard() {
			return board;
		}

		internal void setBoard(Board board) {
			this.board = board;
		}

		public ArrayList getPieces() {
			return store.getPieces();
		}

		public void addPiece(Piece piece) {
			if (store.contains(piece)) {
				return;
			}
			store.add(piece);
			piece.setLayer(this);
			if (board != null) {
				board.pieceAdded(piece);
			}
		}

		public void removePiece(Piece piece) {
			if (!store.remove(piece)) {
				return;
			}
			// The board is told while the piece still has its layer, so a listener can still map
			// the piece through that layer's transform.
			if (board != null) {
				board.pieceRemoved(piece);
			}
			piece.setLayer(null);
		}

		public void setAdditionalTransform(BoardTransform transform) {
			this.transform = transform;
			if (board != null) {
				board.reconfigure();
			}
		}

		public BoardTransform getAdditionalTransform() {
			return transform;
		}
	}
}
