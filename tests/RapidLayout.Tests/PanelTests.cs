/*
 * Exercises RapidLayoutPanel's link between WinForms controls and helix ConnectedObjects:
 * connections set on detached controls, lookup inside a ControlAdded handler, edits made through
 * either the Connections wrapper or the helix object, guide removal, aligner-to-JustifyGroup
 * binding and collapsing. xUnit builds a new instance for each test, so each test gets a fresh
 * 300x200 panel and two named buttons from the constructor. Tests read positions only after
 * something lays out the panel: PerformLayout, adding a guide or collapsing a control.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.RapidLayout;
using AnchorDirection = drasalix.helix.core.AnchorDirection;
using ConnectedObject = drasalix.helix.core.ConnectedObject;
using JustifyGroup = drasalix.helix.core.JustifyGroup;
using Xunit;

namespace RapidLayout.Tests {
	public class PanelTests {
		RapidLayoutPanel panel = new RapidLayoutPanel();
		Button first = new Button();
		Button second = new Button();

		/// <summary>
		/// The fixed 300x200 size gives the border and spring connections in the tests a known area
		/// to lay out against.
		/// </summary>
		public PanelTests() {
			panel.Size = new Size(300, 200);
			first.Name = "first";
			second.Name = "second";
		}

		[Fact]
		public void DetachedConnectionsSetBeforeTheControlsAreAddedReadBackWithTheirKinds() {
			// All connections are stored before either control is in the panel, and the Right
			// connection names second before second is added; the test expects all of them to
			// survive the later Controls.Add calls.
			Connections connections = new Connections();
			connections.Left = new ExternalConnection(Constraint.Spring, Side.Left);
			// Neighbour is written but the asserts below expect it to read back as Fixed with
			// IsReversible set, while TEXT_BASELINE reads back as Baseline with IsReversible
			// false.
			connections.Right = new ExternalConnection(second, Constraint.Neighbour, Side.Left, 12, DragLock.ConnectionKeepsFixedSideOnDrag);
			connections.Top = new ExternalConnection(second, Constraint.TEXT_BASELINE, Side.Top);
			// Groupsize is expected back as Minimum and Percentage as Stretch, so the kind read
			// back is not always the kind written.
			connections.Bottom = new ExternalConnection(Constraint.Groupsize, Side.Bottom);
			connections.Width = new InternalConnection(Constraint.Fixed, 40);
			connections.Height = new InternalConnection(Constraint.Percentage);
			panel.SetConnections(first, connections);
			Connections back = new Connections();
			back.Left = new ExternalConnection(first, Constraint.Preferred, Side.Right);
			panel.SetConnections(second, back);
			panel.Controls.Add(first);
			panel.Controls.Add(second);

			Connections read = panel.GetConnections(first);
			Assert.Equal(Constraint.Spring, read.Left.Constraint);
			Assert.Null(read.Left.Component);
			Assert.Equal(Constraint.Fixed, read.Right.Constraint);
			Assert.Same(second, read.Right.Component);
			Assert.Equal(Side.Left, read.Right.Side);
			Assert.Equal(12, read.Right.Length);
			Assert.Equal(DragLock.ConnectionKeepsFixedSideOnDrag, read.Right.DragLock);
			Assert.True(read.Right.IsReversible);
			Assert.False(read.Top.IsReversible);
			Assert.Equal(Constraint.Baseline, read.Top.Constraint);
			Assert.Equal(Constraint.Minimum, read.Bottom.Constraint);
			Assert.Equal(Side.Bottom, read.Bottom.Side);
			Assert.Equal(Constraint.Fixed, read.Width.Constraint);
			Assert.Equal(40, read.Width.Length);
			Assert.Equal(Constraint.Stretch, read.Height.Constraint);
			// A button that was never added and never given connections has no entry, so the
			// lookup returns null rather than an empty set.
			Assert.Null(panel.GetConnections(new Button()));
		}

		[Fact]
		public void AControlAddedHandlerFindsTheNewControlsConnections() {
			Connections found = null;
			// The handler runs inside Controls.Add, so a non-null result shows that a control with
			// no SetConnections call already has a Connections object when ControlAdded fires.
			panel.ControlAdded += delegate(object sender, ControlEventArgs e) { found = panel.GetConnections(e.Control); };
			panel.Controls.Add(first);
			Assert.NotNull(found);
		}

		[Fact]
		public void BoundConnectionsAndHelixConnectionsAreOneState() {
			panel.Controls.Add(first);
			// No SetConnections call was made, so this is the panel's default object; writing its
			// members below must reach layout without storing it again.
			Connections connections = panel.GetConnections(first);
			connections.Left.Constraint = Constraint.Fixed;
			connections.Left.Length = 40;
			// CopyFrom changes the existing Width in place, and the test expects that change to
			// reach layout just as the direct Left edits do.
			connections.Width.CopyFrom(new InternalConnection(Constraint.Fixed, 70));
			panel.PerformLayout();
			Assert.Equal(40, first.Left);
			Assert.Equal(70, first.Width);
			ConnectedObject helixObject = panel.GetConnectedObject(first);
			// The reverse direction: making helix connection 0 stretchy is expected to show up as
			// Left turning Spring, so both views share one state rather than holding copies.
			helixObject.getConnection(0).setStretchy(true);
			Assert.Equal(Constraint.Spring, panel.GetConnections(first).Left.Constraint);
		}

		[Fact]
		public void RemovingAGuideRaisesRemovingBeforeRemovedAndFreesWhatWasTiedToIt() {
			HorizontalGuide guide = new HorizontalGuide();
			Connections connections = new Connections();
			connections.Top = new ExternalConnection(guide, Constraint.Fixed, Side.Bottom, 20);
			connections.Bottom = new ExternalConnection(Constraint.Spring, Side.Bottom);
			panel.SetConnections(first, connections);
			// The guide sits 50 below the panel top, and first's top is tied 20 below the guide's
			// bottom side.
			guide.Top = new ExternalConnection(Constraint.Fixed, Side.Top, 50);
			panel.Controls.Add(first);
			ArrayList events = new ArrayList();
			panel.GuideAdded += delegate(object sender, GuideEventArgs e) { events.Add("added"); };
			// Contains is sampled inside each handler to show that the guide is still in the
			// collection during GuideRemoving and already gone during GuideRemoved.
			panel.GuideRemoving += delegate(object sender, GuideEventArgs e) { events.Add("removing " + panel.HorizontalGuides.Contains(e.Guide)); };
			panel.GuideRemoved += delegate(object sender, GuideEventArgs e) { events.Add("removed " + panel.HorizontalGuides.Contains(e.Guide)); };
			panel.HorizontalGuides.Add(guide);
			// Adding the guide is enough to lay out the panel; no PerformLayout runs before this
			// check.
			Assert.Equal(guide.Distance + 20, first.Top);
			panel.HorizontalGuides.Remove(guide);
			Assert.Equal(new object[] { "added", "removing True", "removed False" }, events.ToArray());
			Connections read = panel.GetConnections(first);
			// After removal the top connection loses its target but keeps Fixed and length 20, so
			// it now measures from the panel edge and top becomes 20.
			Assert.Null(read.Top.Component);
			Assert.Equal(Constraint.Fixed, read.Top.Constraint);
			Assert.Equal(20, first.Top);
		}

		[Fact]
		public void AlignerIsBoundToItsJustifyGroupBothWays() {
			first.Width = 30;
			second.Width = 90;
			panel.Controls.Add(first);
			panel.Controls.Add(second);
			ArrayList added = new ArrayList();
			panel.AlignerAdded += delegate(object sender, AlignerEventArgs e) { added.Add(e.Aligner); };
			// Size alignment is expected to give every member the widest member's width, so first
			// grows from 30 to 90.
			HorizontalAligner aligner = new HorizontalAligner(Drasalix.RapidLayout.HorizontalAlignment.Size);
			// first joins before the aligner is in the panel and second joins after, so membership
			// has to carry over on Add and keep updating afterwards; the group count below expects
			// both.
			aligner.Controls.Add(first);
			panel.HorizontalAligners.Add(aligner);
			aligner.Controls.Add(second);
			Assert.Same(aligner, added[0]);
			panel.PerformLayout();
			Assert.Equal(90, first.Width);
			JustifyGroup group = panel.GetConnectedObject(first).getInternalConnection(AnchorDirection.HORIZONTAL).getJustifyGroup();
			Assert.Equal(2, group.getMembers().Count);
			// The binding runs both ways: changing the helix group's type updates the aligner's
			// Alignment, and setting Alignment updates the group's type.
			group.setType(JustifyGroup.WIDEST_RIGHT_JUSTIFIED);
			Assert.Equal(Drasalix.RapidLayout.HorizontalAlignment.Right, aligner.Alignment);
			aligner.Alignment = Drasalix.RapidLayout.HorizontalAlignment.Center;
			Assert.Equal(JustifyGroup.CENTER_JUSTIFIED, group.getType());
		}

		[Fact]
		public void CollapsedControlIsHiddenAndLeavesNoRoom() {
			// first sits above second with a Preferred gap, both are 20 high, and second is tied
			// to the bottom border by a Spring.
			Connections above = new Connections();
			above.Bottom = new ExternalConnection(second, Constraint.Preferred, Side.Top);
			above.Height = new InternalConnection(Constraint.Fixed, 20);
			panel.SetConnections(first, above);
			Connections below = new Connections();
			below.Top = new ExternalConnection(first, Constraint.Preferred, Side.Bottom);
			below.Height = new InternalConnection(Constraint.Fixed, 20);
			below.Bottom = new ExternalConnection(Constraint.Spring, Side.Bottom);
			panel.SetConnections(second, below);
			panel.Controls.Add(first);
			panel.Controls.Add(second);
			panel.PerformLayout();
			Assert.Equal(31, second.Top);
			// SetCollapsed both hides the control and relays out; no PerformLayout runs before the
			// next checks, and second moving from 31 up to 5 shows first no longer takes room in
			// the column.
			panel.SetCollapsed(first, true);
			Assert.False(first.Visible);
			Assert.Equal(5, second.Top);
		}
	}
}
