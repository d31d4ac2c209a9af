using HelixConnection = drasalix.helix.core.Connection;
using HelixExternal = drasalix.helix.core.ExternalConnection;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// The kind of a connection. The forms of the product name the same few kinds in several
	/// ways, so every name is kept and the names of one kind share one value.
	/// </summary>
	public enum Constraint
	{
		/// <summary>The preferred gap or size.</summary>
		Preferred = 0, Value = 0, AbsActual = 0, Side = 0, Siblingsize = 0, SNAP = 0,
		/// <summary>A fixed gap or size: the connection's length.</summary>
		Fixed = 1, FIXED = 1, Size = 1, Neighbour = 1, AbsOffsetDiff = 1,
		/// <summary>Stretchy: a gap rests at its length, a size at its preferred size.</summary>
		Spring = 2, Flexible = 2, Parent = 2, Out = 2, MaxOffset = 2, Offset = 2, CENTER = 2,
		/// <summary>Stretchy, resting at the preferred gap or size.</summary>
		Stretch = 3, Percentage = 3, Bottom = 3,
		/// <summary>Stretchy, never below the minimum.</summary>
		Minimum = 4, Groupsize = 4,
		/// <summary>Text baselines level with the target's (on a size, as preferred).</summary>
		Baseline = 5, TEXT_BASELINE = 5
	}

	public enum Side
	{
		Left = 0, Right = 1, Top = 2, Bottom = 3,
		LEFT = 0, RIGHT = 1, TOP = 2, BOTTOM = 3
	}

	public enum DragLock
	{
		None = 0,
		/// <summary>When the component is dragged, the connection keeps its length and the far
		/// side moves instead.</summary>
		ConnectionKeepsFixedSideOnDrag = 1
	}

	/// <summary>
	/// Writes a kind onto a helix connection and reads it back.
	/// </summary>
	internal class ConstraintKinds
	{
		internal static void Write(HelixConnection connection, Constraint constraint)
		{
			bool size = !(connection is HelixExternal);
			if(!size) {
				((HelixExternal) connection).setBaseline(constraint == Constraint.Baseline);
			}
			switch(constraint) {
			case Constraint.Fixed:
				Set(connection, HelixConnection.FIXED_LENGTH, false);
				break;
			case Constraint.Spring:
				Set(connection, size ? HelixConnection.PREFERRED_LENGTH : HelixConnection.FIXED_LENGTH, true);
				break;
			case Constraint.Stretch:
				Set(connection, HelixConnection.PREFERRED_LENGTH, true);
				break;
			case Constraint.Minimum:
				Set(connection, HelixConnection.MINIMUM_LENGTH, true);
				break;
			default:
				Set(connection, HelixConnection.PREFERRED_LENGTH, false);
				break;
			}
		}

		static void Set(HelixConnection connection, int lengthType, bool stretchy)
		{
			connection.setLengthType(lengthType);
			connection.setStretchy(stretchy);
		}

		internal static Constraint Read(HelixConnection connection)
		{
			if(connection is HelixExternal && ((HelixExternal) connection).isBaseline()) {
				return Constraint.Baseline;
			}
			if(connection.isMinimumLength()) {
				return Constraint.Minimum;
			}
			if(connection.isStretchy()) {
				return connection.isFixedLength() ? Constraint.Spring : Constraint.Stretch;
			}
			return connection.isFixedLength() ? Constraint.Fixed : Constraint.Preferred;
		}
	}
}
