/*
 * Groups the six connections of a control: four edges and a width and height. The parameterless
 * constructor gives detached parts with preferred edges; the panel constructor wraps the helix
 * connections of a connected object and marks the set bound. While detached, a setter replaces the
 * part; once bound, it copies the value's settings into the existing part, so the helix connection
 * stays the one being edited.
 */
using System.ComponentModel;
using drasalix.helix.core;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// The six connections of a control: its four edges and its width and height. Read from a
	/// panel, the parts are bound to the panel's helix and setting one copies into it.
	/// </summary>
	[TypeConverter(typeof(ConnectionsConverter))]
	public class Connections
	{
		ExternalConnection left = new ExternalConnection(Constraint.Preferred, Side.Left);
		ExternalConnection right = new ExternalConnection(Constraint.Preferred, Side.Right);
		ExternalConnection top = new ExternalConnection(Constraint.Preferred, Side.Top);
		ExternalConnection bottom = new ExternalConnection(Constraint.Preferred, Side.Bottom);
		InternalConnection width = new InternalConnection();
		InternalConnection height = new InternalConnection();
		/// <summary>
		/// Set only by the panel constructor; it chooses between replacing and copying in Assign.
		/// </summary>
		bool bound;

		public Connections()
		{
		}

		internal Connections(RapidLayoutPanel panel, ConnectedObject connectedObject)
		{
			// Helix sides 0 to 3 are left, right, top and bottom, the same numbers as Side.
			left = new ExternalConnection(panel, connectedObject.getExternalConnection(0));
			right = new ExternalConnection(panel, connectedObject.getExternalConnection(1));
			top = new ExternalConnection(panel, connectedObject.getExternalConnection(2));
			bottom = new ExternalConnection(panel, connectedObject.getExternalConnection(3));
			width = new InternalConnection(panel, connectedObject.getInternalConnection(AnchorDirection.HORIZONTAL));
			height = new InternalConnection(panel, connectedObject.getInternalConnection(AnchorDirection.VERTICAL));
			bound = true;
		}

		public ExternalConnection Left
		{
			get { return left; }
			set { left = Assign(left, value); }
		}

		public ExternalConnection Right
		{
			get { return right; }
			set { right = Assign(right, value); }
		}

		public ExternalConnection Top
		{
			get { return top; }
			set { top = Assign(top, value); }
		}

		public ExternalConnection Bottom
		{
			get { return bottom; }
			set { bottom = Assign(bottom, value); }
		}

		public InternalConnection Width
		{
			get { return width; }
			set { width = Assign(width, value); }
		}

		public InternalConnection Height
		{
			get { return height; }
			set { height = Assign(height, value); }
		}

		ExternalConnection Assign(ExternalConnection part, ExternalConnection value)
		{
			if(!bound) {
				return value;
			}
			// Replacing the part would cut the property off from the helix; copying writes into
			// the helix connection the part wraps.
			part.CopyFrom(value);
			return part;
		}

		InternalConnection Assign(InternalConnection part, InternalConnection value)
		{
			if(!bound) {
				return value;
			}
			part.CopyFrom(value);
			return part;
		}

		internal void CopyFrom(Connections connections)
		{
			// Going through the setters, this copies into a bound set but makes a detached set
			// share the argument's part objects.
			Left = connections.Left;
			Right = connections.Right;
			Top = connections.Top;
			Bottom = connections.Bottom;
			Width = connections.Width;
			Height = connections.Height;
		}

		public override string ToString()
		{
			return "";
		}
	}
}
