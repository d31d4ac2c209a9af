/*
 * Passes each mouse event that the design surface routes to a glyph on to the board designer, and
 * returns the designer's answer as whether the event was handled. Before passing it on, it writes
 * short status text into the public glyph field. That field must be assigned before any mouse
 * event arrives, because every handler except double-click uses it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Drasalix.FelixNet
{
	public class FelixBehavior : Behavior
	{
        BoardDesigner designer;
        BehaviorService behavior;
        /// <summary>
        /// Set from outside after construction, since the constructor leaves it null.
        /// </summary>
        public FelixGlyph glyph;

		public FelixBehavior(BehaviorService behavior, BoardDesigner designer)
		{
            this.behavior = behavior;
            this.designer = designer;
		}

        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            // Clears message so a button event shows only its own text.
            glyph.message = "";
            glyph.buttonMessage = "Down";
            return designer.OnGlyphMouseDown(button, mouseLoc);
        }

        public override bool OnMouseUp(Glyph g, MouseButtons button)
        {
            glyph.message = "";
            glyph.buttonMessage = "Up";
            return designer.OnGlyphMouseUp(button);
        }
 
        public override bool OnMouseLeave(Glyph g)
        {
            glyph.message = "";
            glyph.enterLeaveMessage = "Leave";
            return designer.OnGlyphMouseLeave();
        }
 
        public override bool OnMouseEnter(Glyph g)
        {
            glyph.message = "";
            glyph.enterLeaveMessage = "Enter";
            return designer.OnGlyphMouseEnter();
        }
 
        public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
        {
            return designer.OnGlyphMouseDoubleClick(button, mouseLoc);
        }
 
        public override bool OnMouseMove(Glyph g, MouseButtons buttons, Point mouseLoc)
        {
            glyph.enterLeaveMessage = "";
            glyph.buttonMessage = "";
            // Each move clears the button and enter/leave text and adds the designer's down value
            // to the message.
            glyph.message = "move " + designer.down;
            return designer.OnGlyphMouseMove(buttons, mouseLoc);
        }
 	}
}
