using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;

namespace Drasalix.RapidLayout.DesignHelper
{
	/// <summary>
	/// The designer's way into a panel: its helix and layout, its guides' bars, its design-mode
	/// flags, and the connections and aligners that name a component.
	/// </summary>
	public class HelixDesignHelper
	{
		public static Helix GetHelix(RapidLayoutPanel panel)
		{
			return panel.Helix;
		}

		public static HelixNetLayout GetHelixLayout(RapidLayoutPanel panel)
		{
			return panel.HelixLayout;
		}

		public static HelixBar GetProxy(Guide guide)
		{
			return guide.Proxy;
		}

		/// <summary>
		/// Lays the children and guides out now, though the panel is in design mode.
		/// </summary>
		public static void PerformLayoutDesignMode(RapidLayoutPanel panel)
		{
			panel.HelixLayout.layoutContainer(panel);
		}

		public static bool GetLayoutNextInDesignMode(RapidLayoutPanel panel)
		{
			return panel.LayoutNextInDesignMode;
		}

		public static void SetLayoutNextInDesignMode(RapidLayoutPanel panel, bool value)
		{
			panel.LayoutNextInDesignMode = value;
		}

		public static void SetDragEnd(RapidLayoutPanel panel, bool value)
		{
			panel.DragEnd = value;
		}

		/// <summary>
		/// The panel's controls with a connection tied to the component.
		/// </summary>
		public static ArrayList GetControlsWithConnectionToComponent(RapidLayoutPanel panel, Component component)
		{
			ArrayList controls = new ArrayList();
			foreach(Control control in panel.Controls) {
				if(NamesComponent(panel, panel.HelixLayout.getConnectedObject(control), component)) {
					controls.Add(control);
				}
			}
			return controls;
		}

		/// <summary>
		/// The panel's guides with a connection tied to the component.
		/// </summary>
		public static ArrayList GetGuidesWithConnectionToComponent(RapidLayoutPanel panel, Component component)
		{
			ArrayList guides = new ArrayList();
			foreach(GuideCollection collection in new GuideCollection[] { panel.HorizontalGuides, panel.VerticalGuides }) {
				foreach(Guide guide in collection) {
					if(NamesComponent(panel, panel.Helix.find(guide.Proxy), component)) {
						guides.Add(guide);
					}
				}
			}
			return guides;
		}

		static bool NamesComponent(RapidLayoutPanel panel, ConnectedObject connectedObject, Component component)
		{
			if(connectedObject == null) {
				return false;
			}
			for(int side = 0; side < 4; side++) {
				if(panel.GetComponent(connectedObject.getExternalConnection(side).getConnectToObject()) == component) {
					return true;
				}
			}
			return false;
		}

		public static ArrayList GetAlignersReferencingControl(RapidLayoutPanel panel, Control control)
		{
			ArrayList aligners = new ArrayList();
			foreach(AlignerCollection collection in new AlignerCollection[] { panel.HorizontalAligners, panel.VerticalAligners }) {
				foreach(Aligner aligner in collection) {
					if(aligner.Controls.Contains(control)) {
						aligners.Add(aligner);
					}
				}
			}
			return aligners;
		}

		/// <summary>
		/// The component is leaving the panel: every connection tied to it is tied to the border
		/// instead, keeping its kind; a control leaves its aligners (an aligner left with no
		/// control leaves the panel) and the helix.
		/// </summary>
		public static void Removing(RapidLayoutPanel panel, Component component)
		{
			if(component is Control) {
				foreach(Aligner aligner in GetAlignersReferencingControl(panel, (Control) component)) {
					aligner.Controls.Remove((Control) component);
					if(aligner.Controls.Count == 0) {
						AlignerCollection collection = aligner is HorizontalAligner ? (AlignerCollection) panel.HorizontalAligners : panel.VerticalAligners;
						((IList) collection).Remove(aligner);
					}
				}
			}
			ConnectedObject connectedObject = component is Guide ? panel.Helix.find(((Guide) component).Proxy) : panel.HelixLayout.getConnectedObject((Control) component);
			if(connectedObject != null) {
				panel.Helix.remove(connectedObject);
			}
		}

		public static void SetConnectedObjectWidth(RapidLayoutPanel panel, InternalConnection width, ConnectedObject connectedObject)
		{
			new InternalConnection(panel, connectedObject.getInternalConnection(AnchorDirection.HORIZONTAL)).CopyFrom(width);
		}

		public static void SetConnectedObjectHeight(RapidLayoutPanel panel, InternalConnection height, ConnectedObject connectedObject)
		{
			new InternalConnection(panel, connectedObject.getInternalConnection(AnchorDirection.VERTICAL)).CopyFrom(height);
		}

		/// <summary>
		/// The panel's aligner whose justify group holds the (bound) connection, or null.
		/// </summary>
		public static Aligner GetAligner(InternalConnection connection)
		{
			if(connection.Bound == null || connection.Bound.getJustifyGroup() == null) {
				return null;
			}
			foreach(AlignerCollection collection in new AlignerCollection[] { connection.Panel.HorizontalAligners, connection.Panel.VerticalAligners }) {
				foreach(Aligner aligner in collection) {
					if(aligner.Group == connection.Bound.getJustifyGroup()) {
						return aligner;
					}
				}
			}
			return null;
		}
	}
}
