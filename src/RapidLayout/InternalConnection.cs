using System.ComponentModel;
using HelixInternal = drasalix.helix.core.InternalConnection;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// The width or height of a control: detached when made with new, bound to the panel's helix
	/// when read from a panel.
	/// </summary>
	[TypeConverter(typeof(InternalConnectionConverter))]
	public class InternalConnection
	{
		Constraint constraint;
		int length;
		int flexibility;
		RapidLayoutPanel panel;
		HelixInternal bound;

		public InternalConnection()
			: this(Constraint.Preferred, 0)
		{
		}

		public InternalConnection(Constraint constraint)
			: this(constraint, 0)
		{
		}

		public InternalConnection(Constraint constraint, int length)
		{
			this.constraint = constraint;
			this.length = length;
		}

		internal InternalConnection(RapidLayoutPanel panel, HelixInternal bound)
		{
			this.panel = panel;
			this.bound = bound;
		}

		/// <summary>
		/// The helix connection this one is bound to, or null.
		/// </summary>
		internal HelixInternal Bound
		{
			get {
				return bound;
			}
		}

		internal RapidLayoutPanel Panel
		{
			get {
				return panel;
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

		public void CopyFrom(InternalConnection connection)
		{
			Constraint = connection.Constraint;
			Length = connection.Length;
			Flexibility = connection.Flexibility;
		}

		public override string ToString()
		{
			return Constraint + (Length != 0 ? " " + Length : "");
		}
	}
}
