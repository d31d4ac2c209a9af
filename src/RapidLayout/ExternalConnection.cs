using System.ComponentModel;
using HelixExternal = drasalix.helix.core.ExternalConnection;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// An edge of a control or guide: tied to a side of another control or guide (Component), or
	/// to a side of the panel's border when Component is null. A connection made with new is
	/// detached and holds its values; one read from a panel is bound to the panel's helix, so
	/// reading and writing it reads and writes the layout.
	/// </summary>
	[TypeConverter(typeof(ExternalConnectionConverter))]
	public class ExternalConnection : ConnectionBase
	{
		Component component;
		Side side;
		DragLock dragLock;

		public ExternalConnection(Constraint constraint, Side side)
			: this(null, constraint, side, 0, DragLock.None)
		{
		}

		public ExternalConnection(Constraint constraint, Side side, int length)
			: this(null, constraint, side, length, DragLock.None)
		{
		}

		public ExternalConnection(Constraint constraint, Side side, int length, int flexibility)
			: this(null, constraint, side, length, DragLock.None)
		{
			Flexibility = flexibility;
		}

		public ExternalConnection(Component component, Constraint constraint, Side side)
			: this(component, constraint, side, 0, DragLock.None)
		{
		}

		public ExternalConnection(Component component, Constraint constraint, Side side, int length)
			: this(component, constraint, side, length, DragLock.None)
		{
		}

		public ExternalConnection(Component component, Constraint constraint, Side side, int length, DragLock dragLock)
			: base(constraint, length)
		{
			this.component = component;
			this.side = side;
			this.dragLock = dragLock;
		}

		internal ExternalConnection(RapidLayoutPanel panel, HelixExternal bound)
			: base(panel, bound)
		{
		}

		HelixExternal Bound
		{
			get { return (HelixExternal) BoundConnection; }
		}

		/// <summary>
		/// The control or guide this edge is tied to; null for the border.
		/// </summary>
		public Component Component
		{
			get {
				return Bound == null ? component : Panel.GetComponent(Bound.getConnectToObject());
			}
			set {
				if(Bound == null) {
					component = value;
				} else if(value == null) {
					Bound.connectToBorder(Bound.getConnectionSide());
				} else {
					Bound.connectTo(Panel.GetConnectedObject(value), Bound.getConnectionSide());
				}
			}
		}

		/// <summary>
		/// The side of Component, or of the border, that this edge is tied to.
		/// </summary>
		public Side Side
		{
			get {
				return Bound == null ? side : (Side) Bound.getConnectionSide();
			}
			set {
				if(Bound == null) {
					side = value;
				} else if(Bound.getConnectToObject() == null) {
					Bound.connectToBorder((int) value);
				} else {
					Bound.connectTo(Bound.getConnectToObject(), (int) value);
				}
			}
		}

		public DragLock DragLock
		{
			get {
				if(Bound == null) {
					return dragLock;
				}
				return Bound.isLocked() ? DragLock.ConnectionKeepsFixedSideOnDrag : DragLock.None;
			}
			set {
				if(Bound == null) {
					dragLock = value;
				} else {
					Bound.setLocked(value == DragLock.ConnectionKeepsFixedSideOnDrag);
				}
			}
		}

		/// <summary>
		/// True when the target is a control whose connection on the side this one is tied to
		/// names this connection's owner back on this connection's own side, as A.Right to B's
		/// Left and B.Left to A's Right.
		/// </summary>
		[Browsable(false)]
		public bool IsReversible
		{
			get {
				if(Bound == null || Bound.getConnectToObject() == null || Bound.getConnectToObject().isBar()) {
					return false;
				}
				HelixExternal back = Bound.getConnectToObject().getExternalConnection(Bound.getConnectionSide());
				return back.getConnectToObject() == Bound.getOwner() && back.getConnectionSide() == Bound.getType();
			}
		}

		public void CopyFrom(ExternalConnection connection)
		{
			Component = connection.Component;
			Side = connection.Side;
			Constraint = connection.Constraint;
			Length = connection.Length;
			Flexibility = connection.Flexibility;
			DragLock = connection.DragLock;
		}

		public override string ToString()
		{
			Component target = Component;
			string name = target == null ? "Border" : target.Site != null ? target.Site.Name : target is System.Windows.Forms.Control ? ((System.Windows.Forms.Control) target).Name : target.GetType().Name;
			return Constraint + " to " + name + " " + Side;
		}
	}
}
