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
	public class ExternalConnection
	{
		Component component;
		Constraint constraint;
		Side side;
		int length;
		int flexibility;
		DragLock dragLock;
		RapidLayoutPanel panel;
		HelixExternal bound;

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
			this.flexibility = flexibility;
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
		{
			this.component = component;
			this.constraint = constraint;
			this.side = side;
			this.length = length;
			this.dragLock = dragLock;
		}

		internal ExternalConnection(RapidLayoutPanel panel, HelixExternal bound)
		{
			this.panel = panel;
			this.bound = bound;
		}

		/// <summary>
		/// The control or guide this edge is tied to; null for the border.
		/// </summary>
		public Component Component
		{
			get {
				return bound == null ? component : panel.GetComponent(bound.getConnectToObject());
			}
			set {
				if(bound == null) {
					component = value;
				} else if(value == null) {
					bound.connectToBorder(bound.getConnectionSide());
				} else {
					bound.connectTo(panel.GetConnectedObject(value), bound.getConnectionSide());
				}
			}
		}

		/// <summary>
		/// The side of Component, or of the border, that this edge is tied to.
		/// </summary>
		public Side Side
		{
			get {
				return bound == null ? side : (Side) bound.getConnectionSide();
			}
			set {
				if(bound == null) {
					side = value;
				} else if(bound.getConnectToObject() == null) {
					bound.connectToBorder((int) value);
				} else {
					bound.connectTo(bound.getConnectToObject(), (int) value);
				}
			}
		}

		public Constraint Constraint
		{
			get {
				return bound == null ? constraint : ConstraintKinds.Read(bound);
			}
			set {
				if(bound == null) {
					constraint = value;
				} else {
					ConstraintKinds.Write(bound, value);
				}
			}
		}

		public int Length
		{
			get {
				return bound == null ? length : bound.getLength();
			}
			set {
				if(bound == null) {
					length = value;
				} else {
					bound.setLength(value);
				}
			}
		}

		public int Flexibility
		{
			get {
				return bound == null ? flexibility : bound.getFlexibility();
			}
			set {
				if(bound == null) {
					flexibility = value;
				} else {
					bound.setFlexibility(value);
				}
			}
		}

		public DragLock DragLock
		{
			get {
				if(bound == null) {
					return dragLock;
				}
				return bound.isLocked() ? DragLock.ConnectionKeepsFixedSideOnDrag : DragLock.None;
			}
			set {
				if(bound == null) {
					dragLock = value;
				} else {
					bound.setLocked(value == DragLock.ConnectionKeepsFixedSideOnDrag);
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
				if(bound == null || bound.getConnectToObject() == null || bound.getConnectToObject().isBar()) {
					return false;
				}
				HelixExternal back = bound.getConnectToObject().getExternalConnection(bound.getConnectionSide());
				return back.getConnectToObject() == bound.getOwner() && back.getConnectionSide() == bound.getType();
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
