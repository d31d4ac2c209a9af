/*
 * Draws through a System.Drawing.Graphics while keeping the current colour and line style itself.
 * save() packs those two together with the Graphics state into a CGraphicsState, and restore()
 * puts all three back. Each draw call makes a fresh brush or pen from them and disposes of it
 * afterwards. Only the translation of a transform is used.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace drasalix.chess.graphics {
	/// <summary>
	/// A System.Drawing.Graphics with the Java-style calls the pieces draw with: a current colour,
	/// and a transform that save() and restore() keep.
	/// </summary>
	public class CGraphics {
		public const int SOLID = 0;
		public const int DASHED = 1;
		public const int DOTTED = 2;

		Graphics graphics;
		Color color = Color.Black;
		int lineStyle = SOLID;

		public CGraphics(Graphics graphics) {
			this.graphics = graphics;
		}

		public CGraphicsState save() {
			return new CGraphicsState(graphics.Save(), color, lineStyle);
		}

		public void restore(CGraphicsState state) {
			// Graphics.Restore also discards any state saved after this one, so nested saves must
			// be restored innermost first.
			graphics.Restore(state.getState());
			color = state.getColor();
			lineStyle = state.getLineStyle();
		}

		public void transform(drasalix.chess.geom.AffineTransform transform) {
			// TranslateTransform prepends by default, so this translation acts inside whatever
			// transform was applied earlier.
			graphics.TranslateTransform((float)transform.getTranslateX(), (float)transform.getTranslateY());
		}

		public void setColor(CColor color) {
			this.color = color.get();
		}

		public void fillRect(int x, int y, int width, int height) {
			using (Brush brush = new SolidBrush(color)) {
				graphics.FillRectangle(brush, x, y, width, height);
			}
		}

		/// <summary>
		/// SOLID, DASHED or DOTTED, for the lines drawn next.
		/// </summary>
		public void setLineStyle(int lineStyle) {
			this.lineStyle = lineStyle;
		}

		Pen pen() {
			Pen pen = new Pen(color);
			// Any value other than DASHED or DOTTED draws solid; setLineStyle(7), for example,
			// gives solid lines.
			pen.DashStyle = lineStyle == DASHED ? DashStyle.Dash : lineStyle == DOTTED ? DashStyle.Dot : DashStyle.Solid;
			return pen;
		}

		public void drawLine(int x1, int y1, int x2, int y2) {
			using (Pen pen = this.pen()) {
				graphics.DrawLine(pen, x1, y1, x2, y2);
			}
		}

		public void drawRect(int x, int y, int width, int height) {
			using (Pen pen = this.pen()) {
				graphics.DrawRectangle(pen, x, y, width, height);
			}
		}

		public void drawPolyline(int[] xs, int[] ys, int count) {
			// Only the first count entries of xs and ys are read, so both arrays must hold at
			// least count.
			System.Drawing.Point[] points = new System.Drawing.Point[count];
			for (int i = 0; i < count; i++) {
				points[i] = new System.Drawing.Point(xs[i], ys[i]);
			}
			using (Pen pen = this.pen()) {
				graphics.DrawLines(pen, points);
			}
		}
	}

	public class CGraphicsState {
		GraphicsState state;
		Color color;
		int lineStyle;

		internal CGraphicsState(GraphicsState state, Color color, int lineStyle) {
			this.state = state;
			this.color = color;
			this.lineStyle = lineStyle;
		}

		internal int getLineStyle() {
			return lineStyle;
		}

		internal GraphicsState getState() {
			return state;
		}

		internal Color getColor() {
			return color;
		}
	}
}
