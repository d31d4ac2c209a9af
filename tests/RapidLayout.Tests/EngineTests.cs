/*
 * Tests for the layout engine used directly on a plain panel. Each test builds buttons, sets their
 * side connections to fixed lengths, springs, preferred gaps or links to each other, lays out at a
 * given size and checks the pixel results. The numbers show a preferred gap of 5 to the panel
 * border and 6 between linked controls. Sides 0 to 3 are used as left, right, top and bottom.
 * Other tests cover guides, justify groups, collapsing, error reporting, preferred size and layout
 * while holding one component in place.
 */
using System.Drawing;
using System.Windows.Forms;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;
using Xunit;

namespace RapidLayout.Tests {
	public class EngineTests {
		Panel panel = new Panel();
		HelixNetLayout layout = new HelixNetLayout();

		/// <summary>
		/// Every control must be both in the panel and added to the layout before its connections
		/// can be reached.
		/// </summary>
		Control control(int width, int height) {
			Button button = new Button();
			button.Size = new Size(width, height);
			panel.Controls.Add(button);
			layout.add(button);
			return button;
		}

		Connection at(Control owner, int type) {
			return layout.getConnectedObject(owner).getConnection(type);
		}

		static void fix(Connection connection, int length) {
			connection.setLengthType(Connection.FIXED_LENGTH);
			connection.setLength(length);
			connection.setStretchy(false);
		}

		/// <summary>
		/// A spring is a zero-length fixed connection made stretchy, and its flexibility sets its
		/// share of the slack.
		/// </summary>
		static void spring(Connection connection, int flexibility) {
			fix(connection, 0);
			connection.setStretchy(true);
			connection.setFlexibility(flexibility);
		}

		static void preferred(Connection connection) {
			connection.setLengthType(Connection.PREFERRED_LENGTH);
			connection.setStretchy(false);
		}

		// Ties the two sides to each other, both ways, at the preferred gap.
		void link(Control owner, int side, Control target, int targetSide) {
			ExternalConnection connection = (ExternalConnection)at(owner, side);
			connection.connectTo(layout.getConnectedObject(target), targetSide);
			preferred(connection);
			connection = (ExternalConnection)at(target, targetSide);
			connection.connectTo(layout.getConnectedObject(owner), side);
			preferred(connection);
		}

		void layOut(int width, int height) {
			panel.Size = new Size(width, height);
			layout.layoutContainer(panel);
		}

		[Fact]
		public void SpringPushesARowOfButtonsRightAndLayingOutIsTrueOnlyMeanwhile() {
			Control first = control(60, 20);
			Control second = control(60, 20);
			spring(at(first, 0), 0);
			link(first, 1, second, 0);
			preferred(at(second, 1));
			bool seenLayingOut = false;
			second.LocationChanged += delegate { seenLayingOut = layout.isLayingOut(); };
			layOut(300, 100);
			// The spring takes all the slack: second ends 5 from the right edge at 235, and a gap
			// of 6 puts first's right at 229, so its left is 169.
			Assert.Equal(169, first.Left);
			Assert.Equal(235, second.Left);
			Assert.Equal(60, second.Width);
			Assert.True(seenLayingOut);
			Assert.False(layout.isLayingOut());
		}

		[Fact]
		public void StretchyTextBoxTakesTheSlackWhileItsNeighboursKeepTheirSizes() {
			Control label = control(50, 20);
			TextBox text = new TextBox();
			panel.Controls.Add(text);
			layout.add(text);
			Control button = control(60, 20);
			preferred(at(label, 0));
			link(text, 0, label, 1);
			preferred(at(text, AnchorDirection.HORIZONTAL));
			at(text, AnchorDirection.HORIZONTAL).setStretchy(true);
			link(text, 1, button, 0);
			preferred(at(button, 1));
			foreach (int width in new int[] { 300, 500 }) {
				layOut(width, 100);
				Assert.Equal(50, label.Width);
				Assert.Equal(60, button.Width);
				// The fixed parts add up to 132 (5 + 50 + 6 + 6 + 60 + 5), so the text box gets
				// width - 132 and the button starts at width - 65.
				Assert.Equal(width - 132, text.Width);
				Assert.Equal(width - 65, button.Left);
			}
		}

		[Fact]
		public void TwoSpringsShareTheSlackByFlexibility() {
			Control box = control(20, 20);
			spring(at(box, 0), 1);
			spring(at(box, 1), 3);
			layOut(220, 100);
			// Of the 200 pixels of slack, flexibilities 1 and 3 give the left spring 200 × 1/4 =
			// 50.
			Assert.Equal(50, box.Left);
		}

		[Fact]
		public void LabelBaselineIsLevelWithTheTextBoxes() {
			TextBox text = new TextBox();
			panel.Controls.Add(text);
			layout.add(text);
			Label label = new Label();
			label.Text = "Name";
			label.Font = new Font(FontFamily.GenericSansSerif, 14);
			panel.Controls.Add(label);
			layout.add(label);
			fix(at(text, 2), 30);
			ExternalConnection top = (ExternalConnection)at(label, 2);
			top.connectTo(layout.getConnectedObject(text), 2);
			top.setBaseline(true);
			layOut(300, 200);
			// The label's text ascent lines up with the text box's ascent, which sits half the
			// box's border inside its top.
			Assert.Equal(text.Top + (text.Height - text.ClientSize.Height) / 2 + ascent(text.Font), label.Top + ascent(label.Font));
			Assert.NotEqual(text.Top, label.Top);
		}

		static int ascent(Font font) {
			// Pixel ascent is the font height scaled by cell ascent over line spacing, using
			// integer division.
			return font.Height * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetLineSpacing(font.Style);
		}

		[Fact]
		public void CollapsedControlClosesItsGap() {
			Control first = control(60, 20);
			Control middle = control(60, 20);
			Control last = control(60, 20);
			fix(at(first, 2), 5);
			link(first, 3, middle, 2);
			link(middle, 3, last, 2);
			layOut(200, 200);
			// Tops run 5, then 5 + 20 + 6 = 31 for the middle and 31 + 20 + 6 = 57 for the last.
			Assert.Equal(57, last.Top);
			layout.getConnectedObject(middle).setCollapsed(true);
			layOut(200, 200);
			Assert.Equal(0, middle.Height);
			Assert.Equal(60, middle.Width);
			// Collapsed, the middle keeps its width but gets height 0 and no gap after it, so last
			// moves up to 31 with no vertical errors.
			Assert.Equal(31, last.Top);
			Assert.Empty(layout.getHelix().getVerticalErrors());
		}

		[Fact]
		public void GuideIsPlacedByTheComponentsAttachedToIt() {
			HelixBar bar = new HelixBar(HelixBar.HORIZONTAL, null);
			ConnectedObject guide = layout.getHelix().getConnectedObject(bar);
			preferred(guide.getConnection(2));
			Control below = control(60, 30);
			Control above = control(60, 20);
			preferred(at(below, 3));
			ExternalConnection top = (ExternalConnection)at(below, 2);
			top.connectTo(guide, 3);
			preferred(top);
			ExternalConnection bottom = (ExternalConnection)at(above, 3);
			bottom.connectTo(guide, 2);
			preferred(bottom);
			spring(at(above, 2), 0);
			layOut(200, 200);
			// Laid out from the bottom: 200 - 5 - 30 = 165 for below, then gaps of 3 put the guide
			// at 162 and above's bottom at 159.
			Assert.Equal(165, below.Top);
			Assert.Equal(162, bar.getLocation().Y);
			Assert.Equal(159, above.Bottom);
			Assert.Empty(layout.getHelix().getVerticalErrors());
		}

		[Theory]
		[InlineData(JustifyGroup.JUSTIFIED, -1.0)]
		[InlineData(JustifyGroup.WIDEST_LEFT_JUSTIFIED, 0.0)]
		[InlineData(JustifyGroup.LEFT_JUSTIFIED, 0.0)]
		[InlineData(JustifyGroup.WIDEST_RIGHT_JUSTIFIED, 1.0)]
		[InlineData(JustifyGroup.RIGHT_JUSTIFIED, 1.0)]
		[InlineData(JustifyGroup.CENTER_JUSTIFIED, 0.5)]
		public void JustifyGroupGivesEveryMemberTheWidestCell(int type, double placement) {
			JustifyGroup group = layout.getHelix().newJustifyGroup(AnchorDirection.HORIZONTAL, type);
			int[] widths = { 40, 60, 80 };
			Control[] members = new Control[3];
			for (int i = 0; i < 3; i++) {
				members[i] = control(widths[i], 20);
				fix(at(members[i], 0), 10);
				fix(at(members[i], 2), 30 * i);
				group.add(layout.getConnectedObject(members[i]));
			}
			layOut(300, 200);
			for (int i = 0; i < 3; i++) {
				if (placement < 0) {
					Assert.Equal(10, members[i].Left);
					Assert.Equal(80, members[i].Width);
				} else {
					Assert.Equal(widths[i], members[i].Width);
					// The cell is the widest width, 80. Justified members stretch to it, and the
					// others shift by (80 - width) × placement; for example a width of 40 centred
					// goes to 10 + 20 = 30.
					Assert.Equal(10 + (int)((80 - widths[i]) * placement), members[i].Left);
				}
			}
			Assert.Single(new HelixAccess(layout.getHelix()).getJustifyGroups());
			// Type 26 is outside the known types, so setType refuses it.
			Assert.Throws<HelixRuntimeException>(() => group.setType(26));
		}

		[Fact]
		public void ConflictingFixedConnectionsAreReported() {
			Control box = control(50, 20);
			fix(at(box, 1), 10);
			layOut(300, 100);
			Helix helix = layout.getHelix();
			// The box's left and right connections cannot both hold, and the engine lists both as
			// horizontal errors.
			Assert.True(((System.Collections.IList)helix.getHorizontalErrors()).Contains(at(box, 0)));
			Assert.True(((System.Collections.IList)helix.getHorizontalErrors()).Contains(at(box, 1)));
			Assert.Empty(helix.getVerticalErrors());
		}

		[Fact]
		public void PreferredSizeSqueezesNothing() {
			Control first = control(60, 20);
			Control second = control(60, 20);
			preferred(at(first, 0));
			preferred(at(first, 2));
			link(first, 1, second, 0);
			preferred(at(second, 1));
			preferred(at(second, 2));
			// 136 = 5 + 60 + 6 + 60 + 5 across. Going down, 25 = 5 + 20, because the bottoms are
			// left unset and add nothing.
			Assert.Equal(new Size(136, 25), layout.getHelix().getPreferredSize());
		}

		[Fact]
		public void HeldComponentStaysAndItsFixedConnectionsTakeTheNewLengthsButALockedOneKeepsItsOwn() {
			Control held = control(50, 20);
			Control next = control(40, 20);
			fix(at(held, 0), 10);
			ExternalConnection locked = (ExternalConnection)at(held, 1);
			locked.connectTo(layout.getConnectedObject(next), 0);
			fix(locked, 6);
			locked.setLocked(true);
			spring(at(next, 0), 0);
			layOut(300, 100);
			Assert.Equal(66, next.Left);
			HelixComponent component = (HelixComponent)layout.getConnectedObject(held).getObject();
			component.setLocation(new Point(30, 40));
			// Holding pins the moved component and rewrites its fixed connections to fit: the left
			// becomes 30 and the top 40. The locked gap keeps its 6, so next moves to 30 + 50 + 6
			// = 86.
			layout.getHelix().layoutWithHold(new Size(300, 100), new HComponent(held));
			Assert.Equal(new Point(30, 40), held.Location);
			Assert.Equal(30, at(held, 0).getLength());
			Assert.Equal(40, at(held, 2).getLength());
			Assert.Equal(6, locked.getLength());
			Assert.Equal(86, next.Left);
			layOut(300, 100);
			Assert.Equal(new Point(30, 40), held.Location);
		}

		[Fact]
		public void OneColumnGroupStacksItsMembers() {
			Control[] radios = { control(80, 20), control(80, 20), control(80, 20) };
			radios[0].Location = new Point(40, 70);
			HelixGroup group = new HelixGroup(layout, radios);
			group.setColumns(1);
			group.connect();
			group.preferred(12);
			group.spring(13);
			group.fix(14, 0);
			layOut(200, 200);
			for (int i = 0; i < 3; i++) {
				Assert.Equal(0, radios[i].Left);
				// The rows step by 26, a height of 20 plus a gap of 6, and start at the origin
				// whatever the first radio's earlier location was.
				Assert.Equal(26 * i, radios[i].Top);
			}
		}
	}
}
