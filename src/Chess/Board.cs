using System.Collections;

namespace drasalix.chess {
	/// <summary>
	/// Layers of pieces and a selection. Each change is told to the listeners: at once, or, while
	/// suspendInformingListeners() is in force, when informListeners() delivers the queue.
	/// </summary>
	public class Board {
		delegate void Change(BoardListener listener);

		ArrayList layers = new ArrayList();
		PieceSet selection = new PieceSet();
		ArrayList listeners = new ArrayList();
		ArrayList queue = new ArrayList();
		bool suspended;

		public void addLayer(BoardLayer layer) {
			layers.Add(layer);
			layer.setBoard(this);
		}

		public ArrayList getLayers() {
			return new ArrayList(layers);
		}

		public PieceSet getSelection() {
			return selection;
		}

		public void clearSelection() {
			PieceSetIterator iterator = selection.iterator();
			while (iterator.hasNext()) {
				((Piece)iterator.next()).deselect();
			}
		}

		public void addBoardListener(BoardListener listener) {
			listeners.Add(listener);
		}

		public void removeBoardListener(BoardListener listener) {
			listeners.Remove(listener);
		}

		public void suspendInformingListeners() {
			suspended = true;
		}

		/// <summary>
		/// Delivers what was queued and has the listeners repaint at once.
		/// </summary>
		public void informListeners() {
			informListeners(0);
		}

		/// <summary>
		/// Delivers what was queued; a negative delay leaves out the immediate repaint.
		/// </summary>
		public void informListeners(int delay) {
			suspended = false;
			ArrayList changes = new ArrayList(queue);
			queue.Clear();
			foreach (Change change in changes) {
				tellAll(change);
			}
			if (delay >= 0) {
				tellAll(delegate(BoardListener listener) { listener.boardCatchupNow(); });
			}
		}

		public void reconfigure() {
			tell(delegate(BoardListener listener) { listener.boardReconfigure(); });
		}

		void tell(Change change) {
			if (suspended) {
				queue.Add(change);
			} else {
				tellAll(change);
			}
		}

		void tellAll(Change change) {
			foreach (BoardListener listener in new ArrayList(listeners)) {
				change(listener);
			}
		}

		internal void pieceAdded(Piece piece) {
			tell(delegate(BoardListener listener) { listener.boardAddPiece(piece); });
		}

		internal void pieceRemoved(Piece piece) {
			selection.remove(piece);
			tell(delegate(BoardListener listener) { listener.boardRemovePiece(piece); });
		}

		internal void pieceSelected(Piece piece) {
			if (selection.add(piece)) {
				tell(delegate(BoardListener listener) { listener.boardSelectPiece(piece); });
			}
		}

		internal void pieceDeselected(Piece piece) {
			if (selection.remove(piece)) {
				tell(delegate(BoardListener listener) { listener.boardDeselectPiece(piece); });
			}
		}

		internal void pieceShown(Piece piece, bool shown) {
			if (shown) {
				tell(delegate(BoardListener listener) { listener.boardShowPiece(piece); });
			} else {
				tell(delegate(BoardListener listener) { listener.boardHidePiece(piece); });
			}
		}
	}
}
