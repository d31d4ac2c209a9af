using System.ComponentModel;
using HelixInternal = drasalix.helix.core.InternalConnection;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// The width or height of a control: detached when made with new, bound to the panel's helix
	/// when read from a panel.
	/// </summary>
	[TypeConverter(typeof(InternalConnectionConverter))]
	public class InternalConnection : ConnectionBase
	{
		public InternalConnection()
			: this(Constraint.Preferred, 0)
		{
		}

		public InternalConnection(Constraint constraint)
			: this(constraint, 0)
		{
		}

		public InternalConnection(Constraint constraint, int length)
			: base(constraint, length)
		{
		}

		internal InternalConnection(RapidLayoutPanel panel, HelixInternal bound)
			: base(panel, bound)
		{
		}

		/// <summary>
		/// The helix connection this one is bound to, or null.
		/// </summary>
		internal HelixInternal Bound
		{
			get { return (HelixInternal) BoundConnection; }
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
