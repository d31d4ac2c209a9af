/*
 * Tests a board of two layers, lower added before upper, seen through a BoardView drawn on a
 * Surface whose listener is a Recorder. Each test adds Box pieces, then drives the view with mouse
 * events or paints it. It checks what reaches the pieces, the listener, the cursor and the pixels.
 * xUnit builds a fresh instance for each test, so the board, layers and recorder start empty every
 * time.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using drasalix.chess;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using Xunit;
using Point = drasalix.chess.geom.Point;

namespace RapidLayout.Tests {
	/// <summary>
	/// A box that fills itself and records the mouse it gets.
	/// </summary>
	class Box : Piece {
		internal Rectangle2D box;
		/// <summary>
		/// Each mouse call appends a line such as "pressed 15,15", in the coordinates the piece
		/// receives, so a test can compare the whole sequence.
		/// </summary>
		internal ArrayList events = new ArrayList();

		internal Box(int x, int y, int width, int height) {
			box = new Rectangle2D(x, y, width, height);
		}

		public override Rectangle2D getBoundingBox() {
			return box;
		}

		public override void paint(CGraphics graphics) {
			graphics.setColor(new CColor(Color.Red));
			graphics.fillRect((int)box.getX(), (int)box.getY(), (int)box.getWidth(), (int)box.getHeight());
		}

		public override CCursor getCursor(Point point) {
			return new CCursor(Cursors.Cross);
		}

		public override void mousePressed(MouseEvent e) {
			events.Add("pressed " + e.getX() + "," + e.getY());
		}

		public override void mouseDragged(MouseEvent e) {
			events.Add("dragged " + e.getX() + "," + e.getY());
		}

		public override void mouseReleased(MouseEvent e) {
			events.Add("released " + e.getX() + "," + e.getY());
		}

		public override void mouseClicked(MouseEvent e) {
			events.Add("clicked " + e.getClickCount());
		}
	}

	/// <summary>
	/// Stands where the designer's adorner would: keeps the cursor and the repaints.
	/// </summary>
	class Surface : BoardComponent {
		internal int repaints;

		internal Surface(BoardListener listener) : base(listener) {
		}

		/// <summary>
		/// A 200 by 100 surface, so a click at 150,80 lies inside it yet clear of every Box the
		/// tests add.
		/// </summary>
		public override Dimension getSize() {
			return new Dimension(200, 100);
		}

		public override void repaint(long tm, int x, int y, int width, int height) {
			repaints++;
		}
	}

	/// <summary>
	/// Records the selection calls it is told of.
	/// </summary>
	class Recorder : BoardListener {
		/// <summary>
		/// Only select, deselect, hide and catchup are recorded; the other listener calls are
		/// ignored, so the assertions see just those four.
		/// </summary>
		internal ArrayList calls = new ArrayList();

		public void boardAddPiece(Piece piece) { }
		public void boardAddPieces(PieceSet set) { }
		public void boardBlockTillPaint() { }
		public void boardCatchupNow() { calls.Add("catchup"); }
		public void boardDeselectPiece(Piece piece) { calls.Add("deselect"); }
		public void boardDeselectPieces(PieceSet set) { }
		public void boardHidePiece(Piece piece) { calls.Add("hide"); }
		public void boardHidePieces(PieceSet set) { }
		public void boardReconfigure() { }
		public void boardRemovePiece(Piece piece) { }
		public void boardRemovePieces(PieceSet set) { }
		public void boardRestartListening() { }
		public void boardSelectPiece(Piece piece) { calls.Add("select"); }
		public void boardSelectPieces(PieceSet set) { }
		public void boardShowPiece(Piece piece) { }
		public void boardShowPieces(PieceSet set) { }
		public void boardSuspendListening() { }
	}

	public class BoardTests {
		Board board = new Board();
		BoardLayer lower = new BoardLayer(new LinkedListPieceStore());
		BoardLayer upper = new BoardLayer(new LinkedListPieceStore());
		Recorder recorder = new Recorder();
		Surface surface;
		BoardView view;

		public BoardTests() {
			surface = new Surface(recorder);
			view = new BoardView(surface);
			board.addLayer(lower);
			board.addLayer(upper);
			view.setBoard(board);
			view.enterSelectMode();
		}

		static MouseEvent at(int x, int y, int clickCount) {
			// Builds an event at x,y with the given click count; the first two arguments and the
			// last stay fixed.
			return new MouseEvent(0, 0, x, y, clickCount, false);
		}

		[Fact]
		public void SelectionReachesTheListenerAtOnceOrWhenSuspendedOnlyAfterInforming() {
			Box box = new Box(10, 10, 20, 20);
			lower.addPiece(box);
			box.select();
			Assert.Equal(new object[] { "select" }, recorder.calls.ToArray());
			// While informing is suspended, the deselect and hide reach the board at once, as the
			// empty selection shows. The recorder still holds only the first select.
			board.suspendInformingListeners();
			box.deselect();
			box.hide();
			Assert.Single(recorder.calls);
			Assert.False(board.getSelection().iterator().hasNext());
			board.informListeners();
			// informListeners replays the held calls in order and ends with a catchup.
			Assert.Equal(new object[] { "select", "deselect", "hide", "catchup" }, recorder.calls.ToArray());
			board.suspendInformingListeners();
			box.select();
			// The -1 overload also delivers the held select, and by then repaints have reached the
			// surface.
			board.informListeners(-1);
			Assert.Equal("select", recorder.calls[recorder.calls.Count - 1]);
			Assert.True(surface.repaints > 0);
		}

		[Fact]
		public void PressDragAndReleaseReachThePieceAndAClickOnNothingClearsTheSelection() {
			Box box = new Box(10, 10, 20, 20);
			lower.addPiece(box);
			view.mousePressed(at(15, 15, 0));
			// The drag ends at 40,50, outside the box's 10 to 30 range, yet it still reaches the
			// box that was pressed.
			view.mouseDragged(at(40, 50, 0));
			view.mouseReleased(at(40, 50, 1));
			Assert.Equal(new object[] { "pressed 15,15", "dragged 40,50", "released 40,50" }, box.events.ToArray());
			box.events.Clear();
			view.mousePressed(at(12, 12, 0));
			// A release with click count 1 also yields "clicked 1", and the explicit click with
			// count 2 follows as "clicked 2".
			view.mouseReleased(at(12, 12, 1));
			view.mouseClicked(at(12, 12, 2));
			Assert.Equal(new object[] { "pressed 12,12", "released 12,12", "clicked 1", "clicked 2" }, box.events.ToArray());
			box.select();
			// The point 150,80 hits no piece, so the click clears the selection.
			view.mouseClicked(at(150, 80, 1));
			Assert.False(box.isSelected());
			Assert.False(board.getSelection().iterator().hasNext());
		}

		[Fact]
		public void HitTestingHonoursTheLayerTransformAndTheTopLayerWins() {
			Box below = new Box(0, 0, 50, 50);
			Box above = new Box(0, 0, 20, 20);
			lower.addPiece(below);
			upper.addPiece(above);
			AffineTransform shift = new AffineTransform();
			shift.translate(30, 30);
			upper.setAdditionalTransform(new BoardTransform(shift));
			// Upper is shifted by 30,30, so above covers 30 to 50. The point 35,35 reaches it as
			// 5,5 in its own coordinates, and below, which also covers 35,35, gets nothing.
			view.mousePressed(at(35, 35, 0));
			Assert.Equal(new object[] { "pressed 5,5" }, above.events.ToArray());
			// The point 10,10 lies outside the shifted above, so below gets it unchanged.
			view.mousePressed(at(10, 10, 0));
			Assert.Equal(new object[] { "pressed 10,10" }, below.events.ToArray());
		}

		[Fact]
		public void CursorIsThePiecesOverItAndAnArrowOffIt() {
			lower.addPiece(new Box(10, 10, 20, 20));
			view.mouseHitTest(at(20, 20, 0));
			Assert.Equal(Cursors.Cross, surface.getCursor().get());
			view.mouseHitTest(at(100, 20, 0));
			// Off every piece, the cursor falls back to an arrow.
			Assert.Equal(Cursors.Arrow, surface.getCursor().get());
		}

		[Fact]
		public void PaintingDrawsAShownPieceAndSkipsAHiddenOne() {
			Box shown = new Box(10, 10, 20, 20);
			Box hidden = new Box(50, 10, 20, 20);
			lower.addPiece(shown);
			lower.addPiece(hidden);
			hidden.hide();
			AffineTransform shift = new AffineTransform();
			shift.translate(5, 0);
			// The 5 pixel shift draws shown at x 15 to 35, so x 20 is red and x 12 is white.
			// Hidden would cover 55 to 75 but is skipped, leaving x 60 white.
			view.setTransform(shift);
			using (Bitmap bitmap = new Bitmap(100, 50))
			using (Graphics graphics = Graphics.FromImage(bitmap)) {
				graphics.Clear(Color.White);
				CGraphics cgraphics = new CGraphics(graphics);
				CGraphicsState state = cgraphics.save();
				view.paint(cgraphics);
				cgraphics.restore(state);
				// Drawn after restore, this pixel must land at 0,0, which checks that the view's
				// shift did not stay on the graphics.
				graphics.FillRectangle(Brushes.Blue, 0, 0, 1, 1);
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(12, 20).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(60, 20).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
			}
		}
	}
}
