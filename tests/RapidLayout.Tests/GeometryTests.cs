/*
 * Tests two geometry helpers: point-to-segment distance, and which edges of a rectangle count as
 * inside it.
 */
using drasalix.chess.geom;
using Xunit;

namespace RapidLayout.Tests {
	public class GeometryTests {
		[Fact]
		public void SegmentDistanceBesideBeyondEachEndAndOn() {
			Line2D line = new Line2D.Double(10, 10, 10, 50);
			// Beside the vertical segment the distance is horizontal, here 4. Beyond an end it is
			// measured to that endpoint, as in the 3-4-5 triangles that give 5.
			Assert.Equal(4, line.ptSegDist(new Point(14, 30)), 6);
			Assert.Equal(5, line.ptSegDist(new Point(13, 6)), 6);
			Assert.Equal(5, line.ptSegDist(new Point(7, 54)), 6);
			Assert.Equal(0, line.ptSegDist(new Point(10, 25)), 6);
		}

		[Fact]
		public void RectangleHoldsItsLeftAndTopEdgesButNotItsRightAndBottom() {
			// It spans x from 10 to 40 and y from 20 to 60, with the left and top edges inside and
			// the right and bottom edges outside.
			Rectangle2D rectangle = new Rectangle2D(10, 20, 30, 40);
			Assert.True(rectangle.contains(new Point(10, 20)));
			Assert.True(rectangle.contains(new Point(39, 59)));
			Assert.False(rectangle.contains(new Point(40, 30)));
			Assert.False(rectangle.contains(new Point(20, 60)));
			Assert.False(rectangle.contains(new Point(9, 30)));
		}
	}
}
