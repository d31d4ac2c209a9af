using System.Drawing;
using System.Drawing.Drawing2D;

namespace drasalix.chess.graphics {
	/// <summary>
	/// A System.Drawing.Graphics with the Java-style calls the pieces draw with: a current colour,
	/// and a transform that save() and restore() keep.
	/// </summary>
	public class CGraphics {
		Graphics graphics;
		Color color = Color.Black;

		public CGraphics(Graphics graphics) {
			this.graphics = graphics;
		}

		public Graphics get() {
			return graphics;
		}

		public CGraphicsState save() {
			return new CGraphicsState(graphics.Save(), color);
		}

		public void restore(CGraphicsState state) {
			graphics.Restore(state.getState());
			color = state.getColor();
		}

		public void transform(drasalix.chess.geom.AffineTransform transform) {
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
	}

	public class CGraphicsState {
		GraphicsState state;
		Color color;

		internal CGraphicsState(GraphicsState state, Color color) {
			this.state = state;
			this.color = color;
		}

		internal GraphicsState getState() {
			return state;
		}

		internal Color getColor() {
			return color;
		}
	}
}
