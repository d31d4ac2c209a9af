using System.ComponentModel;
using drasalix.helix;
using drasalix.helix.core;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// A guide line across a panel that controls can be tied to. In a panel it is a bar of the
	/// panel's helix (its GuideProxy) and its connections are bound like a control's; until then
	/// it holds the connections it was given. A new guide is fixed at 0 from the border on its
	/// leading side and springs to the border on its trailing side.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class Guide : Component
	{
		ExternalConnection[] connections;
		RapidLayoutPanel panel;
		GuideProxy proxy;

		protected Guide(Side leading, Side trailing)
		{
			connections = new ExternalConnection[] {
				new ExternalConnection(Constraint.Fixed, leading),
				new ExternalConnection(Constraint.Spring, trailing)
			};
		}

		internal abstract int Orientation
		{
			get;
		}

		/// <summary>
		/// The guide's place across the panel.
		/// </summary>
		[Browsable(false)]
		public int Distance
		{
			get {
				return proxy == null ? 0 : proxy.getPosition();
			}
		}

		internal GuideProxy Proxy
		{
			get {
				return proxy;
			}
		}

		/// <summary>
		/// Puts the guide into the panel's helix, with the connections it holds.
		/// </summary>
		internal GuideProxy Bind(RapidLayoutPanel panel)
		{
			if(proxy == null) {
				proxy = new GuideProxy(this);
			}
			if(this.panel != panel || panel.Helix.find(proxy) == null) {
				this.panel = panel;
				ConnectedObject connectedObject = panel.Helix.getConnectedObject(proxy);
				for(int i = 0; i < 2; i++) {
					new ExternalConnection(panel, connectedObject.getExternalConnection(SideOf(i))).CopyFrom(connections[i]);
				}
			}
			return proxy;
		}

		int SideOf(int index)
		{
			return (Orientation == HelixBar.HORIZONTAL ? 2 : 0) + index;
		}

		ConnectedObject Bound
		{
			get {
				return panel == null ? null : panel.Helix.find(proxy);
			}
		}

		protected ExternalConnection GetConnection(int index)
		{
			ConnectedObject connectedObject = Bound;
			if(connectedObject == null) {
				return connections[index];
			}
			return new ExternalConnection(panel, connectedObject.getExternalConnection(SideOf(index)));
		}

		protected void SetConnection(int index, ExternalConnection connection)
		{
			connections[index] = connection;
			if(Bound != null) {
				GetConnection(index).CopyFrom(connection);
			}
		}
	}

	public class HorizontalGuide : Guide
	{
		public HorizontalGuide()
			: base(Side.Top, Side.Bottom)
		{
		}

		internal override int Orientation
		{
			get { return HelixBar.HORIZONTAL; }
		}

		public ExternalConnection Top
		{
			get { return GetConnection(0); }
			set { SetConnection(0, value); }
		}

		public ExternalConnection Bottom
		{
			get { return GetConnection(1); }
			set { SetConnection(1, value); }
		}
	}

	public class VerticalGuide : Guide
	{
		public VerticalGuide()
			: base(Side.Left, Side.Right)
		{
		}

		internal override int Orientation
		{
			get { return HelixBar.VERTICAL; }
		}

		public ExternalConnection Left
		{
			get { return GetConnection(0); }
			set { SetConnection(0, value); }
		}

		public ExternalConnection Right
		{
			get { return GetConnection(1); }
			set { SetConnection(1, value); }
		}
	}

	/// <summary>
	/// The bar of a guide in a panel's helix; its object is the guide.
	/// </summary>
	public class GuideProxy : HelixBar
	{
		public GuideProxy(Guide guide)
			: base(guide.Orientation, guide)
		{
		}

		public Guide getGuide()
		{
			return (Guide) getObject();
		}
	}
}
