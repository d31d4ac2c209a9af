using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// A panel that places its child controls by their connections: each edge tied to a
	/// neighbour, a guide or the border, each size preferred, fixed, minimum or stretchy. The
	/// connections live in the panel's helix; the Connections a panel gives out are bound to it.
	/// </summary>
	[ProvideProperty("Connections", typeof(Control))]
	[Designer(typeof(Drasalix.RapidLayout.Design.RapidLayoutPanelDesigner))]
	public class RapidLayoutPanel : Panel, IExtenderProvider
	{
		HelixNetLayout layout = new HelixNetLayout();
		HorizontalGuideCollection horizontalGuides;
		VerticalGuideCollection verticalGuides;
		HorizontalAlignerCollection horizontalAligners;
		VerticalAlignerCollection verticalAligners;
		string serialNumber;
		bool layoutNextInDesignMode;
		bool dragEnd;

		public event GuideEventHandler GuideAdded;
		public event GuideEventHandler GuideRemoving;
		public event GuideEventHandler GuideRemoved;
		public event AlignerEventHandler AlignerAdded;
		public event AlignerEventHandler AlignerRemoved;

		public RapidLayoutPanel()
		{
			horizontalGuides = new HorizontalGuideCollection(this);
			verticalGuides = new VerticalGuideCollection(this);
			horizontalAligners = new HorizontalAlignerCollection(this);
			verticalAligners = new VerticalAlignerCollection(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HorizontalGuideCollection HorizontalGuides
		{
			get { return horizontalGuides; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VerticalGuideCollection VerticalGuides
		{
			get { return verticalGuides; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HorizontalAlignerCollection HorizontalAligners
		{
			get { return horizontalAligners; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VerticalAlignerCollection VerticalAligners
		{
			get { return verticalAligners; }
		}

		/// <summary>
		/// The designer's stamp.
		/// </summary>
		public string SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}

		internal HelixNetLayout HelixLayout
		{
			get { return layout; }
		}

		internal Helix Helix
		{
			get { return layout.getHelix(); }
		}

		/// <summary>
		/// Set when a layout was asked for in design mode, where the panel leaves its children
		/// to the designer.
		/// </summary>
		internal bool LayoutNextInDesignMode
		{
			get { return layoutNextInDesignMode; }
			set { layoutNextInDesignMode = value; }
		}

		/// <summary>
		/// While set, the panel does not lay out, so a dropped control stays where it was dropped.
		/// </summary>
		internal bool DragEnd
		{
			get { return dragEnd; }
			set { dragEnd = value; }
		}

		public bool CanExtend(object extendee)
		{
			return extendee is Control && ((Control) extendee).Parent == this;
		}

		/// <summary>
		/// The control's connections, bound to the layout; null for a control the panel does not
		/// place.
		/// </summary>
		[Category("Layout")]
		public Connections GetConnections(Control control)
		{
			ConnectedObject connectedObject = layout.getConnectedObject(control);
			return connectedObject == null ? null : new Connections(this, connectedObject);
		}

		/// <summary>
		/// Copies the connections into the layout. The control, and the controls and guides they
		/// name, need not be in the panel yet.
		/// </summary>
		public void SetConnections(Control control, Connections connections)
		{
			new Connections(this, GetConnectedObject(control)).CopyFrom(connections);
		}

		/// <summary>
		/// A collapsed control takes no height and leaves no vertical gap; it is hidden.
		/// </summary>
		public void SetCollapsed(Control control, bool collapsed)
		{
			GetConnectedObject(control).setCollapsed(collapsed);
			PerformLayout();
		}

		internal ConnectedObject GetConnectedObject(System.ComponentModel.Component component)
		{
			if(component is Guide) {
				return Helix.getConnectedObject(((Guide) component).Bind(this));
			}
			return Helix.getConnectedObject(new HComponent((Control) component));
		}

		internal System.ComponentModel.Component GetComponent(ConnectedObject connectedObject)
		{
			if(connectedObject == null) {
				return null;
			}
			object target = connectedObject.getObject().getObject();
			if(target is HComponent) {
				return ((HComponent) target).get();
			}
			return (System.ComponentModel.Component) target;
		}

		/// <summary>
		/// Sizes the panel's form, through its parents, so the panel gets its preferred size.
		/// </summary>
		public void Pack()
		{
			Size preferred = Helix.getPreferredSize();
			Size change = preferred - DisplayRectangle.Size;
			for(Control control = this; control != null; control = control.Parent) {
				if(control is Form) {
					control.ClientSize += change;
					break;
				}
				control.Size += change;
			}
			PerformLayout();
		}

		/// <summary>
		/// Packs, and lets the form grow but not shrink below that size.
		/// </summary>
		public void PackResizable()
		{
			Form form = FindForm();
			if(form != null) {
				form.MinimumSize = Size.Empty;
			}
			Pack();
			if(form != null) {
				form.MinimumSize = form.Size;
			}
		}

		/// <summary>
		/// The control joins the layout before ControlAdded is raised, so handlers find it there.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			layout.add(e.Control);
			base.OnControlAdded(e);
		}

		/// <summary>
		/// In design mode the children are left to the designer, which is told that a layout is
		/// due before the Layout event is raised.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if(DesignMode) {
				layoutNextInDesignMode = true;
			}
			base.OnLayout(levent);
			if(!DesignMode && !dragEnd) {
				layout.layoutContainer(this);
			}
		}

		internal void OnGuideAdded(GuideEventArgs e)
		{
			if(GuideAdded != null) {
				GuideAdded(this, e);
			}
			PerformLayout();
		}

		internal void OnGuideRemoving(GuideEventArgs e)
		{
			if(GuideRemoving != null) {
				GuideRemoving(this, e);
			}
		}

		internal void OnGuideRemoved(GuideEventArgs e)
		{
			if(GuideRemoved != null) {
				GuideRemoved(this, e);
			}
			PerformLayout();
		}

		internal void OnAlignerAdded(AlignerEventArgs e)
		{
			if(AlignerAdded != null) {
				AlignerAdded(this, e);
			}
			PerformLayout();
		}

		internal void OnAlignerRemoved(AlignerEventArgs e)
		{
			if(AlignerRemoved != null) {
				AlignerRemoved(this, e);
			}
			PerformLayout();
		}
	}
}
