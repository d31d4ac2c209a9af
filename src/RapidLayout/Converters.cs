/*
 * Lets the designer's code serializer write connections, aligners and a control's Connections as
 * constructor calls. A request for InstanceDescriptor goes through ConvertTo to the subclass's
 * Describe. Describe picks a constructor overload by which of the value's properties are non-zero
 * or set, and passes the arguments to Call, which finds that constructor by the arguments' types.
 * A descriptor marked incomplete makes the serializer write the object's remaining properties
 * after the call.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// Lets the forms designer write a connection or aligner as the constructor call that makes it.
	/// </summary>
	public abstract class ConstructorConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor is offered on top of what the base converter offers, so the
			// serializer can ask for the constructor form.
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null value, and any other target type, is left to ExpandableObjectConverter.
			if(destinationType == typeof(InstanceDescriptor) && value != null) {
				return Describe(value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Each subclass casts value to its own type, then chooses the constructor and its
		/// arguments.
		/// </summary>
		internal abstract InstanceDescriptor Describe(object value);

		internal static InstanceDescriptor Call(Type type, bool complete, params object[] arguments)
		{
			Type[] types = new Type[arguments.Length];
			for(int i = 0; i < arguments.Length; i++) {
				// A component argument is looked up as Component, the type the ExternalConnection
				// constructors declare, rather than as its concrete control or guide type. An enum
				// or int argument keeps its own type.
				types[i] = arguments[i] is System.ComponentModel.Component ? typeof(System.ComponentModel.Component) : arguments[i].GetType();
			}
			// complete tells the serializer whether the call alone rebuilds the object or its
			// properties must follow.
			return new InstanceDescriptor(type.GetConstructor(types), arguments, complete);
		}
	}

	/// <summary>
	/// (constraint, side[, length[, flexibility]]) to the border; (component, constraint, side[,
	/// length[, dragLock]]) to a control or guide.
	/// </summary>
	public class ExternalConnectionConverter : ConstructorConverter
	{
		/// <summary>
		/// Border connections drop trailing zeros. Length 8 with Flexibility 0 gives (constraint,
		/// side, 8), and Length 0 gives (constraint, side). With a component, a DragLock other than
		/// None forces the five-argument form, so Length is written even when it is 0.
		/// </summary>
		internal override InstanceDescriptor Describe(object value)
		{
			ExternalConnection c = (ExternalConnection) value;
			Type type = typeof(ExternalConnection);
			if(c.Component == null) {
				if(c.Flexibility != 0) {
					return Call(type, true, c.Constraint, c.Side, c.Length, c.Flexibility);
				}
				if(c.Length != 0) {
					return Call(type, true, c.Constraint, c.Side, c.Length);
				}
				return Call(type, true, c.Constraint, c.Side);
			}
			if(c.DragLock != DragLock.None) {
				return Call(type, true, c.Component, c.Constraint, c.Side, c.Length, c.DragLock);
			}
			if(c.Length != 0) {
				return Call(type, true, c.Component, c.Constraint, c.Side, c.Length);
			}
			return Call(type, true, c.Component, c.Constraint, c.Side);
		}
	}

	/// <summary>
	/// (constraint[, length]).
	/// </summary>
	public class InternalConnectionConverter : ConstructorConverter
	{
		internal override InstanceDescriptor Describe(object value)
		{
			InternalConnection c = (InternalConnection) value;
			if(c.Length != 0) {
				return Call(typeof(InternalConnection), true, c.Constraint, c.Length);
			}
			return Call(typeof(InternalConnection), true, c.Constraint);
		}
	}

	/// <summary>
	/// (alignment), then the aligner's properties.
	/// </summary>
	public class AlignerConverter : ConstructorConverter
	{
		internal override InstanceDescriptor Describe(object value)
		{
			if(value is HorizontalAligner) {
				// Incomplete, so the serializer also writes the aligner's other properties after
				// the (alignment) call.
				return Call(value.GetType(), false, ((HorizontalAligner) value).Alignment);
			}
			return Call(value.GetType(), false, ((VerticalAligner) value).Alignment);
		}
	}

	/// <summary>
	/// (), then Control.
	/// </summary>
	public class AlignerControlConverter : ConstructorConverter
	{
		internal override InstanceDescriptor Describe(object value)
		{
			// Only the parameterless constructor is used; it is marked incomplete, so the
			// properties follow it.
			return Call(typeof(AlignerControl), false);
		}
	}

	/// <summary>
	/// (), then the six parts; the designer hands the result to SetConnections.
	/// </summary>
	public class ConnectionsConverter : ConstructorConverter
	{
		internal override InstanceDescriptor Describe(object value)
		{
			return Call(typeof(Connections), false);
		}
	}
}
