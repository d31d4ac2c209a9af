/*
 * A design-time container designer that owns a BoardView and turns pointer input into chess mouse
 * events for it. Initialize adds an adorner that holds a FelixGlyph. The public glyph-named
 * methods (hit test, down, move, up, double click) convert screen Points into drasalix MouseEvent
 * objects and pass them to the view. The down flag, lastPoint and downCursor link a press, the
 * drags after it and its release, so the release is sent at the last recorded point. The board is
 * installed on the view lazily at paint time, and the BoardListener callbacks are empty virtuals
 * for subclasses to override.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.ComponentModel.Design;
using drasalix.chess;
using drasalix.chess.graphics;

namespace Drasalix.FelixNet
{
	/// <summary>
	/// Designer support for board controls.
	/// </summary>
	public class BoardDesigner : ParentControlDesigner, BoardListener
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Held apart from the view's own board; PaintLayer hands it to the view on the first paint
		/// that finds the view without one.
		/// </summary>
		Board board;
		Cursor cursor;
		protected BoardView boardView;
		public Adorner adorner;
		/// <summary>
		/// True from OnGlyphMouseDown until the next OnGlyphMouseUp; while set, moves become drags
		/// and the hit test stops re-testing.
		/// </summary>
		public bool down;
		/// <summary>
		/// Last press or move location; the release carries no point of its own, so it is sent
		/// here.
		/// </summary>
		Point lastPoint;
		/// <summary>
		/// Cursor captured by the last hit test that landed on pieces, returned unchanged while a
		/// press is active so it cannot change mid-drag.
		/// </summary>
		Cursor downCursor;

		public BoardDesigner()
		{
			// Built in the constructor, before any control exists, so the pass-through setters
			// below can run before Initialize.
			boardView = new BoardView(new DesignerComponent(this));
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// BehaviorService is reached through the component's site, so the adorner is
			// registered only after base.Initialize has run.
			adorner = new Adorner();
			BehaviorService.Adorners.Add(adorner);
			FelixGlyph glyph = new FelixGlyph(BehaviorService,this);
			adorner.Glyphs.Add(glyph);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing the adorner detaches the glyph, so it gets no more events once the
				// designer is gone.
				BehaviorService.Adorners.Remove(adorner);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public IDesignerHost GetDesignerHost()
		{
			return (IDesignerHost)GetService(typeof(IDesignerHost));
		}

		public DesignSurface GetDesignSurface()
		{
			return (DesignSurface)GetService(typeof(DesignSurface));
		}

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter ();
		}

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave ();
		}

		public void setCursor(Cursor cursor)
		{
			this.cursor = cursor;
		}

		public Cursor getCursor()
		{
			return cursor;
		}

		protected bool IsOnPieces()
		{
			// The view reports what lies under the pointer by calling setCursor; a null or arrow
			// cursor counts as off the pieces.
			if (getCursor() == null || getCursor().Equals(Cursors.Arrow)) return false;
			return true;
		}

		public int getWidth()
		{
			// 500 pixels is the fallback size used while no control is attached.
			if (this.Control == null) return 500;
			return Control.ClientSize.Width;
		}

		public int getHeight()
		{
			if (Control == null) return 500;
			return Control.ClientSize.Height;
		}

		public void setDoubleBuffering(bool value)
		{
			boardView.setDoubleBuffering(value);
		}

		public void setTransform(drasalix.chess.geom.AffineTransform affineTransform)
		{
			boardView.setTransform(affineTransform);
		}

		public void enterSelectMode()
		{
			boardView.enterSelectMode();
		}

		public Board getBoard()
		{
			return boardView.getBoard();
		}

		public void setBoard(Board board)
		{
			this.board = board;
			// If the view has no board yet, only the field is updated and PaintLayer installs it
			// later; e.g. setBoard(b) before the first paint leaves the view empty until
			// PaintLayer runs.
			if (boardView.getBoard() != null)
			{
				boardView.setBoard(board);
			}
		}

		public virtual void Paint(PaintEventArgs e)
		{
		}

		protected virtual void UpdateInsets()
		{
		}

		public Cursor GetGlyphHitTest(Point p)
		{
			// While pressed, the cached cursor comes back without a new hit test; otherwise the
			// view is hit-tested and a non-null cursor is returned only when it reports pieces.
			UpdateInsets();
			if (down)
			{
				return downCursor;
			}
			boardView.mouseHitTest(mouseEvent(p));
			if (IsOnPieces())
			{
				downCursor = cursor;
				return downCursor;
			}
			return null;
		}

		public bool OnGlyphMouseDoubleClick(MouseButtons button, Point mouseLoc)
		{
			// A click count of 2 marks this as a double click to the view.
			boardView.mouseClicked(mouseEvent(mouseLoc,2));
			return true;
		}

		protected virtual void ClearPopups()
		{
		}

		public bool OnGlyphMouseDown(MouseButtons button, Point mouseLoc)
		{
			// ClearPopups runs first so subclasses can dismiss their popups before the press
			// reaches the view.
			ClearPopups();
			down = true;
			lastPoint = mouseLoc;
			boardView.mousePressed(mouseEvent(mouseLoc));
			return true;
		}

		public bool OnGlyphMouseUp(MouseButtons button)
		{
			// A release is accepted with no button or during a press; it clears down and sends a
			// single click at lastPoint, and returns false otherwise.
			if (button == MouseButtons.None || down)
			{
				down = false;
				boardView.mouseReleased(mouseEvent(lastPoint,1));
				return true;
			}
			return false;
		}

		public bool OnGlyphMouseLeave()
		{
			return true;
		}

		public bool OnGlyphMouseEnter()
		{
			return true;
		}

		public bool OnGlyphMouseMove(MouseButtons button, Point mouseLoc)
		{
			// Moves are handled only with no button or during a press; a button held without a
			// prior press returns false.
			if (button == MouseButtons.None || down)
			{
				lastPoint = mouseLoc;
				if (down)
				{
					boardView.mouseDragged(mouseEvent(mouseLoc));
				}
				else
				{
					boardView.mouseMoved(mouseEvent(mouseLoc));
				}
				return true;
			}
			return false;
		}

		public virtual void PaintLayer(PaintEventArgs e)
		{
			if (board != null)
			{
				UpdateInsets();
				if (boardView.getBoard() == null)
				{
					boardView.setBoard(board);
				}
				CGraphics graphics = new CGraphics(e.Graphics);
				// Saving and restoring the graphics state keeps any transform or clip the view
				// applies from leaking into the designer's Graphics.
				CGraphicsState saveState = graphics.save();
				boardView.paint(graphics);
				graphics.restore(saveState);
			}
		}

		public void setBackground(CColor color)
		{
			boardView.setBackground(color);
		}

		private drasalix.chess.mouse.MouseEvent mouseEvent(Point p)
		{
			// Every helper sets the first two arguments to 0 and the flag to false; only the
			// position and click count vary.
			return new drasalix.chess.mouse.MouseEvent(0,0,p.X,p.Y,0,false);
		}

		private drasalix.chess.mouse.MouseEvent mouseEvent(Point p, int clickCount)
		{
			return new drasalix.chess.mouse.MouseEvent(0,0,p.X,p.Y,clickCount,false);
		}

		private drasalix.chess.mouse.MouseEvent mouseEvent(MouseEventArgs e)
		{
			return new drasalix.chess.mouse.MouseEvent(0,0,e.X,e.Y,e.Clicks,false);
		}

		private drasalix.chess.mouse.MouseEvent mouseEventDouble(MouseEventArgs e)
		{
			return new drasalix.chess.mouse.MouseEvent(0,0,e.X,e.Y,2,false);
		}

		private drasalix.chess.mouse.MouseEvent mouseEvent(EventArgs e)
		{
			// Plain EventArgs carry no position, so enter and leave events are reported at 0,0.
			return new drasalix.chess.mouse.MouseEvent(0,0,0,0,0,false);
		}

		private void CBoardView_MouseClick(object sender, MouseEventArgs e)
		{
			boardView.mouseClicked(mouseEvent(e));
		}

		private void CBoardView_MouseEnter(object sender, EventArgs e)
		{
			boardView.mouseEntered(mouseEvent(e));
		}

		private void CBoardView_MouseHover(object sender, EventArgs e)
		{
		}

		private void CBoardView_MouseLeave(object sender, EventArgs e)
		{
			boardView.mouseExited(mouseEvent(e));
		}

		private void CBoardView_MouseMove(object sender, MouseEventArgs e)
		{
			// Like the glyph path, the down flag decides between drag and move.
			if (down)
			{
				boardView.mouseDragged(mouseEvent(e));
			}
			else
			{
				boardView.mouseMoved(mouseEvent(e));
			}
		}

		private void CBoardView_MouseUp(object sender, MouseEventArgs e)
		{
			boardView.mouseReleased(mouseEvent(e));
		}

		private void CBoardView_MouseDown(object sender, MouseEventArgs e)
		{
			boardView.mousePressed(mouseEvent(e));
		}

		private void CBoardView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// The click count is forced to 2 whatever e.Clicks holds.
			boardView.mouseClicked(mouseEventDouble(e));
		}

		/// <summary>
		/// The BoardListener callbacks here are empty virtuals for subclasses to override;
		/// boardSuspendListening alone is not virtual.
		/// </summary>
		public virtual void boardAddPiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardAddPieces(drasalix.chess.PieceSet set)
		{
		}

		public virtual void boardBlockTillPaint()
		{
		}

		public virtual void boardCatchupNow()
		{
		}

		public virtual void boardDeselectPiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardDeselectPieces(drasalix.chess.PieceSet set)
		{
		}

		public virtual void boardHidePiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardHidePieces(drasalix.chess.PieceSet set)
		{
		}

		public virtual void boardReconfigure()
		{
		}

		public virtual void boardRemovePiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardRemovePieces(drasalix.chess.PieceSet set)
		{
		}

		public virtual void boardRestartListening()
		{
		}

		public virtual void boardSelectPiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardSelectPieces(drasalix.chess.PieceSet set)
		{
		}

		public virtual void boardShowPiece(drasalix.chess.Piece piece)
		{
		}

		public virtual void boardShowPieces(drasalix.chess.PieceSet set)
		{
		}

		public void boardSuspendListening()
		{
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback (e);
		}

		protected override void OnDragDrop(DragEventArgs de)
		{
			base.OnDragDrop (de);
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments (pe);
		}
	}
}
