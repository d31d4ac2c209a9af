/*
 * Connects a design-time board to the Windows Forms behavior service. FelixGlyph draws on the
 * adorner window and hands hit tests and painting to its BoardDesigner. DesignerComponent adapts
 * the same designer to the BoardComponent interface and answers size, cursor and repaint requests
 * through the designer and its adorner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Drasalix.FelixNet
{
	public class FelixGlyph:Glyph{
		BoardDesigner designer=null;
		BehaviorService behavior=null;
		public int x=20;
		public int y=20;
		public string message="";
		public string enterLeaveMessage="";
		public string buttonMessage="";
		public string message4="";
		public FelixGlyph(BehaviorService behavior,BoardDesigner designer):base(new FelixBehavior(behavior,designer)){
			this.behavior=behavior;
			this.designer=designer;
			((FelixBehavior)Behavior).glyph=this;
		}
		public override Rectangle Bounds{
			get{
				Point loc=behavior.ControlToAdornerWindow(designer.Control);
				Size size=designer.Control.ClientSize;

				// The bounds are the adorner window's current clip rectangle, truncated to
				// integers, not the control's area.
				RectangleF r=behavior .AdornerWindowGraphics.ClipBounds;
				return new Rectangle((int)r.X,(int)r.Y,(int)r.Width,(int)r.Height);
			}
		}
		public Rectangle ValidBounds{
			get{
				if(behavior==null)return new Rectangle(0,0,0,0);
				if(designer==null || designer.Control==null)return new Rectangle(0,0,0,0);
				Point loc=behavior.ControlToAdornerWindow(designer.Control);
				// A 10 by 10 square centred on (x, y) relative to the control: a control at (100,
				// 50) with x=y=20 gives the rectangle (115, 65, 10, 10).
				Point windowPoint=new Point(loc.X+x,loc.Y+y);
				return new Rectangle(windowPoint.X-5, windowPoint.Y-5,
					10,10);
			}
		}
		public override Cursor GetHitTest(Point p) {
			// A null cursor tells the behavior service the point is not on this glyph.
			if(designer.Control==null)return null;
			return designer.GetGlyphHitTest(p);
		}
		public override void Paint(PaintEventArgs pe) {
			designer.PaintLayer(pe);
		}
	}

	public class DesignerComponent:drasalix.chess.graphics.BoardComponent{
		BoardDesigner designer;
		public DesignerComponent(BoardDesigner designer):base (designer){
			this.designer=designer;
		}
		 
		public override drasalix.chess.geom.Dimension getSize() {
			if(designer.Control==null)return new drasalix.chess.geom.Dimension(0,0);
			Control root=(Control)designer.GetDesignerHost().RootComponent;
			if(root==null)return new drasalix.chess.geom.Dimension(0,0);
			Control parent=root.Parent;

			Size actualSize=parent.Size;
			Size displaySize=parent.DisplayRectangle.Size;

			// Takes the larger of the parent's size and its display area on each axis, so 400x300
			// against 600x250 gives 600x300.
			return new drasalix.chess.geom.Dimension(Math.Max(actualSize.Width,displaySize.Width),
				Math.Max(actualSize.Height,displaySize.Height));				
		}
		public override void setCursor(drasalix.chess.graphics.CCursor cursor) {
			designer.setCursor(cursor.get());
		}
		public override drasalix.chess.graphics.CCursor getCursor() {
			return new drasalix.chess.graphics.CCursor(designer.getCursor());
		}
		public override void repaint(long tm, int x, int y, int w, int h) {
			designer.adorner.Invalidate(new Rectangle(x,y,w,h));
		}
	}
}
