/*
 * Drives the designer's board pieces through a BoardView with synthetic mouse events and checks
 * which editor calls they make and how the panel's helix changes. RecordingEditor implements
 * EditorInterface by logging each selection, click and transaction call as a string. It also runs
 * the helix layout itself and then refreshes every registered piece's box, so hit tests follow the
 * new bounds. The PieceTests constructor lays out two buttons and builds a ComponentPiece for
 * each, putting its rim and four side pieces on one board layer. The tests then click or drag at
 * coordinates taken from the buttons' bounds, and the last test drives a ConnectionDisplay
 * directly through its protected click handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.RapidLayout;
using drasalix.chess;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using drasalix.felix;
using drasalix.helix;
using drasalix.helix.net;
using java.util;
using Xunit;
using ConnectedObject = drasalix.helix.core.ConnectedObject;
using JustifyGroup = drasalix.helix.core.JustifyGroup;
using GeomPoint = drasalix.chess.geom.Point;

namespace RapidLayout.Tests {
	/// <summary>
	/// Stands in for the designer's editor: records the calls the pieces make and lays the
	/// panel's helix out where the editor would.
	/// </summary>
	class RecordingEditor : EditorInterface {
		internal RapidLayoutPanel panel;
		internal Helix helix;
		/// <summary>
		/// Log of editor calls in order; tests compare it with expected string lists, so the exact
		/// text of each entry matters.
		/// </summary>
		internal ArrayList calls = new ArrayList();
		/// <summary>
		/// Pieces that hit testing and box refresh can see; a piece placed on a board layer but not
		/// listed here is invisible to getClosestPiece, and the reverse also holds.
		/// </summary>
		internal ArrayList pieces = new ArrayList();
		HelixBuilder builder;

		internal RecordingEditor(RapidLayoutPanel panel) {
			this.panel = panel;
			// Uses the panel's own helix, so layouts run here move the real controls.
			helix = panel.Helix;
			builder = new HelixBuilder(helix);
		}

		/// <summary>
		/// The display rectangle, not the outer size, is the area that every layout and border
		/// choice here uses.
		/// </summary>
		Size size() { return panel.DisplayRectangle.Size; }
		void boxes() {
			// Only ComponentPiece and BarPiece are expected here; any other piece type would fail
			// the cast.
			foreach (Piece piece in pieces) {
				if (piece is ComponentPiece) ((ComponentPiece)piece).updateBox(); else ((BarPiece)piece).updateBox();
			}
		}
		/// <summary>
		/// Copies any collection into a java.util.Vector, the type the error getters have to
		/// return.
		/// </summary>
		static Vector vector(ICollection items) {
			Vector vector = new Vector();
			foreach (object item in items) vector.add(item);
			return vector;
		}

		public HelixBuilder getBuilder() { return builder; }
		public int getScrollPositionX() { return 0; }
		public int getScrollPositionY() { return 0; }
		public int getLayoutWidth() { return size().Width; }
		public int getLayoutHeight() { return size().Height; }
		public int getEditSide() { return BoardSide.NONE; }
		public Vector getHorizontalErrors() { return vector(helix.getHorizontalErrors()); }
		public Vector getVerticalErrors() { return vector(helix.getVerticalErrors()); }
		public bool isLocked(Component component) { return false; }
		/// <summary>
		/// Returns the first piece in list order whose area holds the point, not the nearest one,
		/// and ignores side; bars test with their own contains and other pieces with their bounding
		/// box.
		/// </summary>
		public Piece getClosestPiece(Piece exclude, int side, GeomPoint point) {
			foreach (Piece piece in pieces) {
				if (piece != exclude && (piece is BarPiece ? piece.contains(point) : piece.getBoundingBox().contains(point))) return piece;
			}
			return null;
		}
		public int getBorderSide(int side, GeomPoint point) {
			// Sides below 2 pick the nearer vertical border by x, the others pick the nearer
			// horizontal border by y. For example, y 190 in a 200-high area gives 190 < 10, which
			// is false, so the result is BOTTOM; a tie goes to RIGHT or BOTTOM.
			if (side < 2) return point.x < size().Width - point.x ? BoardSide.LEFT : BoardSide.RIGHT;
			return point.y < size().Height - point.y ? BoardSide.TOP : BoardSide.BOTTOM;
		}
		/// <summary>
		/// Runs the same first-hit search with nothing excluded and yields null when the hit is a
		/// bar.
		/// </summary>
		public ComponentPiece getTopPiece(GeomPoint point) { return getClosestPiece(null, 0, point) as ComponentPiece; }
		public void selectSide(ComponentPiece piece, int side) { calls.Add("selectSide " + side); }
		public void selectSide(BarPiece piece, int side) { calls.Add("selectSide bar " + side); }
		public void sideClicked(ComponentPiece piece, int side, GeomPoint point) { calls.Add("sideClicked " + piece.getComponent().getName() + " " + side); }
		public void sideClicked(BarPiece piece, int side, GeomPoint point) { calls.Add("sideClicked bar " + side); }
		public void justifyGroupClicked(JustifyGroup group, GeomPoint point) { calls.Add("justifyGroupClicked " + group.getType()); }
		public void designerSelectBar(HelixBar bar) { calls.Add("designerSelectBar"); }
		public void updateConnectionDisplay() { }
		public void startTransaction(string name, HComponent component) { calls.Add("start " + name); }
		public void endTransaction(HComponent component) { calls.Add("end"); }
		public void startTransaction(string name, BarPiece piece) { calls.Add("start " + name); }
		public void endTransaction(BarPiece piece) { calls.Add("end"); }
		public void cancelTransaction(string reason) { calls.Add("cancel " + reason); }
		public void startAlignerTransaction(string name) { calls.Add("start " + name); }
		public void endAlignerTransaction() { calls.Add("end"); }
		public void newJustifyGroup(HComponent first, HComponent second, int direction) {
			JustifyGroup group = helix.newJustifyGroup(direction, JustifyGroup.JUSTIFIED);
			group.add(helix.find(first));
			group.add(helix.find(second));
		}
		public void addToJustifyGroup(HComponent member, HComponent other, int direction) {
			helix.find(member).getInternalConnection(direction).getJustifyGroup().add(helix.find(other));
		}
		/// <summary>
		/// keepIfOne is not read; the member is always removed from its group.
		/// </summary>
		public void removeFromJustifyGroup(HComponent member, int direction, bool keepIfOne) {
			helix.find(member).getInternalConnection(direction).getJustifyGroup().remove(helix.find(member));
		}
		public void refreshJustify() { }
		/// <summary>
		/// Each layout is followed by a box refresh so the pieces' hit areas match the new bounds;
		/// the overloads that take an argument hold that component or bar in place while laying
		/// out.
		/// </summary>
		public void updateHelix() { helix.layout(size()); boxes(); }
		public void updateHelix(HComponent component) { helix.layoutWithHold(size(), component); boxes(); }
		public void updateHelix(HelixBar bar) { helix.layoutWithHold(size(), bar); boxes(); }
	}

	public class PieceTests {
		RapidLayoutPanel panel = new RapidLayoutPanel();
		Button first = new Button();
		Button second = new Button();
		RecordingEditor editor;
		BoardView view;
		ComponentPiece firstPiece;
		ComponentPiece secondPiece;

		/// <summary>
		/// The click and drag coordinates in the tests are chosen against these bounds: first spans
		/// x 10 to 70 and y 10 to 30, and second starts at x 150.
		/// </summary>
		public PieceTests() {
			panel.Size = new Size(300, 200);
			first.Name = "first";
			first.Bounds = new Rectangle(10, 10, 60, 20);
			second.Name = "second";
			second.Bounds = new Rectangle(150, 10, 60, 20);
			panel.Controls.Add(first);
			panel.Controls.Add(second);
			editor = new RecordingEditor(panel);
			// Runs before any piece exists, so it only lays out; the box refresh has nothing to
			// visit yet.
			editor.updateHelix();
			Board board = new Board();
			BoardLayer layer = new BoardLayer(new LinkedListPieceStore());
			board.addLayer(layer);
			firstPiece = add(layer, new ComponentPiece(panel.GetConnectedObject(first), editor));
			secondPiece = add(layer, new ComponentPiece(panel.GetConnectedObject(second), editor));
			view = new BoardView(new BoardComponent(null));
			view.setBoard(board);
			view.enterSelectMode();
		}

		/// <summary>
		/// Registers the piece with the editor so hit tests find it, then puts its rim and its four
		/// side pieces on the layer so the view can deliver mouse events to them.
		/// </summary>
		ComponentPiece add(BoardLayer layer, ComponentPiece piece) {
			editor.pieces.Add(piece);
			layer.addPiece(piece.getRim());
			foreach (Piece side in new Piece[] { piece.getLeft(), piece.getRight(), piece.getTop(), piece.getBottom() }) {
				layer.addPiece(side);
			}
			return piece;
		}

		static MouseEvent at(int x, int y) {
			return new MouseEvent(0, 0, x, y, 1, false);
		}

		void click(int x, int y) {
			view.mousePressed(at(x, y));
			view.mouseReleased(at(x, y));
		}

		/// <summary>
		/// Only one drag event comes between press and release, so the piece sees a single move
		/// straight to the target.
		/// </summary>
		void drag(int x, int y, int toX, int toY) {
			view.mousePressed(at(x, y));
			view.mouseDragged(at(toX, toY));
			view.mouseReleased(at(toX, toY));
		}

		[Fact]
		public void AClickOnEachKindOfHandleReachesItsEditorCall() {
			// A guide 100 below the panel top gives a bar whose handles the test clicks at y 100.
			HorizontalGuide guide = new HorizontalGuide();
			guide.Top = new ExternalConnection(Constraint.Fixed, Side.Top, 100);
			panel.HorizontalGuides.Add(guide);
			editor.updateHelix();
			// The bar piece goes onto its own board layer but not into editor.pieces, so the view
			// can click it while the editor's hit test cannot find it.
			BarPiece bar = new BarPiece(panel.GetConnectedObject(guide), editor);
			BoardLayer layer = new BoardLayer(new LinkedListPieceStore());
			view.getBoard().addLayer(layer);
			foreach (Piece piece in new Piece[] { bar, bar.getLeft(), bar.getRight(), bar.getTop(), bar.getBottom() }) {
				layer.addPiece(piece);
			}
			// The group is built straight on the helix with direction 6, the same index the
			// width-justify test reads through getInternalConnection.
			JustifyGroup group = editor.helix.newJustifyGroup(6, JustifyGroup.CENTER_JUSTIFIED);
			group.add(panel.GetConnectedObject(first));
			group.add(panel.GetConnectedObject(second));
			editor.updateHelix();
			layer.addPiece(new JustifyPiece(group, editor));

			// The first four clicks land on first's left, right, top and bottom edges (x 10, x 70,
			// y 10, y 30), and the next two hit points inside its box that the expected log maps
			// to sides 6 and 7; each handle click logs a selectSide followed by a sideClicked.
			click(10, 20);
			click(70, 20);
			click(40, 10);
			click(40, 30);
			click(40, 23);
			click(63, 20);
			// Along y 100 two points are expected to hit the bar's sides 2 and 3 and the middle
			// point selects the bar itself; the last click lands on the justify piece, whose group
			// type is logged.
			click(75, 100);
			click(225, 100);
			click(150, 100);
			click(20, 33);
			Assert.Equal(new object[] {
				"selectSide 0", "sideClicked first 0", "selectSide 1", "sideClicked first 1",
				"selectSide 2", "sideClicked first 2", "selectSide 3", "sideClicked first 3",
				"selectSide 6", "sideClicked first 6", "selectSide 7", "sideClicked first 7",
				"selectSide bar 2", "sideClicked bar 2", "selectSide bar 3", "sideClicked bar 3",
				"designerSelectBar", "justifyGroupClicked 24" }, editor.calls.ToArray());
			Assert.True(bar.isSelected());
			// Plain clicks connect nothing, so the bar has no external piece for side 0.
			Assert.Null(bar.getBarExternalPiece(0));
		}

		[Fact]
		public void DraggingASideOntoAComponentConnectsThemAndOntoTheBorderPicksTheNearerOne() {
			// first's right edge is dropped inside second's box at x 155; the connection is
			// expected to target second's side 0 inside one Connect transaction.
			drag(70, 20, 155, 20);
			ConnectedObject firstObject = panel.GetConnectedObject(first);
			Assert.Same(panel.GetConnectedObject(second), firstObject.getExternalConnection(1).getConnectToObject());
			Assert.Equal(0, firstObject.getExternalConnection(1).getConnectionSide());
			Assert.Equal(new object[] { "selectSide 1", "start Connect", "end" }, editor.calls.ToArray());
			// The top handle is dropped on empty space; for side 2 the border is chosen by y, and
			// 190 lies nearer the bottom, so the connection goes to the BOTTOM border with no
			// target.
			drag(40, 10, 200, 190);
			Assert.Null(firstObject.getExternalConnection(2).getConnectToObject());
			Assert.Equal(BoardSide.BOTTOM, firstObject.getExternalConnection(2).getConnectionSide());
			HorizontalGuide guide = new HorizontalGuide();
			panel.HorizontalGuides.Add(guide);
			// This bar piece is registered only with the editor, which is enough for the drop's
			// hit test to find it.
			editor.pieces.Add(new BarPiece(panel.GetConnectedObject(guide), editor));
			editor.updateHelix();
			drasalix.chess.geom.Rectangle2D box = firstPiece.getBoundingBox();
			// Drags first's left handle from the midpoint of its left edge onto the guide line;
			// the editor is expected to get a cancel with this reason, and the left side stays
			// unconnected.
			drag((int)box.getX(), (int)(box.getY() + box.getHeight() / 2), 100, guide.Distance);
			Assert.Equal("cancel A guide can only be connected across its line", editor.calls[editor.calls.Count - 1]);
			Assert.Null(firstObject.getExternalConnection(0).getConnectToObject());
		}

		[Fact]
		public void DraggingAWidthHandleOntoAnotherComponentJustifiesTheTwo() {
			// Starts on the point the click test maps to side 6 and drops it on second; both
			// buttons are expected to share one JustifyGroup on internal connection 6 inside one
			// Justify Widths transaction.
			drag(40, 23, 180, 20);
			JustifyGroup group = panel.GetConnectedObject(first).getInternalConnection(6).getJustifyGroup();
			Assert.NotNull(group);
			Assert.Same(group, panel.GetConnectedObject(second).getInternalConnection(6).getJustifyGroup());
			Assert.Equal(new object[] { "selectSide 6", "start Justify Widths", "end" }, editor.calls.ToArray());
		}

		[Fact]
		public void DragToLocationKeepsTheComponentThereAfterTheNextLayout() {
			// The check comes after a full layout, so the new position has to be held through that
			// layout rather than just set before it.
			firstPiece.dragToLocation(30, 50);
			editor.updateHelix();
			Assert.Equal(new Point(30, 50), first.Location);
			Assert.Equal(30.0, firstPiece.getBoundingBox().getX());
			// dragBox sets position and size together, and both are expected to survive the next
			// layout.
			firstPiece.dragBox(20, 40, 80, 30);
			editor.updateHelix();
			Assert.Equal(new Rectangle(20, 40, 80, 30), first.Bounds);
		}

		/// <summary>
		/// A minimal ConnectionInterface that records the display's connection type each time it
		/// reports a new current selection; its other callbacks are empty.
		/// </summary>
		class Picked : ConnectionInterface {
			internal ArrayList sides = new ArrayList();
			internal ConnectionDisplay display;
			public int getEditSide() { return display.getEditSide(); }
			public void newCurrent() { sides.Add(display.getConnectionType()); }
			public void selectSide(ConnectedObject connectedObject, int side) { }
			public void setEditingObject(ConnectedObject connectedObject) { }
			public void setEditingObjects(ArrayList connectedObjects) { }
			public void updateConnectionDisplay() { }
			public void updateFromTextFields() { }
		}

		class ClickableDisplay : ConnectionDisplay {
			internal ClickableDisplay(ConnectionInterface connectionInterface) : base(connectionInterface) { }
			/// <summary>
			/// Calls the protected OnMouseClick directly, so no shown window or real mouse input is
			/// needed.
			/// </summary>
			internal void click(int x, int y) { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
		}

		[Fact]
		public void ConnectionDisplayReportsThePickedPartAndAHorizontalBarOffersOnlyTopAndBottom() {
			Picked picked = new Picked();
			ClickableDisplay display = new ClickableDisplay(picked);
			picked.display = display;
			// In the 118-pixel square, 5 and 110 lie at the edges, 59 is the centre and 40 lies
			// between the centre and the top.
			display.Size = new Size(118, 118);
			// In component mode the left edge, centre, bottom edge and the point above centre are
			// expected to report types 0, 6, 3 and 7, in that order.
			display.editComponent();
			display.click(5, 59);
			display.click(59, 59);
			display.click(59, 110);
			display.click(59, 40);
			Assert.Equal(new object[] { 0, 6, 3, 7 }, picked.sides.ToArray());
			Assert.True(display.isEditing());
			// Switching to bar mode ends editing; after that the left edge, right edge and centre
			// start nothing, and only the top edge selects a side.
			display.editHBar();
			Assert.False(display.isEditing());
			display.click(5, 59);
			display.click(110, 59);
			display.click(59, 59);
			Assert.False(display.isEditing());
			display.click(59, 5);
			Assert.Equal(BoardSide.TOP, display.getEditSide());
			// Asking for side 1 in bar mode is ignored, so the edit side stays TOP.
			display.selectSide(1);
			Assert.Equal(BoardSide.TOP, display.getEditSide());
		}
	}
}
