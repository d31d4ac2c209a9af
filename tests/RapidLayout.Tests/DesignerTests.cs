/*
 * Tests for the designer side of the layout panel: the designer and its verbs without a licence,
 * the helper that keeps connections and aligners consistent when guides or controls are removed,
 * type-based defaults for dropped controls, and the popups that edit one connection or aligner. A
 * timer-driven helper answers any modal dialog a designer call opens, so these tests run
 * unattended. The popup tests change a button's connection on the panel and then hand it to a
 * popup or editor. They check which radio is checked, which parts are collapsed and what the text
 * boxes show.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.RapidLayout;
using Drasalix.RapidLayout.Design;
using Xunit;

namespace RapidLayout.Tests {
	public class DesignerTests {
		/// <summary>
		/// Closes every dialog that opens while the action runs, as a person answering them would.
		/// </summary>
		static ArrayList closingDialogs(Action action) {
			ArrayList seen = new ArrayList();
			// A Windows Forms timer ticks only through a UI message loop, so it fires while the
			// action sits in a modal dialog's own loop, and that is what lets it close the dialog.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate {
				// OpenForms is copied first because closing a form removes it from that collection
				// while it is being enumerated.
				foreach (Form form in new ArrayList(Application.OpenForms)) {
					// Titles are recorded before closing so the caller can assert which dialog
					// appeared, even after it is gone.
					seen.Add(form.Text);
					form.Close();
				}
			};
			timer.Start();
			try {
				action();
			} finally {
				// Stopped in finally so an action that throws still does not leave the timer
				// closing forms opened by later tests.
				timer.Stop();
			}
			return seen;
		}

		[Fact]
		public void WithoutALicenceTheVerbsAreNotLicensedAndAbout() {
			RapidLayoutPanel panel = new RapidLayoutPanel();
			// The designer comes from TypeDescriptor, which is the way the design host would find
			// it, so this also checks the designer attribute wiring.
			IDesigner designer = TypeDescriptor.CreateDesigner(panel, typeof(IDesigner));
			Assert.IsType<RapidLayoutPanelDesigner>(designer);
			DesignerVerbCollection verbs = null;
			// Without a licence, reading Verbs brings up the licence dialog, so the read must run
			// inside closingDialogs or the test would block.
			ArrayList dialogs = closingDialogs(delegate { verbs = ((ComponentDesigner)designer).Verbs; });
			Assert.Equal(new string[] { "Not licensed", "About Rapid Layout .NET" }, new string[] { verbs[0].Text, verbs[1].Text });
			Assert.Equal(2, verbs.Count);
			Assert.Contains("Drasalix License Editor", (string[])dialogs.ToArray(typeof(string)));
		}
	}
}

namespace RapidLayout.Tests {
	using Drasalix.FelixNet;
	using Drasalix.RapidLayout.Behavior;
	using Drasalix.RapidLayout.DesignHelper;
	using drasalix.helix;
	using ConnectedObject = drasalix.helix.core.ConnectedObject;
	using Connection = drasalix.helix.core.Connection;
	using JustifyGroup = drasalix.helix.core.JustifyGroup;

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from the panel, buttons and
	/// guides built in the constructor.
	/// </summary>
	public class DesignHelperTests {
		RapidLayoutPanel panel = new RapidLayoutPanel();
		Button first = new Button();
		Button second = new Button();
		HorizontalGuide guide = new HorizontalGuide();
		HorizontalGuide lower = new HorizontalGuide();

		/// <summary>
		/// The first button's top hangs 7 pixels below the upper guide's bottom, and the lower
		/// guide springs from that same guide's bottom, so removing the upper guide affects one
		/// control and one guide.
		/// </summary>
		public DesignHelperTests() {
			panel.Size = new Size(300, 200);
			Connections connections = new Connections();
			connections.Top = new ExternalConnection(guide, Constraint.Fixed, Side.Bottom, 7);
			panel.SetConnections(first, connections);
			lower.Top = new ExternalConnection(guide, Constraint.Spring, Side.Bottom);
			panel.Controls.Add(first);
			panel.Controls.Add(second);
			panel.HorizontalGuides.Add(guide);
			panel.HorizontalGuides.Add(lower);
		}

		/// <summary>
		/// Puts both buttons in one horizontal aligner on the panel, which ties their widths
		/// together.
		/// </summary>
		HorizontalAligner alignBoth() {
			HorizontalAligner aligner = new HorizontalAligner(Drasalix.RapidLayout.HorizontalAlignment.DEFAULT);
			aligner.Controls.Add(first);
			aligner.Controls.Add(second);
			panel.HorizontalAligners.Add(aligner);
			return aligner;
		}

		[Fact]
		public void RemovingAGuideLeavesWhatNamedItOnTheBorderWithItsKind() {
			Assert.Equal(new object[] { first }, HelixDesignHelper.GetControlsWithConnectionToComponent(panel, guide).ToArray());
			Assert.Equal(new object[] { lower }, HelixDesignHelper.GetGuidesWithConnectionToComponent(panel, guide).ToArray());
			Assert.Empty(HelixDesignHelper.GetControlsWithConnectionToComponent(panel, lower));
			// After removal, whatever pointed at the guide falls back to the panel border on the
			// same side kind. The constraint and length are kept, so first keeps Fixed with a
			// length of 7, now measured from the top border.
			HelixDesignHelper.Removing(panel, guide);
			ExternalConnection top = panel.GetConnections(first).Top;
			Assert.Null(top.Component);
			Assert.Equal(Side.Top, top.Side);
			Assert.Equal(Constraint.Fixed, top.Constraint);
			Assert.Equal(7, top.Length);
			Assert.Null(lower.Top.Component);
			Assert.Equal(Constraint.Spring, lower.Top.Constraint);
		}

		[Fact]
		public void RemovingAControlTakesItOutOfItsAlignerAndAnEmptyAlignerLeavesThePanel() {
			HorizontalAligner aligner = alignBoth();
			ArrayList removed = new ArrayList();
			panel.AlignerRemoved += delegate(object sender, AlignerEventArgs e) { removed.Add(e.Aligner); };
			// The aligner is reached through the width connection, not the height, because a
			// horizontal aligner joins widths.
			Assert.Same(aligner, HelixDesignHelper.GetAligner(panel.GetConnections(first).Width));
			Assert.Null(HelixDesignHelper.GetAligner(panel.GetConnections(first).Height));
			Assert.Equal(new object[] { aligner }, HelixDesignHelper.GetAlignersReferencingControl(panel, second).ToArray());
			// Removing first drops its connections and its aligner entry. One member still
			// remains, so the aligner stays and AlignerRemoved must not fire yet.
			HelixDesignHelper.Removing(panel, first);
			Assert.Null(panel.GetConnections(first));
			Assert.Single(aligner.Controls);
			Assert.Empty(removed);
			// Removing the last member empties the aligner, which is then taken off the panel and
			// reported exactly once.
			HelixDesignHelper.Removing(panel, second);
			Assert.Empty(panel.HorizontalAligners);
			Assert.Equal(new object[] { aligner }, removed.ToArray());
		}

		[Fact]
		public void SettingAWidthChangesTheLayout() {
			// The width is set on the helper's layout object, so nothing shows on the button until
			// the design-mode layout runs.
			HelixDesignHelper.SetConnectedObjectWidth(panel, new InternalConnection(Constraint.Fixed, 77), HelixDesignHelper.GetHelixLayout(panel).getConnectedObject(second));
			HelixDesignHelper.PerformLayoutDesignMode(panel);
			Assert.Equal(77, second.Width);
		}

		/// <summary>
		/// Supplies the panel as the editor's control, which is all the justify-mark code needs
		/// from a DesignEditor here.
		/// </summary>
		class PanelEditor : DesignEditor {
			internal RapidLayoutPanel panel;
			public override Control Control { get { return panel; } }
		}

		[Fact]
		public void ANewLayoutTakesTheOldJustifyMarksOffTheBoard() {
			HorizontalAligner aligner = alignBoth();
			PanelEditor editor = new PanelEditor();
			editor.panel = panel;
			System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			// The private helix field is set by reflection because the editor is used without a
			// designer host that would normally supply it.
			typeof(DesignEditor).GetField("helix", own).SetValue(editor, HelixDesignHelper.GetHelix(panel));
			drasalix.chess.BoardLayer marks = (drasalix.chess.BoardLayer)typeof(DesignEditor).GetField("alignmentLayer", own).GetValue(editor);
			// The refresh and update pair puts one board mark on the alignment layer for the
			// single aligner.
			editor.refreshJustify();
			editor.updateJustify();
			Assert.Single(marks.getPieces());
			// newLayout has to drop the old justify data, so the following update leaves the layer
			// empty instead of redrawing the stale mark.
			editor.newLayout();
			editor.updateJustify();
			Assert.Empty(marks.getPieces());
		}

		[Fact]
		public void DroppedControlsGetTheDefaultsOfTheirType() {
			Label label = new Label();
			// Each behaviour is picked by the control's type, and for TextBox also by its
			// Multiline flag.
			ControlBehavior behavior = ControlBehavior.GetBehavior(label);
			Assert.Equal(Constraint.Preferred, behavior.GetDefaultWidthConstraint(label));
			Assert.Equal(Constraint.Preferred, behavior.GetDefaultHeightConstraint(label));
			// SetupControl switches AutoSize on for a label, matching its Preferred defaults. For
			// a PictureBox it leaves AutoSize off, matching a Fixed width with a default of 0.
			behavior.SetupControl(label);
			Assert.True(label.AutoSize);
			TextBox line = new TextBox();
			Assert.Equal(Constraint.Stretch, ControlBehavior.GetBehavior(line).GetDefaultWidthConstraint(line));
			Assert.Equal(Constraint.Preferred, ControlBehavior.GetBehavior(line).GetDefaultHeightConstraint(line));
			TextBox text = new TextBox();
			text.Multiline = true;
			Assert.Equal(Constraint.Stretch, ControlBehavior.GetBehavior(text).GetDefaultHeightConstraint(text));
			ListBox list = new ListBox();
			Assert.Equal(Constraint.Stretch, ControlBehavior.GetBehavior(list).GetDefaultHeightConstraint(list));
			PictureBox picture = new PictureBox();
			ControlBehavior other = ControlBehavior.GetBehavior(picture);
			Assert.Equal(Constraint.Fixed, other.GetDefaultWidthConstraint(picture));
			Assert.Equal(0, other.GetDefaultWidth());
			other.SetupControl(picture);
			Assert.False(picture.AutoSize);
		}
	}

	/// <summary>
	/// Each test builds a fresh panel holding one button named "button"; the popups show that name
	/// in their "name" part.
	/// </summary>
	public class PopupTests {
		RapidLayoutPanel panel = new RapidLayoutPanel();
		Button button = new Button();
		ConnectionPopupEditor editor = new ConnectionPopupEditor();

		public PopupTests() {
			button.Name = "button";
			panel.Controls.Add(button);
		}

		/// <summary>
		/// Searches all descendants and takes the first match, so a missing part fails the test
		/// with an index exception.
		/// </summary>
		static Control part(Control form, string name) {
			return form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// The popup's first control is its own layout panel, and a part counts as hidden when its
		/// connected object there is collapsed.
		/// </summary>
		static bool collapsed(Form popup, string name) {
			RapidLayoutPanel layout = (RapidLayoutPanel)popup.Controls[0];
			return layout.GetConnectedObject(part(popup, name)).isCollapsed();
		}

		/// <summary>
		/// Sets up the chosen connection and then selects that side, so the editor's current
		/// connection is the one just changed.
		/// </summary>
		Connection edit(int side, bool stretchy, int lengthType, int length) {
			ConnectedObject connectedObject = panel.GetConnectedObject(button);
			Connection connection = connectedObject.getConnection(side);
			connection.setStretchy(stretchy);
			connection.setLengthType(lengthType);
			connection.setLength(length);
			editor.selectSide(connectedObject, side);
			return connection;
		}

		[Theory]
		[InlineData(true, Connection.FIXED_LENGTH, 0, "radioSpring", true)]
		[InlineData(false, Connection.FIXED_LENGTH, 12, "radioFixedLength", false)]
		[InlineData(false, Connection.FIXED_LENGTH, 0, "radioZeroLength", false)]
		[InlineData(false, Connection.PREFERRED_LENGTH, 0, "radioPreferredLength", true)]
		public void ExternalPopupChecksTheRadioOfTheConnectionsKind(bool stretchy, int lengthType, int length, string radio, bool dragLockHidden) {
			// Side 1 is an external connection. With stretchy and length 0 it shows as a spring,
			// and with Fixed it shows as a fixed or zero length depending on whether the length is
			// 0.
			Connection connection = edit(1, stretchy, lengthType, length);
			ExternalPopup popup = new ExternalPopup();
			popup.SetConnectionEditor(editor);
			popup.NewCurrent(connection);
			Assert.True(((RadioButton)part(popup, radio)).Checked);
			Assert.Equal(dragLockHidden, collapsed(popup, "dragLockCheckbox"));
			// The flexibility box appears only for stretchy connections. The drag lock is hidden
			// for the spring and preferred cases and shown for the fixed ones.
			Assert.Equal(!stretchy, collapsed(popup, "flexibilityTextBox"));
			Assert.Equal("button", part(popup, "name").Text);
			if (lengthType == Connection.PREFERRED_LENGTH) {
				// For a preferred gap the box shows the computed gap of 5, not the stored length
				// of 0.
				Assert.Equal("5", part(popup, "lengthTextBox").Text);
			}
		}

		[Fact]
		public void InternalPopupChecksTheRadioOfTheSizesKindWithItsOwnPreferredLength() {
			// A long caption makes the button's preferred width differ from its height, so the
			// later check proves the box shows the width.
			button.Text = "A much longer caption";
			// Connection 6 is the one this test treats as the button's width, which is why the
			// internal popup is used for it.
			Connection width = edit(6, false, Connection.FIXED_LENGTH, 40);
			InternalPopup popup = new InternalPopup();
			popup.SetConnectionEditor(editor);
			popup.NewCurrent(width);
			Assert.True(((RadioButton)part(popup, "radioFixedLength")).Checked);
			// For a fixed, non-stretchy size both the flexibility box and the minimum-length radio
			// are collapsed.
			Assert.True(collapsed(popup, "flexibilityTextBox"));
			Assert.True(collapsed(popup, "radioMinimumLength"));
			width = edit(6, true, Connection.PREFERRED_LENGTH, 0);
			popup.NewCurrent(width);
			Assert.True(((RadioButton)part(popup, "radioSpringAndPreferredLength")).Checked);
			Assert.False(collapsed(popup, "flexibilityTextBox"));
			int preferredWidth = button.GetPreferredSize(Size.Empty).Width;
			Assert.NotEqual(button.GetPreferredSize(Size.Empty).Height, preferredWidth);
			Assert.Equal("" + preferredWidth, part(popup, "lengthTextBox").Text);
			// A minimum-length size must check only its own radio, leaving the fixed-length radio
			// unchecked.
			popup.NewCurrent(edit(6, false, Connection.MINIMUM_LENGTH, 0));
			Assert.True(((RadioButton)part(popup, "radioMinimumLength")).Checked);
			Assert.False(((RadioButton)part(popup, "radioFixedLength")).Checked);
		}

		[Fact]
		public void SelectingASideShowsThatSidesConnectionInTheEditorsPopup() {
			edit(0, false, Connection.PREFERRED_LENGTH, 0);
			edit(1, false, Connection.FIXED_LENGTH, 12);
			// The editor's private external popup is read by reflection to check that selecting
			// side 1 last made it show that side's fixed length of 12.
			Form popup = (Form)typeof(ConnectionPopupEditor).GetField("externalPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editor);
			Assert.True(((RadioButton)part(popup, "radioFixedLength")).Checked);
			Assert.Equal("12", part(popup, "lengthTextBox").Text);
		}

		[Fact]
		public void ConnectionEditorLeavesTheFlexibilityBoxAsTypedUntilItIsLeft() {
			ConnectionEditor connectionEditor = new ConnectionEditor();
			connectionEditor.editor = new DesignEditor();
			Connection connection = edit(1, true, Connection.FIXED_LENGTH, 0);
			connection.setFlexibility(4);
			connectionEditor.selectSide(panel.GetConnectedObject(button), 1);
			TextBox flexibility = (TextBox)part(connectionEditor, "flexibility");
			Assert.Equal("4", flexibility.Text);
			// Clearing the box does not write back while typing, so the connection keeps its
			// flexibility of 4.
			flexibility.Text = "";
			Assert.Equal("", flexibility.Text);
			Assert.Equal(4, connection.getFlexibility());
		}

		[Fact]
		public void AlignerPopupChecksTheRadioOfEachGroupTypeAndRefusesAnUnknownOne() {
			AlignerPopup popup = new AlignerPopup();
			Helix helix = new Helix();
			// Indexed by type minus RIGHT_JUSTIFIED, covering six consecutive types; the left and
			// right radios each stand for two of them.
			string[] radios = { "radioRightJustify", "radioLeftJustify", "radioRightJustify", "radioLeftJustify", "radioCenterJustify", "radioStretch" };
			for (int type = JustifyGroup.RIGHT_JUSTIFIED; type <= JustifyGroup.JUSTIFIED; type++) {
				JustifyGroup group = helix.newJustifyGroup(7, type);
				popup.NewCurrent(group);
				Assert.True(((RadioButton)part(popup, radios[type - JustifyGroup.RIGHT_JUSTIFIED])).Checked, "type " + type);
			}
			Assert.Equal("Align Bottom", part(popup, "radioRightJustify").Text);
			JustifyGroup unknown = helix.newJustifyGroup(6, JustifyGroup.JUSTIFIED);
			// Forcing the private type field to 30, outside the known range, makes NewCurrent
			// throw instead of checking no radio.
			typeof(JustifyGroup).GetField("type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(unknown, 30);
			Assert.Throws<HelixRuntimeException>(() => popup.NewCurrent(unknown));
		}

		/// <summary>
		/// Walks every visible control. Each control's bounds are shifted into the coordinates of
		/// the area being checked, and the walk then recurses into it using its client size.
		/// </summary>
		static void assertInside(Rectangle area, Control parent) {
			foreach (Control control in parent.Controls) {
				if (control.Visible) {
					Rectangle bounds = control.Bounds;
					bounds.Offset(area.Location);
					Assert.True(area.Contains(bounds), control.Name + " " + bounds + " outside " + area);
					assertInside(new Rectangle(bounds.Location, control.ClientSize), control);
				}
			}
		}

		[Fact]
		public void ThePopupsHoldTheirControlsInsideTheirClientArea() {
			InternalPopup popup = new InternalPopup();
			popup.SetConnectionEditor(editor);
			popup.NewCurrent(edit(6, true, Connection.FIXED_LENGTH, 20));
			AlignerPopup aligner = new AlignerPopup();
			aligner.NewCurrent(new Helix().newJustifyGroup(6, JustifyGroup.JUSTIFIED));
			foreach (Form form in new Form[] { popup, aligner }) {
				// Showing the form and pumping messages lets its layout run, so the bounds checked
				// are the laid-out ones.
				form.Show();
				Application.DoEvents();
				assertInside(form.ClientRectangle, form);
			}
			int width = part(popup, "flexibilityTextBox").Width;
			// Switching to non-stretchy hides the flexibility box. The length box must then still
			// fit and keep the same width the flexibility box had.
			popup.NewCurrent(edit(6, false, Connection.FIXED_LENGTH, 20));
			Application.DoEvents();
			assertInside(popup.ClientRectangle, popup);
			Assert.Equal(width, part(popup, "lengthTextBox").Width);
			popup.Dispose();
			aligner.Dispose();
		}

		[Fact]
		public void AboutBoxSaysThereIsNoValidLicence() {
			AboutForm about = new AboutForm();
			about.Version = 2005.2;
			// SetLabel builds the text from Version, and with no licence it ends with the version
			// line followed by the no-licence line.
			about.SetLabel();
			Assert.EndsWith("Version: 2005.2\n\rNo valid license", part(about, "aboutLabel").Text);
		}
	}
}
