/*
 * Maps layer coordinates to view coordinates by composing the view's translation with each layer's
 * extra transform, and inverts that composition to map mouse points back. While listening is
 * suspended, board calls are dropped rather than queued, and boardUnsuspendListening repaints
 * everything instead. A press records the piece, the point and a drag flag that mouseDragged and
 * mouseReleased then read, so mouse calls are expected in press, drag, release order.
 */
using System.Collections;
using System.Windows.Forms;
using drasalix.chess.geom;
using drasalix.chess.mouse;

namespace drasalix.chess.graphics {
	/// <summary>
	/// Shows a board on a BoardComponent: paints its layers in order through their transforms,
	/// finds the piece under the mouse (top layer first), sets the component's cursor and, in
	/// select mode, hands the mouse to that piece. It listens to its board, passes every change on
	/// to the component's listener and has the component repaint what changed.
	/// </summary>
	public class BoardView : BoardListener {

		BoardComponent component;
		Board board;
		/// <summary>
		/// The view's translation, applied before each layer's own; it starts as the identity.
		/// </summary>
		AffineTransform transform = new AffineTransform();
		CColor background;
		bool doubleBuffering;
		bool selectMode;
		bool listeningSuspended;
		/// <summary>
		/// These three fields hold one press-to-release gesture, and mouseReleased clears all of
		/// them.
		/// </summary>
		Piece pressed;
		Point pressPoint;
		bool dragged;

		public BoardView(BoardComponent component) {
			this.component = component;
		}

		public Board getBoard() {
			return board;
		}

		/// <summary>
		/// Moves this view's listener registration from the old board to the new one, so only one
		/// board drives it. Null leaves the view detached, and paint then shows only the
		/// background.
		/// </summary>
		public void setBoard(Board board) {
			if (this.board != null) {
				this.board.removeBoardListener(this);
			}
			this.board = board;
			if (board != null) {
				board.addBoardListener(this);
			}
			repaintAll();
		}

		public void setTransform(AffineTransform transform) {
			this.transform = transform;
			repaintAll();
		}

		public void setBackground(CColor background) {
			this.background = background;
		}

		public void setDoubleBuffering(bool doubleBuffering) {
			this.doubleBuffering = doubleBuffering;
		}

		public void enterSelectMode() {
			selectMode = true;
		}

		/// <summary>
		/// The background covers the component's full size unless it is missing or has alpha zero.
		/// Each layer is drawn between save and restore so its transforms don't pile onto the next
		/// layer's, and pieces paint bottom first so later ones land on top.
		/// </summary>
		public void paint(CGraphics graphics) {
			if (background != null && !background.isTransparent()) {
				Dimension size = component.getSize();
				graphics.setColor(background);
				graphics.fillRect(0, 0, size.width, size.height);
			}
			if (board == null) {
				return;
			}
			foreach (BoardLayer layer in board.getLayers()) {
				CGraphicsState state = graphics.save();
				graphics.transform(transform);
				graphics.transform(layer.getAdditionalTransform().getTransform());
				foreach (Piece piece in layer.getPieces()) {
					if (piece.isShown()) {
						piece.paint(graphics);
					}
				}
				graphics.restore(state);
			}
		}

		/// <summary>
		/// A copy is made first so concatenate leaves the view's own transform alone. For example,
		/// view (10,0) and layer (5,5) compose to (15,5); the inverse (-15,-5) takes view point
		/// (20,20) to layer point (5,15).
		/// </summary>
		AffineTransform toLayer(BoardLayer layer) {
			AffineTransform toView = new AffineTransform(transform);
			toView.concatenate(layer.getAdditionalTransform().getTransform());
			return toView.createInverse();
		}

		/// <summary>
		/// The shown piece under the point, top layer and last piece first.
		/// </summary>
		Piece pieceAt(Point point) {
			if (board == null) {
				return null;
			}
			ArrayList layers = board.getLayers();
			// Reverse order mirrors paint order, so whatever is painted on top is hit first.
			for (int i = layers.Count - 1; i >= 0; i--) {
				BoardLayer layer = (BoardLayer)layers[i];
				Point local = toLayer(layer).transform(point);
				ArrayList pieces = layer.getPieces();
				for (int j = pieces.Count - 1; j >= 0; j--) {
					Piece piece = (Piece)pieces[j];
					if (piece.isShown() && piece.contains(local)) {
						return piece;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the event at its point in the piece's layer coordinates. The piece must have a
		/// layer: callers either check for one or take the piece from pieceAt.
		/// </summary>
		MouseEvent local(MouseEvent e, Piece piece) {
			return e.at(toLayer(piece.getLayer()).transform(e.getPoint()));
		}

		/// <summary>
		/// Sets the component's cursor: the piece's, or an arrow where no piece is.
		/// </summary>
		public void mouseHitTest(MouseEvent e) {
			Piece piece = pieceAt(e.getPoint());
			if (piece == null) {
				component.setCursor(new CCursor(Cursors.Arrow));
			} else {
				component.setCursor(piece.getCursor(local(e, piece).getPoint()));
			}
		}

		public void mouseMoved(MouseEvent e) {
			mouseHitTest(e);
		}

		public void mouseEntered(MouseEvent e) {
			mouseHitTest(e);
		}

		public void mouseExited(MouseEvent e) {
			component.setCursor(new CCursor(Cursors.Arrow));
		}

		public void mousePressed(MouseEvent e) {
			if (!selectMode) {
				return;
			}
			pressed = pieceAt(e.getPoint());
			pressPoint = e.getPoint();
			dragged = false;
			if (pressed != null) {
				pressed.mousePressed(local(e, pressed));
			}
		}

		public void mouseDragged(MouseEvent e) {
			if (!selectMode) {
				return;
			}
			// dragged is only ever switched on here, so once isDragFrom holds, the release will
			// not count as a click.
			if (e.isDragFrom(pressPoint)) {
				dragged = true;
			}
			// The pressed piece may have left its layer since the press; if so, it gets no more
			// events.
			if (pressed != null && pressed.getLayer() != null) {
				pressed.mouseDragged(local(e, pressed));
			}
		}

		/// <summary>
		/// A release where the mouse was pressed, with no drag between, is also a click.
		/// </summary>
		public void mouseReleased(MouseEvent e) {
			if (!selectMode) {
				return;
			}
			// click is taken from dragged before the reset. A press with no drag yields
			// mouseReleased, then mouseClicked.
			Piece piece = pressed;
			bool click = !dragged;
			pressed = null;
			pressPoint = null;
			dragged = false;
			if (piece != null && piece.getLayer() != null) {
				piece.mouseReleased(local(e, piece));
			}
			if (click) {
				// The click hit-tests the release point afresh, so it may reach a different piece
				// than the one pressed, or clear the selection.
				mouseClicked(e);
			}
		}

		/// <summary>
		/// Passes the click, with its click count, to the piece under the mouse; a click on empty
		/// board clears the selection.
		/// </summary>
		public void mouseClicked(MouseEvent e) {
			if (!selectMode) {
				return;
			}
			Piece piece = pieceAt(e.getPoint());
			if (piece != null) {
				piece.mouseClicked(local(e, piece));
			} else if (board != null) {
				board.clearSelection();
			}
		}

		public void boardSuspendListening() {
			listeningSuspended = true;
		}

		public void boardUnsuspendListening() {
			listeningSuspended = false;
			// Changes dropped while suspended are never replayed, so a full repaint brings the
			// picture back in line with the board.
			repaintAll();
		}

		void repaintAll() {
			Dimension size = component.getSize();
			component.repaint(0, 0, 0, size.width, size.height);
		}

		/// <summary>
		/// Repaints the piece's box in view coordinates, with a margin of 2 pixels before and 3
		/// after. For example, box (10,10,20,20) under translation (5,0) repaints from (13,8) at 25
		/// by 25. A piece without a layer gets a full repaint.
		/// </summary>
		void repaint(Piece piece) {
			if (piece.getLayer() == null) {
				repaintAll();
				return;
			}
			Rectangle2D box = piece.getBoundingBox();
			AffineTransform toView = new AffineTransform(transform);
			toView.concatenate(piece.getLayer().getAdditionalTransform().getTransform());
			Point corner = toView.transform(new Point((int)box.getX(), (int)box.getY()));
			component.repaint(0, corner.x - 2, corner.y - 2, (int)box.getWidth() + 5, (int)box.getHeight() + 5);
		}

		/// <summary>
		/// While listening is suspended this is null, so each board call below neither relays nor
		/// repaints.
		/// </summary>
		BoardListener listener() {
			return listeningSuspended ? null : component.getListener();
		}

		public void boardAddPiece(Piece piece) {
			if (listener() != null) {
				listener().boardAddPiece(piece);
				repaint(piece);
			}
		}

		public void boardAddPieces(PieceSet set) {
			if (listener() != null) {
				listener().boardAddPieces(set);
				repaintAll();
			}
		}

		public void boardBlockTillPaint() {
			if (listener() != null) {
				listener().boardBlockTillPaint();
			}
		}

		public void boardCatchupNow() {
			if (listener() != null) {
				listener().boardCatchupNow();
				repaintAll();
			}
		}

		public void boardDeselectPiece(Piece piece) {
			if (listener() != null) {
				listener().boardDeselectPiece(piece);
				repaint(piece);
			}
		}

		public void boardDeselectPieces(PieceSet set) {
			if (listener() != null) {
				listener().boardDeselectPieces(set);
				repaintAll();
			}
		}

		public void boardHidePiece(Piece piece) {
			if (listener() != null) {
				listener().boardHidePiece(piece);
				repaint(piece);
			}
		}

		public void boardHidePieces(PieceSet set) {
			if (listener() != null) {
				listener().boardHidePieces(set);
				repaintAll();
			}
		}

		public void boardReconfigure() {
			if (listener() != null) {
				listener().boardReconfigure();
				repaintAll();
			}
		}

		public void boardRemovePiece(Piece piece) {
			if (listener() != null) {
				listener().boardRemovePiece(piece);
				repaintAll();
			}
		}

		public void boardRemovePieces(PieceSet set) {
			if (listener() != null) {
				listener().boardRemovePieces(set);
				repaintAll();
			}
		}

		public void boardRestartListening() {
			if (listener() != null) {
				listener().boardRestartListening();
			}
		}

		public void boardSelectPiece(Piece piece) {
			if (listener() != null) {
				listener().boardSelectPiece(piece);
				repaint(piece);
			}
		}

		public void boardSelectPieces(PieceSet set) {
			if (listener() != null) {
				listener().boardSelectPieces(set);
				repaintAll();
			}
		}

		public void boardShowPiece(Piece piece) {
			if (listener() != null) {
				listener().boardShowPiece(piece);
				repaint(piece);
			}
		}

		public void boardShowPieces(PieceSet set) {
			if (listener() != null) {
				listener().boardShowPieces(set);
				repaintAll();
			}
		}
	}
}
