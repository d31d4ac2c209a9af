/*
 * Declares the calls through which a board's changes reach a listener, for one piece or a whole
 * PieceSet, plus catch-up, reconfigure and listening controls; BoardView implements them and
 * relays most of them on.
 */
namespace drasalix.chess {
	/// <summary>
	/// Told of every change of a board.
	/// </summary>
	public interface BoardListener {
		void boardAddPiece(Piece piece);
		void boardAddPieces(PieceSet set);
		void boardBlockTillPaint();
		void boardCatchupNow();
		void boardDeselectPiece(Piece piece);
		void boardDeselectPieces(PieceSet set);
		void boardHidePiece(Piece piece);
		void boardHidePieces(PieceSet set);
		void boardReconfigure();
		void boardRemovePiece(Piece piece);
		void boardRemovePieces(PieceSet set);
		void boardRestartListening();
		void boardSelectPiece(Piece piece);
		void boardSelectPieces(PieceSet set);
		void boardShowPiece(Piece piece);
		void boardShowPieces(PieceSet set);
		void boardSuspendListening();
	}
}
