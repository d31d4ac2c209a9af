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
		int alignment;

		internal Aligner(int alignment)
		{
			this.alignment = alignment;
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

		/// <summary>
		/// The justify types of the alignments, in the order of the alignment enum: the start,
		/// the end, the middle, the whole cell.
		/// </summary>
		internal abstract int[] Types
		{
			get;
		}

		internal int GroupType
		{
			get { return Types[alignment]; }
		}

		/// <summary>
		/// The alignment, read from the justify group while the aligner is in a panel; a type of
		/// the other direction reads as its start or end.
		/// </summary>
		internal int AlignmentIndex
		{
			get {
				if(group == null) {
					return alignment;
				}
				int index = System.Array.IndexOf(Types, group.getType());
				if(index >= 0) {
					return index;
				}
				return group.getType() == JustifyGroup.RIGHT_JUSTIFIED || group.getType() == JustifyGroup.WIDEST_RIGHT_JUSTIFIED ? 1 : 0;
			}
			set {
				alignment = value;
				if(group != null) {
					group.setType(GroupType);
				}
			}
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
		static readonly int[] types = { JustifyGroup.WIDEST_LEFT_JUSTIFIED, JustifyGroup.WIDEST_RIGHT_JUSTIFIED, JustifyGroup.CENTER_JUSTIFIED, JustifyGroup.JUSTIFIED };

		public HorizontalAligner()
			: this(HorizontalAlignment.DEFAULT)
		{
		}

		public HorizontalAligner(HorizontalAlignment alignment)
			: base((int) alignment)
		{
		}

		public HorizontalAlignment Alignment
		{
			get { return (HorizontalAlignment) AlignmentIndex; }
			set { AlignmentIndex = (int) value; }
		}

		internal override int Direction
		{
			get { return AnchorDirection.HORIZONTAL; }
		}

		internal override int[] Types
		{
			get { return types; }
		}
	}

	[TypeConverter(typeof(AlignerConverter))]
	public class VerticalAligner : Aligner
	{
		static readonly int[] types = { JustifyGroup.LEFT_JUSTIFIED, JustifyGroup.RIGHT_JUSTIFIED, JustifyGroup.CENTER_JUSTIFIED, JustifyGroup.JUSTIFIED };

		public VerticalAligner()
			: this(VerticalAlignment.DEFAULT)
		{
		}

		public VerticalAligner(VerticalAlignment alignment)
			: base((int) alignment)
		{
		}

		public VerticalAlignment Alignment
		{
			get { return (VerticalAlignment) AlignmentIndex; }
			set { AlignmentIndex = (int) value; }
		}

		internal override int Direction
		{
			get { return AnchorDirection.VERTICAL; }
		}

		internal override int[] Types
		{
			get { return types; }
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
