using HelixConnection = drasalix.helix.core.Connection;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// What an edge and a size share: the kind, the length and the flexibility, held while the
	/// connection is detached and read and written through the helix once it is bound.
	/// </summary>
	public abstract class ConnectionBase
	{
		Constraint constraint;
		int length;
		int flexibility;
		RapidLayoutPanel panel;
		HelixConnection bound;

		internal ConnectionBase(Constraint constraint, int length)
		{
			this.constraint = constraint;
			this.length = length;
		}

		internal ConnectionBase(RapidLayoutPanel panel, HelixConnection bound)
		{
			this.panel = panel;
			this.bound = bound;
		}

		internal RapidLayoutPanel Panel
		{
			get { return panel; }
		}

		internal HelixConnection BoundConnection
		{
			get { return bound; }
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
	}
}
