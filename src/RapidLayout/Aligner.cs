using System.ComponentModel;
using System.Windows.Forms;
using drasalix.helix.core;

namespace Drasalix.RapidLayout
{
	public enum HorizontalAlignment
	{
		/// <summary>Each control at the left of its cell.</summary>
		DEFAULT,
		Right,
		Center,
		/// <summary>Each control as wide as the widest.</summary>
		Size
	}

	public enum VerticalAlignment
	{
		/// <summary>Each control at the top of its cell.</summary>
		DEFAULT,
		Bottom,
		Center,
		/// <summary>Each control as high as the highest.</summary>
		Size
	}

	/// <summary>
	/// Controls whose widths (HorizontalAligner) or heights (VerticalAligner) are justified
	/// together. Added to a panel, an aligner is a justify group of the panel's helix, and its
	/// Alignment and Controls are bound to the group.
	/// </summary>
	public abstract class Aligner
	{
		AlignerControlCollection controls;
		RapidLayoutPanel panel;
		JustifyGroup group;

		protected Aligner()
		{
			controls = new AlignerControlCollection(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlignerControlCollection Controls
		{
			get {
				return controls;
			}
		}

		internal abstract int Direction
		{
			get;
		}

		internal abstract int GroupType
		{
			get;
		}

		internal JustifyGroup Group
		{
			get {
				return group;
			}
		}

		internal RapidLayoutPanel Panel
		{
			get {
				return panel;
			}
		}

		internal void Bind(RapidLayoutPanel panel)
		{
			this.panel = panel;
			group = panel.Helix.newJustifyGroup(Direction, GroupType);
			foreach(AlignerControl member in controls) {
				Joined(member.Control);
			}
		}

		internal void Unbind()
		{
			if(group != null) {
				panel.Helix.removeJustifyGroup(group);
			}
			group = null;
			panel = null;
		}

		internal void Joined(Control control)
		{
			if(group != null && control != null) {
				group.add(panel.GetConnectedObject(control));
			}
		}

		internal void Left(Control control)
		{
			if(group != null && control != null) {
				group.remove(panel.GetConnectedObject(control));
			}
		}
	}

	[TypeConverter(typeof(AlignerConverter))]
	public class HorizontalAligner : Aligner
	{
		HorizontalAlignment alignment;

		public HorizontalAligner()
			: this(HorizontalAlignment.DEFAULT)
		{
		}

		public HorizontalAligner(HorizontalAlignment alignment)
		{
			this.alignment = alignment;
		}

		public HorizontalAlignment Alignment
		{
			get {
				if(Group == null) {
					return alignment;
				}
				switch(Group.getType()) {
				case JustifyGroup.RIGHT_JUSTIFIED:
				case JustifyGroup.WIDEST_RIGHT_JUSTIFIED:
					return HorizontalAlignment.Right;
				case JustifyGroup.CENTER_JUSTIFIED:
					return HorizontalAlignment.Center;
				case JustifyGroup.JUSTIFIED:
					return HorizontalAlignment.Size;
				default:
					return HorizontalAlignment.DEFAULT;
				}
			}
			set {
				alignment = value;
				if(Group != null) {
					Group.setType(GroupType);
				}
			}
		}

		internal override int Direction
		{
			get { return AnchorDirection.HORIZONTAL; }
		}

		internal override int GroupType
		{
			get {
				switch(alignment) {
				case HorizontalAlignment.Right:
					return JustifyGroup.WIDEST_RIGHT_JUSTIFIED;
				case HorizontalAlignment.Center:
					return JustifyGroup.CENTER_JUSTIFIED;
				case HorizontalAlignment.Size:
					return JustifyGroup.JUSTIFIED;
				default:
					return JustifyGroup.WIDEST_LEFT_JUSTIFIED;
				}
			}
		}
	}

	[TypeConverter(typeof(AlignerConverter))]
	public class VerticalAligner : Aligner
	{
		VerticalAlignment alignment;

		public VerticalAligner()
			: this(VerticalAlignment.DEFAULT)
		{
		}

		public VerticalAligner(VerticalAlignment alignment)
		{
			this.alignment = alignment;
		}

		public VerticalAlignment Alignment
		{
			get {
				if(Group == null) {
					return alignment;
				}
				switch(Group.getType()) {
				case JustifyGroup.RIGHT_JUSTIFIED:
				case JustifyGroup.WIDEST_RIGHT_JUSTIFIED:
					return VerticalAlignment.Bottom;
				case JustifyGroup.CENTER_JUSTIFIED:
					return VerticalAlignment.Center;
				case JustifyGroup.JUSTIFIED:
					return VerticalAlignment.Size;
				default:
					return VerticalAlignment.DEFAULT;
				}
			}
			set {
				alignment = value;
				if(Group != null) {
					Group.setType(GroupType);
				}
			}
		}

		internal override int Direction
		{
			get { return AnchorDirection.VERTICAL; }
		}

		internal override int GroupType
		{
			get {
				switch(alignment) {
				case VerticalAlignment.Bottom:
					return JustifyGroup.RIGHT_JUSTIFIED;
				case VerticalAlignment.Center:
					return JustifyGroup.CENTER_JUSTIFIED;
				case VerticalAlignment.Size:
					return JustifyGroup.JUSTIFIED;
				default:
					return JustifyGroup.LEFT_JUSTIFIED;
				}
			}
		}
	}

	/// <summary>
	/// One control of an aligner.
	/// </summary>
	[TypeConverter(typeof(AlignerControlConverter))]
	public class AlignerControl
	{
		Control control;
		Aligner aligner;

		public AlignerControl()
		{
		}

		public Control Control
		{
			get {
				return control;
			}
			set {
				if(aligner != null) {
					aligner.Left(control);
				}
				control = value;
				if(aligner != null) {
					aligner.Joined(control);
				}
			}
		}

		internal Aligner Aligner
		{
			get { return aligner; }
			set { aligner = value; }
		}
	}
}
