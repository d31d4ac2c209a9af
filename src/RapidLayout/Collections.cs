/*
 * Keeps a RapidLayoutPanel's aligner and guide lists in step with its helix through the
 * CollectionBase hooks, which run on each change made through List. Aligner entries join or leave
 * the aligner's justify group, aligners are bound or unbound on insert and removal, and guides
 * become helix bars, with the panel's events raised around each change.
 */
using System.Collections;
using System.Windows.Forms;

namespace Drasalix.RapidLayout
{
	/// <summary>
	/// The controls of an aligner; a control added or removed joins or leaves the aligner's
	/// justify group.
	/// </summary>
	public class AlignerControlCollection : CollectionBase
	{
		Aligner aligner;

		internal AlignerControlCollection(Aligner aligner)
		{
			this.aligner = aligner;
		}

		public AlignerControl this[int index]
		{
			get { return (AlignerControl) List[index]; }
		}

		public void Add(AlignerControl alignerControl)
		{
			List.Add(alignerControl);
		}

		public void Add(Control control)
		{
			AlignerControl alignerControl = new AlignerControl();
			// The entry's aligner back-reference is still null here, so the setter joins nothing;
			// the join happens once, in OnInsertComplete.
			alignerControl.Control = control;
			Add(alignerControl);
		}

		public void Remove(Control control)
		{
			// Only the first entry holding the control is removed; returning at once keeps the
			// enumeration from going on over the changed list.
			foreach(AlignerControl alignerControl in List) {
				if(alignerControl.Control == control) {
					List.Remove(alignerControl);
					return;
				}
			}
		}

		public bool Contains(Control control)
		{
			foreach(AlignerControl alignerControl in List) {
				if(alignerControl.Control == control) {
					return true;
				}
			}
			return false;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			AlignerControl alignerControl = (AlignerControl) value;
			// With the back-reference set, later changes to the entry's Control move it between
			// groups; Joined does nothing while the aligner is unbound, and Bind adds the members
			// then.
			alignerControl.Aligner = aligner;
			aligner.Joined(alignerControl.Control);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			AlignerControl alignerControl = (AlignerControl) value;
			alignerControl.Aligner = null;
			aligner.Left(alignerControl.Control);
		}

		/// <summary>
		/// CollectionBase.Clear calls OnClear before emptying the list and calls no per-item remove
		/// hook, so every entry is detached here.
		/// </summary>
		protected override void OnClear()
		{
			foreach(AlignerControl alignerControl in List) {
				alignerControl.Aligner = null;
				aligner.Left(alignerControl.Control);
			}
		}
	}

	/// <summary>
	/// A panel's aligners of one direction: an aligner added is bound to a justify group of the
	/// panel's helix and the panel raises AlignerAdded.
	/// </summary>
	public abstract class AlignerCollection : CollectionBase
	{
		RapidLayoutPanel panel;

		internal AlignerCollection(RapidLayoutPanel panel)
		{
			this.panel = panel;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Aligner aligner = (Aligner) value;
			// Bind creates the group with the aligner's current type and adds the controls it
			// already lists, so an aligner can be filled before it is added.
			aligner.Bind(panel);
			panel.OnAlignerAdded(new AlignerEventArgs(aligner));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Aligner aligner = (Aligner) value;
			// The aligner keeps its controls; only the group and panel are dropped, so adding it
			// again rebuilds the group with the same members.
			aligner.Unbind();
			panel.OnAlignerRemoved(new AlignerEventArgs(aligner));
		}
	}

	public class HorizontalAlignerCollection : AlignerCollection
	{
		internal HorizontalAlignerCollection(RapidLayoutPanel panel)
			: base(panel)
		{
		}

		public HorizontalAligner this[int index]
		{
			get { return (HorizontalAligner) List[index]; }
		}

		public void Add(HorizontalAligner aligner)
		{
			List.Add(aligner);
		}
	}

	public class VerticalAlignerCollection : AlignerCollection
	{
		internal VerticalAlignerCollection(RapidLayoutPanel panel)
			: base(panel)
		{
		}

		public VerticalAligner this[int index]
		{
			get { return (VerticalAligner) List[index]; }
		}

		public void Add(VerticalAligner aligner)
		{
			List.Add(aligner);
		}
	}

	/// <summary>
	/// A panel's guides of one orientation. A guide added becomes a bar of the panel's helix and
	/// the panel raises GuideAdded; one removed raises GuideRemoving, leaves the helix (what was
	/// tied to it is tied to the border instead) and raises GuideRemoved.
	/// </summary>
	public abstract class GuideCollection : CollectionBase
	{
		RapidLayoutPanel panel;

		internal GuideCollection(RapidLayoutPanel panel)
		{
			this.panel = panel;
		}

		public bool Contains(Guide guide)
		{
			return List.Contains(guide);
		}

		public void Remove(Guide guide)
		{
			List.Remove(guide);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Guide guide = (Guide) value;
			guide.Bind(panel);
			panel.OnGuideAdded(new GuideEventArgs(guide));
		}

		protected override void OnRemove(int index, object value)
		{
			// OnRemove runs before the item leaves the list, so GuideRemoving handlers still find
			// the guide in the collection.
			panel.OnGuideRemoving(new GuideEventArgs((Guide) value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Guide guide = (Guide) value;
			drasalix.helix.core.ConnectedObject connectedObject = panel.Helix.find(guide.Proxy);
			// When the helix has no object for the guide's proxy, only the event is raised.
			if(connectedObject != null) {
				panel.Helix.remove(connectedObject);
			}
			panel.OnGuideRemoved(new GuideEventArgs(guide));
		}
	}

	public class HorizontalGuideCollection : GuideCollection
	{
		internal HorizontalGuideCollection(RapidLayoutPanel panel)
			: base(panel)
		{
		}

		public HorizontalGuide this[int index]
		{
			get { return (HorizontalGuide) List[index]; }
		}

		public void Add(HorizontalGuide guide)
		{
			List.Add(guide);
		}
	}

	public class VerticalGuideCollection : GuideCollection
	{
		internal VerticalGuideCollection(RapidLayoutPanel panel)
			: base(panel)
		{
		}

		public VerticalGuide this[int index]
		{
			get { return (VerticalGuide) List[index]; }
		}

		public void Add(VerticalGuide guide)
		{
			List.Add(guide);
		}
	}
}
