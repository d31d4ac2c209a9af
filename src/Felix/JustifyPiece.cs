/*
 * Draws a justify group's marker in the editor. update() builds one bar per member from the
 * component's location plus the editor's scroll offset, and keeps the box that holds all the bars.
 * contains, paint and getBoundingBox read these cached bars, so update() must run again after
 * members move or the view scrolls.
 */
using System.Collections;
using drasalix.chess;
using drasalix.chess.geom;
using drasalix.chess.graphics;
using drasalix.chess.mouse;
using drasalix.helix.core;

namespace drasalix.felix {
	/// <summary>
	/// Marks the members of a justify group: a bar along each member's justified size, joined by
	/// a line. A click opens the group's editor.
	/// </summary>
	public class JustifyPiece : Piece {
		const int GAP = 2;
		const int THICKNESS = 3;

		JustifyGroup group;
		EditorInterface editor;
		ArrayList marks = new ArrayList();
		Rectangle2D box = new Rectangle2D(0, 0, 0, 0);

		public JustifyPiece(JustifyGroup group, EditorInterface editor) {
			this.group = group;
			this.editor = editor;
			update();
		}

		public JustifyGroup getJustifyGroup() {
			return group;
		}

		/// <summary>
		/// Follows the members to where the helix put them.
		/// </summary>
		public void update() {
			marks.Clear();
			// The bounds start at the extremes so the first bar sets them; with no members they
			// stay inverted, which the empty check at the end catches.
			double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
			foreach (ConnectedObject member in group.getMembers()) {
				HelixComponent component = (HelixComponent)member.getObject();
				int x = component.getLocation().X + editor.getScrollPositionX();
				int y = component.getLocation().Y + editor.getScrollPositionY();
				// In a width group the bar sits GAP below the component, is THICKNESS tall and as
				// wide as the component. For example, a 50x15 component at (10,20) with no scroll
				// gets the bar (10, 37, 50, 3).
				Rectangle2D mark = group.isWidth()
					? new Rectangle2D(x, y + component.getSize().Height + GAP, component.getSize().Width, THICKNESS)
					: new Rectangle2D(x + component.getSize().Width + GAP, y, THICKNESS, component.getSize().Height);
				marks.Add(mark);
				left = System.Math.Min(left, mark.getX());
				top = System.Math.Min(top, mark.getY());
				right = System.Math.Max(right, mark.getX() + mark.getWidth());
				bottom = System.Math.Max(bottom, mark.getY() + mark.getHeight());
			}
			box = marks.Count == 0 ? new Rectangle2D(0, 0, 0, 0) : new Rectangle2D(left, top, right - left, bottom - top);
		}

		public override Rectangle2D getBoundingBox() {
			return box;
		}

		public override bool contains(Point point) {
			foreach (Rectangle2D mark in marks) {
				// Each bar is grown by 1 pixel on every side, so a bar 3 pixels thick can be hit
				// across 5.
				if (new Rectangle2D(mark.getX() - 1, mark.getY() - 1, mark.getWidth() + 2, mark.getHeight() + 2).contains(point)) {
					return true;
				}
			}
			return false;
		}

		public override void paint(CGraphics graphics) {
			graphics.setColor(Colors.justify());
			Rectangle2D previous = null;
			foreach (Rectangle2D mark in marks) {
				graphics.fillRect((int)mark.getX(), (int)mark.getY(), (int)mark.getWidth(), (int)mark.getHeight());
				if (previous != null) {
					graphics.setLineStyle(CGraphics.DOTTED);
					// Joins the centres of consecutive bars in member order, then sets the line
					// style back to solid.
					graphics.drawLine((int)(previous.getX() + previous.getWidth() / 2), (int)(previous.getY() + previous.getHeight() / 2),
						(int)(mark.getX() + mark.getWidth() / 2), (int)(mark.getY() + mark.getHeight() / 2));
					graphics.setLineStyle(CGraphics.SOLID);
				}
				previous = mark;
			}
		}

		public override void mouseClicked(MouseEvent e) {
			editor.justifyGroupClicked(group, e.getPoint());
		}
	}
}
