/*
 * Acts as the design-time editor for a RapidLayoutPanel. Initialize subscribes to selection,
 * component-change, host-transaction, design-surface and panel events, and most handlers re-run a
 * design-mode layout through HelixDesignHelper between SuspendListeners/StartChange and
 * EndChange/InformListeners. Nearly every editing handler returns early unless IsLicensed, and the
 * licence found through a LicenseStore is written onto the panel's SerialNumber. A control dropped
 * by mouse drag gets default width and height connections when added, and on its first location
 * change it is wired to nearby guides and sibling controls. The loadingOrUnloading and
 * mouseDragEnd flags are shared by the handlers and change what each one does during surface load
 * or unload and during a drop.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Drasalix.FelixNet;
using Drasalix.RapidLayout;
using Drasalix.RapidLayout.Design;
using Drasalix.RapidLayout.DesignHelper;
using Drasalix.RapidLayout.Behavior;

using Drasalix.License;

namespace Drasalix.RapidLayout.Design
{

	public class RapidLayoutPanelDesigner : DesignEditor
	{
		/// <summary>
		/// Passed to every LicenseStore built here and shown as AboutForm.Version; it is static, so
		/// every designer instance uses the same value.
		/// </summary>
		static double VERSION = 2005.2;

		/// <summary>
		/// Built once on the first read of Verbs and never rebuilt, so a licence gained later does
		/// not change this designer's verb list.
		/// </summary>
		DesignerVerbCollection verbs;
		/// <summary>
		/// Set in Control_ControlAdded and cleared at the start of OnMouseDragEnd and after
		/// doLocationChanged, so only a control added during the current drop can be auto-located.
		/// </summary>
		Control lastAddedControl;
		/// <summary>
		/// Created lazily by ProcessLicense or ShowLicenseEditor and reused from then on.
		/// </summary>
		LicenseStore store = null;
		/// <summary>
		/// Set only after every licence check and the editor have failed, so ProcessLicense does
		/// not prompt the user again for this designer.
		/// </summary>
		bool licenseProcessed = false;
		/// <summary>
		/// True only while base.OnMouseDragEnd runs; ControlAdded, doLocationChanged,
		/// Control_Layout and UpdateSelection all act differently while it is set.
		/// </summary>
		bool mouseDragEnd = false;

		public RapidLayoutPanelDesigner()
		{

		}

		public override void Initialize(IComponent component)
		{

			base.Initialize (component);

			// The panel's own guides and connections replace the designer grid.
			this.DrawGrid = false;

			ISelectionService service;
			service = GetSelectionService();

			// Keeps the internal selection in step with the designer's selection through
			// UpdateSelection.
			service.SelectionChanged +=
				new EventHandler(this.OnSelectionChanged);

			IComponentChangeService changeService = GetComponentChangeService();

			// Lets guides and child controls detach their connections before the host removes
			// them.
			changeService.ComponentRemoving +=
				new ComponentEventHandler(
					this.changeService_ComponentRemoving);

			changeService.ComponentChanged +=
				new ComponentChangedEventHandler(
					this.changeService_ComponentChanged);

			this.Control.ControlAdded +=
				new ControlEventHandler(this.Control_ControlAdded);

			this.Control.ControlRemoved +=
				new ControlEventHandler(this.Control_ControlRemoved);

			Panel.GuideAdded +=
				new GuideEventHandler(this.Panel_GuideAdded);
			Panel.GuideRemoving +=
				new GuideEventHandler(this.Panel_GuideRemoving);
			Panel.GuideRemoved +=
				new GuideEventHandler(this.Panel_GuideRemoved);
			Panel.AlignerAdded +=
				new AlignerEventHandler(this.Panel_AlignerAdded);
			Panel.AlignerRemoved +=
				new AlignerEventHandler(this.Panel_AlignerRemoved);
			Panel.SizeChanged +=
				new EventHandler(this.Panel_SizeChanged);

			Panel.ParentChanged +=
				new EventHandler(this.Panel_ParentChanged);

			IDesignerHost host = GetDesignerHost();

			host.TransactionClosing +=
				new DesignerTransactionCloseEventHandler(
					this.RapidLayoutPanelDesigner_TransactionClosing);

			Panel.Scroll +=
				new ScrollEventHandler(this.Panel_Scroll);

			// If the design surface has not finished loading, the flag stays true and layout work
			// is skipped until the Loaded handler clears it. Without a surface there is no Loaded
			// event, so the flag is cleared at once.
			if(GetDesignSurface() != null) {
				loadingOrUnloading = !(GetDesignSurface().IsLoaded);

				GetDesignSurface().Loaded +=
					new LoadedEventHandler(this.RapidLayoutPanelDesigner_Loaded);

				GetDesignSurface().Unloading +=
					new EventHandler(this.RapidLayoutPanelDesigner_Unloading);

				GetDesignSurface().Unloaded +=
					new EventHandler(this.RapidLayoutPanelDesigner_Unloaded);
			} else {
				loadingOrUnloading = false;
			}

			// Control_Layout runs a deferred helix update when HelixDesignHelper marks one as
			// pending.
			this.Control.Layout +=
				new LayoutEventHandler(this.Control_Layout);

			// Called after all subscriptions, so it may show licence dialogs or the licence editor
			// while the designer initializes.
			ProcessLicense();

			// Unlicensed panels are stamped "Unlicensed", and the property is written only when it
			// differs, which avoids a needless property change each time the designer opens.
			if(license == null) {
				if(Panel.SerialNumber == null ||
					!Panel.SerialNumber.Equals("Unlicensed")) {
					Panel.SerialNumber = "Unlicensed";
				}
				return;
			} else if(Panel.SerialNumber !=
				license.Serial.Number) {
				// Copies the licence serial onto the panel only when the stored value differs.
				if(Panel.SerialNumber == null ||
					!Panel.SerialNumber.Equals(
						license.Serial.Number)) {
					Panel.SerialNumber =
						license.Serial.Number;
				}
			}

		}

		/// <summary>
		/// A panel placed inside a GroupBox outside load and unload is set to fill it and to grow
		/// and shrink with its contents; panels in other parents are left alone.
		/// </summary>
		void Panel_ParentChanged(object sender, EventArgs e)
		{

			if(!loadingOrUnloading &&
				this.Control != null &&
				this.Control.Parent != null &&
				this.Control.Parent is GroupBox) {
				Panel.Dock = DockStyle.Fill;
				Panel.AutoSize = true;
				Panel.AutoSizeMode =
					AutoSizeMode.GrowAndShrink;
			}
		}

		/// <summary>
		/// Ignores Size, Location, Width, Height, X and Y changes, which reach the layout through
		/// ChildControl_LocationChanged and ChildControl_SizeChanged. Any other property change on
		/// a direct child of the panel triggers a design-mode layout.
		/// </summary>
		void changeService_ComponentChanged(object sender,
			ComponentChangedEventArgs e)
		{

			string name = "";
			// Some change notifications have no member; those, and members whose Name read throws
			// NullReferenceException, are ignored.
			if(e.Member == null) return;
			
			try {
				name = e.Member.Name;
			} catch(System.NullReferenceException) {
				return;
			}

			if(!(name.Equals("Size") ||
				name.Equals("Location") ||
				name.Equals("Width") ||
				name.Equals("Height") ||
				name.Equals("X") ||
				name.Equals("Y"))) {
				if(e.Component is Control) {
					Control ctrl = (Control) e.Component;
					if(Panel.Controls.Contains(ctrl)) {

						// Skips the relayout when this designer is already inside a change, when
						// the helix layout is running, or during load and unload. Without this
						// guard the layout's own property writes would cause it to run again.
						if(!IsInChange() &&
							!(HelixLayout.isLayingOut()) &&
							!loadingOrUnloading) {

							StartChange();
							SuspendListeners();

							PerformLayoutDesignMode();

							EndChange();
							InformListeners();

						}
					}
				}
			}

		}

		/// <summary>
		/// No licence check is made here because PerformLayoutDesignMode makes its own.
		/// </summary>
		void Panel_SizeChanged(object sender, EventArgs e)
		{

			SuspendListeners();

			PerformLayoutDesignMode();
			
			InformListenersNoCatchup();

		}

		/// <summary>
		/// The flag is cleared before the layout call, since PerformLayoutDesignMode does nothing
		/// while loadingOrUnloading is true.
		/// </summary>
		void RapidLayoutPanelDesigner_Loaded(object sender,
			LoadedEventArgs e)
		{

			SuspendListeners();
		
			loadingOrUnloading = false;

			PerformLayoutDesignMode();
			InformListenersNoCatchup();
		}

		/// <summary>
		/// Resumes the listeners suspended in RapidLayoutPanelDesigner_Unloading.
		/// </summary>
		void RapidLayoutPanelDesigner_Unloaded(object sender,
			EventArgs e)
		{

			InformListenersNoCatchup();
		}

		/// <summary>
		/// While the flag is set, the layout, location, size and removal handlers skip their layout
		/// steps as the surface tears its components down.
		/// </summary>
		void RapidLayoutPanelDesigner_Unloading(object sender,
			EventArgs e)
		{

			loadingOrUnloading = true;

			SuspendListeners();
		}

		/// <summary>
		/// Walks the store in index order and takes the first licence that ActivateLicense accepts.
		/// Failing that, it notes expired licences, warns about licences past their activation
		/// date, and accepts the first licence that is valid but not activated, with a notice. The
		/// expiry warning appears only when no licence is accepted. For licences [expired,
		/// valid-unactivated], index 0 sets expired, index 1 is accepted and true is returned, so
		/// no expiry message is shown.
		/// </summary>
		bool CheckLicenses()
		{

			bool expired = false;
			for(int i = 0; i < store.NumberOfLicenses(); ++i) {
				if(store.ActivateLicense(null, i, true)) {
					license = store.GetLicense(i);
					return true;
				}
				if(store.HasLicenseExpired(i)) {
					expired = true;
				} else if(store.HasActivateDatePast(i)) {
					MessageBox.Show(
						"You are no longer able to use" +
						" the license unless you " +
						"activate it: " +
						store.GetLicense(i).LicensedTo,
						"Valid License",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				} else if(store.HasValidLicense(i)) {
					MessageBox.Show(
						"Valid unactivated license found" +
						" for: " +
						store.GetLicense(i).LicensedTo,
						"Valid License");
					license = store.GetLicense(i);
					return true;
				}
			}
			if(expired) {
				MessageBox.Show(
					"Your license has expired",
					"License Expired",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			return false;
		}

		/// <summary>
		/// Same walk as CheckLicenses, except that it only tests IsActiveLicense instead of trying
		/// to activate. ProcessLicense uses it after the licence editor has closed.
		/// </summary>
		bool CheckLicenses2()
		{

			bool expired = false;
			for(int i = 0; i < store.NumberOfLicenses(); ++i) {
				if(store.IsActiveLicense(i)) {
					license = store.GetLicense(i);
					return true;
				}
				if(store.HasLicenseExpired(i)) {
					expired = true;
				} else if(store.HasActivateDatePast(i)) {
					MessageBox.Show(
						"You are no longer able to use" +
						" the license unless you " +
						"activate it: " +
						store.GetLicense(i).LicensedTo,
						"Valid License",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				} else if(store.HasValidLicense(i)) {
					MessageBox.Show(
						"Valid unactivated license found" +
						" for: " +
						store.GetLicense(i).LicensedTo,
						"Valid License");
					license = store.GetLicense(i);
					return true;
				}
			}
			if(expired) {
				MessageBox.Show(
					"Your license has expired",
					"License Expired",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			return false;
		}

		/// <summary>
		/// The editor is modal and works on the shared store, so licences entered there are seen by
		/// the next check.
		/// </summary>
		internal void ShowLicenseEditor()
		{

			if(store == null) {
				store = new LicenseStore(
					GetEdition(), VERSION);
			}
			LicenseEditor le = new LicenseEditor(store);
			le.ShowDialog();
		}

		void OnLicense(object sender, EventArgs args)
		{

			ShowLicenseEditor();
		}

		/// <summary>
		/// Gives the dialog the version, the current licence (which may be null) and this designer,
		/// then disposes it once the modal dialog closes.
		/// </summary>
		internal void OnCheckVersion(object sender, EventArgs args)
		{
			AboutForm about = new AboutForm();
			about.Version = VERSION;
			about.License = license;
			about.Designer = this;
			about.SetLabel();
			about.ShowDialog();
			about.Dispose();
		}

		/// <summary>
		/// Order: try the stored licences, then open the editor, then check again. On success,
		/// license is set and the next call returns at once. On failure, licenseProcessed stops any
		/// later prompts.
		/// </summary>
		void ProcessLicense()
		{
			if(licenseProcessed) return;
			if(license != null) return;	

			if(store == null) {
				store = new LicenseStore(
					GetEdition(), VERSION);
			}

			if(CheckLicenses()) {
				return;
			}

			ShowLicenseEditor();

			if(CheckLicenses2()) {
				return;
			}

			licenseProcessed = true;

			MessageBox.Show(
				"You have no valid licenses for Rapid Layout.NET",
				"No License",
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Scrolling moves the child controls, so the designer selection is cleared and updateHelix
		/// runs inside a change bracket.
		/// </summary>
		void Panel_Scroll(object sender, ScrollEventArgs e)
		{

			if(!IsLicensed) return;

			clearDesignerSelection();

			StartChange();
			updateHelix();
			EndChange();

		}

		/// <summary>
		/// The single gate for design-mode layouts: it does nothing for an unlicensed panel or
		/// during load and unload.
		/// </summary>
		void PerformLayoutDesignMode()
		{

			if(!IsLicensed) return;

			if(!loadingOrUnloading) {
				HelixDesignHelper.
					PerformLayoutDesignMode(Panel);
			}

		}

		/// <summary>
		/// Relayouts once when each host transaction closes, so the edits batched in it settle
		/// together.
		/// </summary>
		void RapidLayoutPanelDesigner_TransactionClosing(object sender,
			DesignerTransactionCloseEventArgs e)
		{
			if(!IsLicensed) return;

			if(Panel != null) {

				PerformLayoutDesignMode();
			}
		}

		/// <summary>
		/// The Control, Panel and Layout subscriptions are not removed here. As in Initialize, the
		/// design surface's handlers are removed only when there is a design surface.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) {

				IComponentChangeService changeService = GetComponentChangeService();

				changeService.ComponentRemoving -=
					new ComponentEventHandler(
						this.changeService_ComponentRemoving);

				changeService.ComponentChanged -=
					new ComponentChangedEventHandler(
						this.changeService_ComponentChanged);

				ISelectionService service;
				service = GetSelectionService();

				service.SelectionChanged -=
					new EventHandler(
						this.OnSelectionChanged);

				IDesignerHost host = GetDesignerHost();

				host.TransactionClosing -=
					new DesignerTransactionCloseEventHandler(
						this.RapidLayoutPanelDesigner_TransactionClosing);

				if(GetDesignSurface() != null) {
					GetDesignSurface().Loaded -=
						new LoadedEventHandler(this.RapidLayoutPanelDesigner_Loaded);

					GetDesignSurface().Unloading -=
						new EventHandler(this.RapidLayoutPanelDesigner_Unloading);

					GetDesignSurface().Unloaded -=
						new EventHandler(this.RapidLayoutPanelDesigner_Unloaded);
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs a helix update only when HelixDesignHelper has marked one as pending for the panel,
		/// then clears that mark so the next Layout event does not repeat it. During a drop the
		/// update is left pending.
		/// </summary>
		void Control_Layout(object sender, LayoutEventArgs e)
		{
			if(!IsLicensed) return;

			if(loadingOrUnloading) return;

			if(Panel == null) return;

			if(!mouseDragEnd && HelixDesignHelper.
				GetLayoutNextInDesignMode(Panel)) {

				SuspendListeners();
				StartChange();

				updateHelix();

				EndChange();

				HelixDesignHelper.
					SetLayoutNextInDesignMode(
						Panel, false);

				InformListeners();

			}

		}

		/// <summary>
		/// Removing an aligner changes justification, so refreshJustify runs before the relayout.
		/// </summary>
		void Panel_AlignerRemoved(object sender,
			AlignerEventArgs eventArgs)
		{

			if(!IsLicensed) return;

			refreshJustify();

			PerformLayoutDesignMode();

		}

		void Panel_AlignerAdded(object sender,
			AlignerEventArgs eventArgs)
		{

			if(!IsLicensed) return;

			refreshJustify();

			PerformLayoutDesignMode();

		}

		/// <summary>
		/// Runs before a guide leaves the panel. It announces a change to the matching guide
		/// collection, then gathers the controls and guides connected to g before
		/// HelixDesignHelper.Removing runs. Each gathered component is wrapped in Changing/Changed,
		/// so the notifications cover every component whose connections Removing may alter.
		/// </summary>
		void Panel_GuideRemoving(object sender, GuideEventArgs e)
		{

			if(!IsLicensed) return;

			Guide g = e.Guide;

			if(g is HorizontalGuide) {
				PropertyUpdater.Changing(Panel,
					typeof(RapidLayoutPanel),
					"HorizontalGuides");
			} else {
				PropertyUpdater.Changing(Panel,
					typeof(RapidLayoutPanel),
					"VerticalGuides");
			}

			ArrayList userControls =
				HelixDesignHelper.
					GetControlsWithConnectionToComponent(
						Panel, g);

			ArrayList usedGuides =
				HelixDesignHelper.
					GetGuidesWithConnectionToComponent(
						Panel, g);

			foreach(Control ctrl in userControls) {
				PropertyUpdater.Changing(ctrl);
			}

			foreach(Component comp in usedGuides) {
				PropertyUpdater.Changing(comp);
			}

			HelixDesignHelper.Removing(Panel, g);

			foreach(Control ctrl in userControls) {
				PropertyUpdater.Changed(ctrl);
			}

			foreach(Component comp in usedGuides) {
				PropertyUpdater.Changed(comp);
			}

		}

		/// <summary>
		/// Drops the bar piece for the guide's proxy, if there is one, and sends the Changed that
		/// matches the Changing sent in Panel_GuideRemoving.
		/// </summary>
		void Panel_GuideRemoved(object sender, GuideEventArgs e)
		{

			if(!IsLicensed) return;

			SuspendListeners();

			StartChange();

			drasalix.felix.BarPiece bp = getBarPiece(HelixDesignHelper.GetProxy(e.Guide));
			if(bp != null) {
				removeBarPiece(bp);
			}

			if(e.Guide is HorizontalGuide) {
				PropertyUpdater.Changed(Panel,
					typeof(RapidLayoutPanel),
					"HorizontalGuides");
			} else {
				PropertyUpdater.Changed(Panel,
					typeof(RapidLayoutPanel),
					"VerticalGuides");
			}

			EndChange();

			UpdateSelection();

			PerformLayoutDesignMode();

			InformListeners();

		}

		/// <summary>
		/// Adds a bar for the new guide, then relayouts.
		/// </summary>
		void Panel_GuideAdded(object sender, GuideEventArgs eventArgs)
		{

			if(!IsLicensed) return;

			SuspendListeners();

			addBar(eventArgs.Guide);

			PerformLayoutDesignMode();

			InformListeners();

		}

		/// <summary>
		/// The first read runs ProcessLicense, so opening the verb menu may show licence dialogs.
		/// The guide verbs are added only when licensed. The licence verb's label is the LicensedTo
		/// value or "Not licensed", and it opens the licence editor.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get {
				if(verbs == null) {
					ProcessLicense();
					verbs = new DesignerVerbCollection();
					if(license != null) {
						verbs.Add(new DesignerVerb(
							"Add Horizontal Guide",
							new EventHandler(
								this.OnAddHorizontalGuide)));
						verbs.Add(new DesignerVerb(
							"Add Vertical Guide",
							new EventHandler(
								this.OnAddVerticalGuide)));
					}
					verbs.Add(new DesignerVerb(
						(license == null ?
							"Not licensed" :
							license.LicensedTo),
						new EventHandler(
							this.OnLicense)));
					verbs.Add(new DesignerVerb(
						"About Rapid Layout .NET",
						new EventHandler(
							this.OnCheckVersion)));
				}
				return verbs;
			}
		}

		/// <summary>
		/// Creates the guide through the designer host so it becomes a sited component, adds it to
		/// the panel, and links it to the first earlier horizontal guide whose Top has no
		/// component. For guides A (Top empty) and B, adding C sets A.Top to C's BOTTOM and
		/// C.Bottom to A's TOP. B is not touched because of the break. With no such guide, C stays
		/// unlinked.
		/// </summary>
		internal void OnAddHorizontalGuide(object sender, EventArgs args)
		{

			if(!IsLicensed) return;

			StartChange();

			PropertyUpdater.StartTransaction(
				"Add Horizontal Guide");
			PropertyUpdater.Changing(Panel,
				typeof(RapidLayoutPanel),
				"HorizontalGuides");

			HorizontalGuide g2 =
				(HorizontalGuide) (
					GetDesignerHost().CreateComponent(
						typeof(HorizontalGuide)));

			Panel.HorizontalGuides.Add(g2);

			// Only the first horizontal guide with an empty Top is linked; the break stops the
			// search.
			foreach(HorizontalGuide g1 in
				Panel.HorizontalGuides) {

				if(g1 != g2 &&
					g1.Top.Component == null) {

					PropertyUpdater.Changing(g1);
					PropertyUpdater.Changing(g2);

					g1.Top.Component = g2;
					g1.Top.Side = Side.BOTTOM;
					g2.Bottom.Component = g1;
					g2.Bottom.Side = Side.TOP;

					PropertyUpdater.Changed(g1);
					PropertyUpdater.Changed(g2);

					break;
				}

			}

			PropertyUpdater.Changed(Panel,
				typeof(RapidLayoutPanel),
				"HorizontalGuides");
			PropertyUpdater.EndTransaction();

			// updateHelix runs after the transaction ends and before EndChange.
			updateHelix();

			EndChange();
		}

		/// <summary>
		/// Mirrors OnAddHorizontalGuide on the vertical axis: the first earlier vertical guide with
		/// an empty Left gets the new guide's RIGHT, and the new guide's Right points back to that
		/// guide's LEFT.
		/// </summary>
		internal void OnAddVerticalGuide(object sender, EventArgs args)
		{

			if(!IsLicensed) return;

			StartChange();

			PropertyUpdater.StartTransaction(
				"Add Vertical Guide");
			PropertyUpdater.Changing(Panel,
				typeof(RapidLayoutPanel),
				"VerticalGuides");

			VerticalGuide g2 =
				(VerticalGuide) (
					GetDesignerHost().CreateComponent(
						typeof(VerticalGuide)));

			Panel.VerticalGuides.Add(g2);

			foreach(VerticalGuide g1 in
				Panel.VerticalGuides) {

				if(g1 != g2 &&
					g1.Left.Component == null) {

					PropertyUpdater.Changing(g1);
					PropertyUpdater.Changing(g2);

					g1.Left.Component = g2;
					g1.Left.Side = Side.RIGHT;
					g2.Right.Component = g1;
					g2.Right.Side = Side.LEFT;

					PropertyUpdater.Changed(g1);
					PropertyUpdater.Changed(g2);

					break;
				}

			}

			PropertyUpdater.Changed(Panel,
				typeof(RapidLayoutPanel),
				"VerticalGuides");
			PropertyUpdater.EndTransaction();

			updateHelix();

			EndChange();

		}

		public override drasalix.helix.Helix GetHelix()
		{

			return HelixDesignHelper.GetHelix(Panel);

		}

		/// <summary>
		/// Casts the designed control, so it throws InvalidCastException if the designer is
		/// attached to any other control type.
		/// </summary>
		public RapidLayoutPanel GetRapidLayoutPanel()
		{

			return (RapidLayoutPanel) this.Control;

		}

		/// <summary>
		/// Registers each new child with the helix model and subscribes to its location and size
		/// changes. Only for a control dropped by the mouse that already has a connected object
		/// does it first apply the ControlBehavior defaults for width and height. lastAddedControl
		/// then marks the control for auto-location on its first move.
		/// </summary>
		void Control_ControlAdded(object sender,
			ControlEventArgs ctrlEvent)
		{

			if(!IsLicensed) return;

			SuspendListeners();

			StartChange();

			Control ctrl = ctrlEvent.Control;

			if(ctrl != null && ctrl != Control) {

				drasalix.helix.core.ConnectedObject c =
					HelixLayout.getConnectedObject(ctrl);

				if(c != null && mouseDragEnd) {

					ControlBehavior cb =
						ControlBehavior.
							GetBehavior(ctrl);

					cb.SetupControl(ctrl);

					InternalConnection wd =
						new InternalConnection();
					InternalConnection ht =
						new InternalConnection();
				
					wd.Constraint =
						cb.GetDefaultWidthConstraint(ctrl);

					// A default length of zero or less falls back to the control's current size.
					// With GetDefaultWidth returning 0 and a width of 75, wd.Length is 75.
					int length =
						cb.GetDefaultWidth();
					if(length > 0) {
						wd.Length = length;
					} else {
						wd.Length = ctrl.Width;
					}

					wd.Flexibility =
						cb.GetDefaultWidthFlexibility();

					HelixDesignHelper.SetConnectedObjectWidth(
						Panel, wd, c);

					ht.Constraint =
						cb.GetDefaultHeightConstraint(ctrl);

					length =
						cb.GetDefaultHeight();
					if(length > 0) {
						ht.Length = length;
					} else {
						ht.Length = ctrl.Height;
					}

					ht.Flexibility =
						cb.GetDefaultHeightFlexibility();

					HelixDesignHelper.SetConnectedObjectHeight(
						Panel, ht, c);

				}

				addComponent(new drasalix.helix.net.HComponent(ctrl));
				ctrl.LocationChanged +=
					new EventHandler(this.ChildControl_LocationChanged);
				ctrl.SizeChanged +=
					new EventHandler(this.ChildControl_SizeChanged);
				lastAddedControl = ctrl;

			}

			EndChange();
			UpdateSelection();

			// Relayouts the panel at once, so the new child is placed before listeners are
			// informed.
			Control.PerformLayout();

			InformListenersNoCatchup();
		}

		/// <summary>
		/// Both the field and the helper's drag-end mark are set only for the duration of the base
		/// drop handling. lastAddedControl is cleared first, so a control added by an earlier drop
		/// is not taken as this one's.
		/// </summary>
		protected override void OnMouseDragEnd(bool cancel)
		{
			mouseDragEnd = true;
			lastAddedControl = null;

			HelixDesignHelper.SetDragEnd(
				Panel, true);

			base.OnMouseDragEnd(cancel);

			HelixDesignHelper.SetDragEnd(
				Panel, false);

			mouseDragEnd = false;

		}

		/// <summary>
		/// A guide being deleted is taken out of whichever guide collection still holds it. For a
		/// child control, the controls connected to it, and the aligners when any reference it, are
		/// wrapped in change notifications around HelixDesignHelper.Removing. Removing runs only if
		/// the control is still a direct child of the panel.
		/// </summary>
		void changeService_ComponentRemoving(object sender,
			ComponentEventArgs ctrlEvent)
		{

			if(!IsLicensed) return;

			if(ctrlEvent.Component is Guide) {

				Guide g = (Guide) ctrlEvent.Component;

				if(g is HorizontalGuide) {
					if(Panel.HorizontalGuides.Contains(g)) {
						Panel.HorizontalGuides.Remove(g);
					}
				} else {
					if(Panel.VerticalGuides.Contains(g)) {
						Panel.VerticalGuides.Remove(g);
					}
				}
			}

			if(ctrlEvent.Component is Control &&
				ctrlEvent.Component != Control) {

				Control ctrl = (Control) ctrlEvent.Component;

				ArrayList userControls =
					HelixDesignHelper.
					GetControlsWithConnectionToComponent(
						Panel, ctrl);

				ArrayList aligners =
					HelixDesignHelper.
					GetAlignersReferencingControl(
						Panel, ctrl);

				if(aligners.Count > 0) {
					PropertyUpdater.ChangingAligners();
				}

				foreach(Control ctrl1 in userControls) {
					PropertyUpdater.Changing(ctrl1);
				}

				if(Control.Controls.Contains(ctrl)) {

					HelixDesignHelper.Removing(Panel, ctrl);

				}

				foreach(Control ctrl1 in userControls) {
					PropertyUpdater.Changed(ctrl1);
				}

				if(aligners.Count > 0) {
					PropertyUpdater.ChangedAligners();
				}

			}
		}

		/// <summary>
		/// Drops the control's component piece and unsubscribes the child handlers added in
		/// Control_ControlAdded. The relayout is skipped during unload.
		/// </summary>
		void Control_ControlRemoved(object sender,
			ControlEventArgs ctrlEvent)
		{

			if(!IsLicensed) return;

			StartChange();

			if(ctrlEvent.Control != null &&
				ctrlEvent.Control != Control) {

				Control ctrl = ctrlEvent.Control;

				drasalix.felix.ComponentPiece cp = getComponentPiece(ctrl);
				removePiece(cp);
				ctrl.LocationChanged -= new EventHandler(
					this.ChildControl_LocationChanged);
				ctrl.SizeChanged -= new EventHandler(
					this.ChildControl_SizeChanged);
			}

			EndChange();
			UpdateSelection();

			if(!loadingOrUnloading) {
				Control.PerformLayout();
			}

		}

		drasalix.helix.net.HelixNetLayout HelixLayout
		{
			get {
				return HelixDesignHelper.GetHelixLayout(Panel);
			}
		}

		/// <summary>
		/// Squared perpendicular distance from (PX,PY) to the infinite line through the two points:
		/// translate so the first point is at the origin, then subtract the squared projection
		/// length from the squared length of P. For the line (0,0)-(10,0) and P (3,4): dot 30,
		/// projlenSq 900/100 = 9, 25 - 9 = 16, that is a distance of 4. If the two points coincide,
		/// the result is NaN, which loses every &lt; comparison in FindSide.
		/// </summary>
		static double ptLineDistSq(
			double X1, double Y1, double X2, double Y2,
			double PX, double PY)
		{
			X2 -= X1;
			Y2 -= Y1;
			PX -= X1;
			PY -= Y1;
			double dot = PX * X2 + PY * Y2;
			double projlenSq = dot * dot / (X2 * X2 + Y2 * Y2);
			return PX * PX + PY * PY - projlenSq;
		}

		/// <summary>
		/// Picks the edge of bounds nearest to location. The long axis has end strips of (long -
		/// short)/2 each, capped at the short side. A point in an end strip takes that end's side.
		/// Otherwise the middle square is tested against its four edge lines, with ties kept in the
		/// order TOP, RIGHT, LEFT, BOTTOM.
		/// </summary>
		Side FindSide(Rectangle bounds, Point location)
		{

			Side ret = Side.TOP;

			bool found = false;

			if(bounds.Width > bounds.Height) {

				// Integer division. For 100x60 the corner is 20, so X<20 gives LEFT and X>80 gives
				// RIGHT. For 100x20, (100-20)/2 = 40 is capped to 20.
				int corner = (bounds.Width - bounds.Height) / 2;
				if(corner > bounds.Height) corner = bounds.Height;

				if(location.X < bounds.X + corner) {
					ret = Side.LEFT;
					found = true;
				} else if(location.X > bounds.Right - corner) {
					ret = Side.RIGHT;
					found = true;
				}

				if(!found) {
					// When the strips use the whole cap, the middle band is split by height alone.
					// For 100x20, a point with Y below 10 gives TOP, otherwise BOTTOM.
					if(corner == bounds.Height) {
						if(location.Y < bounds.Y + corner / 2) {
							ret = Side.TOP;
						} else {
							ret = Side.BOTTOM;
						}
						found = true;
					} else {
						// Narrows bounds to the centered square. For 100x60 it becomes X+20 with
						// width 60, so the line distances below compare like edges.
						bounds.X += corner;
						bounds.Width = bounds.Height;
					}
				}

			} else {

				int corner = (bounds.Height - bounds.Width) / 2;
				if(corner > bounds.Width) corner = bounds.Width;

				if(location.Y < bounds.Y + corner) {
					ret = Side.TOP;
					found = true;
				} else if(location.Y > bounds.Bottom - corner) {
					ret = Side.BOTTOM;
					found = true;
				}

				if(!found) {
					if(corner == bounds.Width) {
						if(location.X < bounds.X + corner / 2) {
							ret = Side.LEFT;
						} else {
							ret = Side.RIGHT;
						}
						found = true;
					} else {
						bounds.Y = bounds.Y + ((bounds.Height - bounds.Width) / 2);
						bounds.Height = bounds.Width;
					}
				}

			}

			// Only reached for a point in the middle square. Each strict < keeps the earlier side
			// on equal distances.
			if(!found) {

				ret = Side.TOP;

				double minsq1 = ptLineDistSq(
					bounds.X, bounds.Y, bounds.Right, bounds.Y,
					location.X, location.Y);
				double minsq2 = ptLineDistSq(
					bounds.Right, bounds.Y, bounds.Right, bounds.Bottom,
					location.X, location.Y);
				if(minsq2 < minsq1) {
					minsq1 = minsq2;
					ret = Side.RIGHT;
				}
				minsq2 = ptLineDistSq(
					bounds.X, bounds.Y, bounds.X, bounds.Bottom,
					location.X, location.Y);
				if(minsq2 < minsq1) {
					minsq1 = minsq2;
					ret = Side.LEFT;
				}
				minsq2 = ptLineDistSq(
					bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom,
					location.X, location.Y);
				if(minsq2 < minsq1) {
					minsq1 = minsq2;
					ret = Side.BOTTOM;
				}

			}

			return ret;
		}

		/// <summary>
		/// Wires the control just dropped into the layout. Its Top/Bottom and Left/Right are first
		/// set to the nearest guides. A sibling containing the drop point has the new control
		/// inserted beside it; failing that, a pair of linked siblings that surrounds the point has
		/// it inserted between them. Anything left unconnected gets constraints from its distance
		/// to guides or panel edges. Returns true only when both cross-axis connections were copied
		/// from a neighbour.
		/// </summary>
		bool AutoLocatedNewObject()
		{

			bool objectFound = false;
			bool connected = false;

			if(lastAddedControl == null) return false;

			Connections connections =
				Panel.GetConnections(lastAddedControl);
			if(connections == null) {
				return false;
			}

			Point position = lastAddedControl.Location;

			ArrayList mods = new ArrayList();
			mods.Add(lastAddedControl);
			// Each control this method may alter is added to mods and announced now; the matching
			// Changed calls come at the end.
			PropertyUpdater.Changing(lastAddedControl);

			HorizontalGuide closestH = null;
			int dist = System.Int32.MaxValue;

			int distH2 = System.Int32.MaxValue;
			HorizontalGuide closestH2 = null;

			// The first branch keeps, in closestH2, the guide below position.Y with the smallest
			// gap. Every guide not taken there is tested by the else branch against dist for
			// closestH.
			foreach(HorizontalGuide g in Panel.HorizontalGuides) {

				if(position.Y < g.Distance &&
					g.Distance - position.Y < distH2) {

					distH2 = g.Distance - position.Y;
					closestH2 = g;

				} else if(position.Y - g.Distance < dist) {

					dist = position.Y - g.Distance;
					closestH = g;

				}

			}

			// Either guide is null when none qualifies, which leaves that side of the new control
			// unconnected.
			connections.Top.Component = closestH;
			connections.Bottom.Component = closestH2;

			VerticalGuide closestV = null;

			int min = System.Int32.MaxValue;

			VerticalGuide closestV2 = null;

			int min2 = System.Int32.MaxValue;

			foreach(VerticalGuide g in Panel.VerticalGuides) {

				if(position.X < g.Distance &&
					g.Distance - position.X < min2) {

					min2 = g.Distance - position.X;
					closestV2 = g;

				} else if(position.X - g.Distance < min) {

					min = position.X - g.Distance;
					closestV = g;

				}

			}

			connections.Left.Component = closestV;
			connections.Right.Component = closestV2;

			Control closestLeft = null;
			Control closestRight = null;
			Control closestTop = null;
			Control closestBottom = null;

			int left = System.Int32.MaxValue;
			int right = System.Int32.MaxValue;
			int top = System.Int32.MaxValue;
			int bottom = System.Int32.MaxValue;

			// The first sibling containing the drop point decides the placement, and the break
			// ends the scan. Siblings seen before it also feed the four nearest-neighbour searches
			// below.
			foreach(Control ctrl in Panel.Controls) {

				Rectangle bounds = ctrl.Bounds;

				if(ctrl != lastAddedControl &&
					bounds.Contains(position)) {

					Connections c = Panel.GetConnections(ctrl);

					mods.Add(ctrl);
					PropertyUpdater.Changing(ctrl);

					Side side = FindSide(bounds, position);

					switch(side) {
					// Point near the sibling's left edge: the new control goes to its left. If the
					// sibling's Left link is reversible, the new control takes over that link and
					// the control on the other end now points to it, so the new control is spliced
					// into the chain. The sibling's Left becomes FIXED to the new control's RIGHT.
					case Side.LEFT:
						connections.Right.Component = ctrl;
						connections.Right.Side = Side.LEFT;
						connections.Left.Constraint = Constraint.CENTER;

						if(c.Left.IsReversible) {
							Control ctrl2 = (Control) c.Left.Component;
							mods.Add(ctrl2);
							PropertyUpdater.Changing(ctrl2);
							Connections c2 = Panel.GetConnections(ctrl2);

							connections.Left.CopyFrom(c.Left);

							c2.Right.Component = lastAddedControl;
						}

						c.Left.Component = lastAddedControl;
						c.Left.Side = Side.RIGHT;
						c.Left.Constraint = Constraint.FIXED;

						// Controls of the same type share width and height settings.
						if(lastAddedControl.GetType().Equals(
							ctrl.GetType())) {
							connections.Width.CopyFrom(
								c.Width);
							connections.Height.CopyFrom(
								c.Height);
						}

						// A Label aligns its text baseline with the sibling. Any other control
						// copies the sibling's Top/Bottom only when both already point to the same
						// components, and that copy sets connected.
						if(lastAddedControl is Label) {
							connections.Top.Component = ctrl;
							connections.Top.Constraint = Constraint.TEXT_BASELINE;
							connections.Bottom.Component = ctrl;
							connections.Bottom.Constraint = Constraint.TEXT_BASELINE;
						} else if(connections.Top.Component ==
							c.Top.Component &&
							connections.Bottom.Component ==
							c.Bottom.Component) {

							connections.Top.CopyFrom(c.Top);
							connections.Bottom.CopyFrom(c.Bottom);
							connected = true;
						}

						break;
					// Mirror of LEFT: the new control is placed to the sibling's right and spliced
					// into its Right link.
					case Side.RIGHT:
						connections.Left.Component = ctrl;
						connections.Left.Side = Side.RIGHT;
						connections.Right.Constraint = Constraint.CENTER;

						if(c.Right.IsReversible) {
							Control ctrl2 = (Control) c.Right.Component;
							mods.Add(ctrl2);
							PropertyUpdater.Changing(ctrl2);
							Connections c2 = Panel.GetConnections(ctrl2);

							connections.Right.CopyFrom(c.Right);

							c2.Left.Component = lastAddedControl;
						}

						c.Right.Component = lastAddedControl;
						c.Right.Side = Side.LEFT;
						c.Right.Constraint = Constraint.FIXED;

						if(lastAddedControl.GetType().Equals(
							ctrl.GetType())) {
							connections.Width.CopyFrom(
								c.Width);
							connections.Height.CopyFrom(
								c.Height);
						}

						if(lastAddedControl is Label) {
							connections.Top.Component = ctrl;
							connections.Top.Constraint = Constraint.TEXT_BASELINE;
							connections.Bottom.Component = ctrl;
							connections.Bottom.Constraint = Constraint.TEXT_BASELINE;
						} else if(connections.Top.Component ==
							c.Top.Component &&
							connections.Bottom.Component ==
							c.Bottom.Component) {

							connections.Top.CopyFrom(c.Top);
							connections.Bottom.CopyFrom(c.Bottom);
							connected = true;
						}

						break;
					// Vertical form of the same insert: the new control goes above the sibling and
					// is spliced into its Top link. Label baseline alignment and copying now apply
					// to Left/Right.
					case Side.TOP:
						connections.Bottom.Component = ctrl;
						connections.Bottom.Side = Side.TOP;
						connections.Top.Constraint = Constraint.CENTER;

						if(c.Top.IsReversible) {
							Control ctrl2 = (Control) c.Top.Component;
							mods.Add(ctrl2);
							PropertyUpdater.Changing(ctrl2);
							Connections c2 = Panel.GetConnections(ctrl2);

							connections.Top.CopyFrom(c.Top);

							c2.Bottom.Component = lastAddedControl;
						}

						c.Top.Component = lastAddedControl;
						c.Top.Side = Side.BOTTOM;
						c.Top.Constraint = Constraint.FIXED;

						if(lastAddedControl.GetType().Equals(
							ctrl.GetType())) {
							connections.Width.CopyFrom(
								c.Width);
							connections.Height.CopyFrom(
								c.Height);
						}

						if(lastAddedControl is Label) {
							connections.Left.Component = ctrl;
							connections.Left.Constraint = Constraint.TEXT_BASELINE;
							connections.Right.Component = ctrl;
							connections.Right.Constraint = Constraint.TEXT_BASELINE;
						} else if(connections.Left.Component ==
							c.Left.Component &&
							connections.Right.Component ==
							c.Right.Component) {

							connections.Left.CopyFrom(c.Left);
							connections.Right.CopyFrom(c.Right);
							connected = true;
						}

						break;
					// The new control goes below the sibling and is spliced into its Bottom link.
					case Side.BOTTOM:
						connections.Top.Component = ctrl;
						connections.Top.Side = Side.BOTTOM;
						connections.Bottom.Constraint = Constraint.CENTER;

						if(c.Bottom.IsReversible) {
							Control ctrl2 = (Control) c.Bottom.Component;
							mods.Add(ctrl2);
							PropertyUpdater.Changing(ctrl2);
							Connections c2 = Panel.GetConnections(ctrl2);

							connections.Bottom.CopyFrom(c.Bottom);

							c2.Top.Component = lastAddedControl;
						}

						c.Bottom.Component = lastAddedControl;
						c.Bottom.Side = Side.TOP;
						c.Bottom.Constraint = Constraint.FIXED;

						if(lastAddedControl.GetType().Equals(
							ctrl.GetType())) {
							connections.Width.CopyFrom(
								c.Width);
							connections.Height.CopyFrom(
								c.Height);
						}

						if(lastAddedControl is Label) {
							connections.Left.Component = ctrl;
							connections.Left.Constraint = Constraint.TEXT_BASELINE;
							connections.Right.Component = ctrl;
							connections.Right.Constraint = Constraint.TEXT_BASELINE;
						} else if(connections.Left.Component ==
							c.Left.Component &&
							connections.Right.Component ==
							c.Right.Component) {

							connections.Left.CopyFrom(c.Left);
							connections.Right.CopyFrom(c.Right);
							connected = true;
						}

						break;
					}

					objectFound = true;
					break;
				}

				// Gaps are measured only to siblings whose span strictly contains the point on the
				// other axis. closestLeft ends up as the nearest control whose left edge is at or
				// right of the point, closestRight the nearest whose right edge is at or left of
				// it, and likewise closestTop (below) and closestBottom (above).
				if(ctrl != lastAddedControl) {
					if(position.X <= ctrl.Location.X) {
						if(position.Y > ctrl.Location.Y) {
							if(position.Y < ctrl.Bounds.Bottom) {
								int temp = ctrl.Location.X - position.X;
								if(temp < left) {
									left = temp;
									closestLeft = ctrl;
								}
							}
						}
					}

					if(position.X >= ctrl.Bounds.Right) {
						if(position.Y > ctrl.Location.Y) {
							if(position.Y < ctrl.Bounds.Bottom) {
								int temp = position.X - ctrl.Bounds.Right;
								if(temp < right) {
									right = temp;
									closestRight = ctrl;
								}
							}
						}
					}

					if(position.Y <= ctrl.Location.Y) {
						if(position.X > ctrl.Location.X) {
							if(position.X < ctrl.Bounds.Right) {
								int temp = ctrl.Location.Y - position.Y;
								if(temp < top) {
									top = temp;
									closestTop = ctrl;
								}
							}
						}
					}

					if(position.Y >= ctrl.Bounds.Bottom) {
						if(position.X > ctrl.Location.X) {
							if(position.X < ctrl.Bounds.Right) {
								int temp = position.Y - ctrl.Bounds.Bottom;
								if(temp < bottom) {
									bottom = temp;
									closestBottom = ctrl;
								}
							}
						}
					}
				}
			}

			// Used only when no sibling contains the point. If the control above (closestBottom)
			// has a reversible Bottom link to the control below (closestTop), the new control is
			// spliced between them. The horizontal block does the same with closestRight and
			// closestLeft, and both blocks can apply.
			if(!objectFound) {
				if(closestBottom != null && closestTop != null) {

					Connections closestBottomConnections = Panel.GetConnections(closestBottom);
					if(closestBottomConnections.Bottom.IsReversible &&
						closestBottomConnections.Bottom.Component == closestTop) {

						mods.Add(closestBottom);
						PropertyUpdater.Changing(closestBottom);
						mods.Add(closestTop);
						PropertyUpdater.Changing(closestTop);

						connections.Top.Component =
							closestBottom;
						connections.Top.Side = Side.BOTTOM;

						Connections closestTopConnections = Panel.GetConnections(
							closestTop);

						connections.Bottom.CopyFrom(closestBottomConnections.Bottom);
						closestTopConnections.Top.Component =
							lastAddedControl;

						closestBottomConnections.Bottom.Component = lastAddedControl;
						closestBottomConnections.Bottom.Side = Side.TOP;
						closestBottomConnections.Bottom.Constraint = Constraint.FIXED;

						if(closestBottom.GetType().Equals(
							closestTop.GetType())) {

							connections.Height.CopyFrom(
								closestBottomConnections.Height);
							connections.Width.CopyFrom(
								closestBottomConnections.Width);

							// Cross-axis connections are copied only when the new control matches
							// the neighbours' type and already shares their guides; only then does
							// connected become true.
							if(closestBottom.GetType() ==
								lastAddedControl.GetType() &&
								connections.Left.Component ==
								closestBottomConnections.Left.Component &&
								connections.Right.Component ==
								closestBottomConnections.Right.Component) {
								connections.Left.CopyFrom(closestBottomConnections.Left);
								connections.Right.CopyFrom(
									closestBottomConnections.Right);
								connected = true;
							}

						}

						objectFound = true;

					}

				}
				if(closestRight != null && closestLeft != null) {

					Connections closestRightConnections = Panel.GetConnections(closestRight);
					if(closestRightConnections.Right.IsReversible &&
						closestRightConnections.Right.Component == closestLeft) {

						mods.Add(closestRight);
						PropertyUpdater.Changing(closestRight);
						mods.Add(closestLeft);
						PropertyUpdater.Changing(closestLeft);

						connections.Left.Component =
							closestRight;
						connections.Left.Side = Side.RIGHT;

						Connections closestLeftConnections = Panel.GetConnections(
							closestLeft);

						connections.Right.CopyFrom(closestRightConnections.Right);
						closestLeftConnections.Left.Component =
							lastAddedControl;

						closestRightConnections.Right.Component = lastAddedControl;
						closestRightConnections.Right.Side = Side.LEFT;
						closestRightConnections.Right.Constraint = Constraint.FIXED;

						if(closestRight.GetType().Equals(
							closestLeft.GetType())) {
							connections.Height.CopyFrom(
								closestRightConnections.Height);
							connections.Width.CopyFrom(
								closestRightConnections.Width);

							if(closestRight.GetType() ==
								lastAddedControl.GetType() &&
								connections.Top.Component ==
								closestRightConnections.Top.Component &&
								connections.Bottom.Component ==
								closestRightConnections.Bottom.Component) {
								connections.Top.CopyFrom(closestRightConnections.Top);
								connections.Bottom.CopyFrom(
									closestRightConnections.Bottom);
								connected = true;
							}

						}

						objectFound = true;

					}

				}
			}

			// Sides still attached to a guide or to nothing get constraints from their distance to
			// the guide, or to the panel edge when there is no guide. nearness is in pixels. In a
			// panel 400 wide with no vertical guides, X=5 gives Left FIXED and Right CENTER. X=200
			// ties at 200 each, so Left is CENTER and Right is SNAP.
			if(!connected) {
				int nearness = 8;
				if((connections.Left.Component == null ||
					connections.Left.Component is Guide) &&
					(connections.Right.Component == null ||
					connections.Right.Component is Guide)) {

					int lLocation =
						(connections.Left.Component == null) ? 0 :
						((Guide) connections.
							Left.Component).Distance;
					int rLocation =
						(connections.Right.Component == null) ?
						Panel.Width :
						((Guide) connections.Right.
							Component).Distance;
					
					int lDistance = System.Math.Abs(position.X - lLocation);
					int rDistance = System.Math.Abs(position.X - rLocation);

					if(lDistance <= nearness && lDistance < rDistance) {
						connections.Left.Constraint =
							Constraint.FIXED;
						// The opposite side also becomes FIXED if a neighbouring guide has a FIXED
						// constraint facing it; otherwise it is centered.
						if((closestV != null &&
							closestV.Right.Constraint ==
							Constraint.FIXED) ||
							(closestV2 != null &&
							closestV2.Left.Constraint ==
							Constraint.FIXED)) {
							connections.Right.Constraint =
								Constraint.FIXED;
						} else {
							connections.Right.Constraint =
								Constraint.CENTER;
						}
					} else if(rDistance <= nearness) {
						connections.Right.Constraint =
							Constraint.FIXED;
						if((closestV != null &&
							closestV.Right.Constraint ==
							Constraint.FIXED) ||
							(closestV2 != null &&
							closestV2.Left.Constraint ==
							Constraint.FIXED)) {
							connections.Left.Constraint =
								Constraint.FIXED;
						} else {
							connections.Left.Constraint =
								Constraint.CENTER;
						}
						// A Label near a right-hand guide aligns its baseline with the control to
						// its right when that control's Left uses the same guide.
						if(lastAddedControl is Label &&
							(connections.Right.Component is
								Guide) && closestLeft != null) {

							Connections closestLeftConnections = Panel.GetConnections(
								closestLeft);
							if(closestLeftConnections.Left.Component ==
								connections.Right.Component) {
								connections.Top.Component =
									closestLeft;
								connections.Top.Constraint =
									Constraint.TEXT_BASELINE;
								connections.Bottom.Component =
									closestLeft;
								connections.Bottom.Constraint =
									Constraint.TEXT_BASELINE;
								connections.Left.Constraint =
									Constraint.CENTER;
							}

						}
					} else if(lDistance < rDistance) {
						connections.Left.Constraint =
							Constraint.SNAP;
						connections.Right.Constraint =
							Constraint.CENTER;
					} else {
						connections.Left.Constraint =
							Constraint.CENTER;
						connections.Right.Constraint =
							Constraint.SNAP;
					}
				}
				// Same proximity rules on the vertical axis, with 0 and Panel.Height as the
				// default edges.
				if((connections.Top.Component == null ||
					connections.Top.Component is Guide) &&
					(connections.Bottom.Component == null ||
					connections.Bottom.Component is Guide)) {

					int tLocation =
						(connections.Top.Component == null) ? 0 :
						((Guide) connections.
							Top.Component).Distance;
					int bLocation =
						(connections.Bottom.Component == null) ?
						Panel.Height :
						((Guide) connections.Bottom.
							Component).Distance;
					
					int tDistance = System.Math.Abs(position.Y - tLocation);
					int bDistance = System.Math.Abs(position.Y - bLocation);

					if(tDistance <= nearness && tDistance < bDistance) {
						connections.Top.Constraint =
							Constraint.FIXED;
						if((closestH != null &&
							closestH.Bottom.Constraint ==
							Constraint.FIXED) ||
							(closestH2 != null &&
							closestH2.Top.Constraint ==
							Constraint.FIXED)) {
							connections.Bottom.Constraint =
								Constraint.FIXED;
						} else {
							connections.Bottom.Constraint =
								Constraint.CENTER;
						}
					} else if(bDistance <= nearness) {
						connections.Bottom.Constraint =
							Constraint.FIXED;
						if((closestH != null &&
							closestH.Bottom.Constraint ==
							Constraint.FIXED) ||
							(closestH2 != null &&
							closestH2.Top.Constraint ==
							Constraint.FIXED)) {
							connections.Top.Constraint =
								Constraint.FIXED;
						} else {
							connections.Top.Constraint =
								Constraint.CENTER;
						}
					} else if(tDistance < bDistance) {
						connections.Top.Constraint =
							Constraint.SNAP;
						connections.Bottom.Constraint =
							Constraint.CENTER;
					} else {
						connections.Top.Constraint =
							Constraint.CENTER;
						connections.Bottom.Constraint =
							Constraint.SNAP;
					}
				}
			}

			// Closes every Changing sent above; mods holds the new control, the sibling it was
			// placed beside, and every spliced neighbour.
			foreach(Control m in mods) {
				PropertyUpdater.Changed(m);
			}

			return connected;

		}

		/// <summary>
		/// Auto-location is attempted only for the control added by the current drop, and
		/// lastAddedControl is cleared either way, so it is tried once. If the control was not
		/// fully connected, its piece is dragged to the new location in display coordinates. With a
		/// Location.X of 30 and DisplayRectangle.Left of -50 after scrolling, the piece moves to X
		/// 80.
		/// </summary>
		void doLocationChanged(object sender)
		{

			bool autoLocated = false;

			if(lastAddedControl != null &&
				lastAddedControl == sender &&
				mouseDragEnd) {

				autoLocated = AutoLocatedNewObject();

			}

			lastAddedControl = null;

			if(!autoLocated) {

				StartChange();

				if(sender != null && sender != Control) {

					Control ctrl = (Control) sender;

					drasalix.helix.core.ConnectedObject c =
						HelixLayout.getConnectedObject(ctrl);

					if(c != null) {

						drasalix.felix.ComponentPiece p =
							getComponentPiece(ctrl);

						if(p != null) {

							p.dragToLocation(
								ctrl.Location.X -
								this.Control.DisplayRectangle.Left,
								ctrl.Location.Y -
								this.Control.DisplayRectangle.Top);

						}

					}

				}

				EndChange();

			}

		}

		/// <summary>
		/// Ignores moves caused by this designer's own changes or helix layouts, and moves during
		/// load or unload. Only a selected control, or the control just dropped, is processed; the
		/// container is then laid out again.
		/// </summary>
		void ChildControl_LocationChanged(object s, EventArgs e)
		{

			if(!IsLicensed) return;

			if(IsInChange() ||
				(HelixLayout.isLayingOut()) ||
				loadingOrUnloading) {
				return;
			}

			if(!IsSelected(s) && lastAddedControl != s) return;

			SuspendListeners();

			doLocationChanged(s);

			HelixLayout.layoutContainer(Panel);

			InformListenersNoCatchup();

		}

		/// <summary>
		/// Same guards as ChildControl_LocationChanged, but with no selection filter. The piece is
		/// resized to the control's bounds, offset by DisplayRectangle like a move.
		/// </summary>
		void ChildControl_SizeChanged(object s, EventArgs e)
		{

			if(!IsLicensed) return;

			if(IsInChange() ||
				(HelixLayout.isLayingOut()) ||
				loadingOrUnloading) {
				return;
			}

			SuspendListeners();

			StartChange();

			if(s != null && s != Control) {

				Control ctrl = (Control) s;

				drasalix.helix.core.ConnectedObject c =
					HelixLayout.getConnectedObject(ctrl);

				if(c != null) {
					drasalix.felix.ComponentPiece p =
						getComponentPiece(ctrl);

					if(p != null) {

						p.dragBox(
							ctrl.Location.X -
							this.Control.DisplayRectangle.Left,
							ctrl.Location.Y -
							this.Control.DisplayRectangle.Top,
							ctrl.Size.Width,
							ctrl.Size.Height);

					}

				}

			}

			EndChange();

			HelixLayout.layoutContainer(Panel);

			InformListenersNoCatchup();

		}

		/// <summary>
		/// Compares by reference against the designer's selected components, and returns false when
		/// there is no selection service.
		/// </summary>
		bool IsSelected(object control)
		{
			ISelectionService service = GetSelectionService();
			if(service != null) {
				foreach(object o in service.GetSelectedComponents()) {
					if(o == control) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Does nothing while down is set. An unlicensed panel keeps only itself selectable: any
		/// other selection is cleared. When licensed, the internal selection is rebuilt from every
		/// selected Control except the panel.
		/// </summary>
		void UpdateSelection()
		{
			if(down) return;

			ISelectionService service = GetSelectionService();

			if(!IsLicensed) {
				if(service != null) {
					int count = 0;
					foreach(Object component in service.GetSelectedComponents()) {
						if(!(component is RapidLayoutPanel)) {
							count++;
						}
					}
					if(count > 0) {
						clearDesignerSelection();
					}
				}
				return;
			}

			SuspendListeners();

			StartChange();

			if(service != null) {

				int count = 0;
				foreach(Object component in service.GetSelectedComponents()) {

					if(component is Control &&
						this.Control.Contains((Control) component)) {

						count++;

					}
				}

				clearSelection();

				foreach(Object component in service.GetSelectedComponents()) {

					if(component is Control &&
						component != Control) {

						this.selectControl((Control) component);

					}

				}

			}

			EndChange();

			// During a drop, the listeners are informed through InformListenersNoCatchup instead
			// of InformListeners.
			if(mouseDragEnd) {
				InformListenersNoCatchup();
			} else {
				InformListeners();
			}

		}

		void OnSelectionChanged(object sender, EventArgs args)
		{
			UpdateSelection();
		}

		/// <summary>
		/// Draws this designer's Paint output, then a dashed one-pixel border. Width and Height are
		/// reduced by 1 because DrawRectangle covers one more pixel than its size, which keeps the
		/// right and bottom lines inside the client area.
		/// </summary>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments(pe);
			Paint(pe);
			Brush black = new SolidBrush(System.Drawing.Color.Black);
			Pen pen = new Pen(black, 1);
			pen.DashStyle = DashStyle.Dash;
			pe.Graphics.DrawRectangle(pen, 0, 0, Control.ClientSize.Width - 1, Control.ClientSize.Height - 1);
			pen.Dispose();
			black.Dispose();
			// An unlicensed panel shows a red notice in its top-left corner.
			if(!IsLicensed) {
				Brush brush = new SolidBrush(System.Drawing.Color.Red);
				Font font = new Font("Arial",12, FontStyle.Bold, GraphicsUnit.Point);
				pe.Graphics.DrawString("Unlicensed Rapid Layout.NET", font, brush, 5, 5);
				font.Dispose();
				brush.Dispose();
			}
		}
	}
}
