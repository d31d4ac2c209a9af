/*
 * Delegates and event data with which RapidLayoutPanel reports a guide added, being removed or
 * removed, and an aligner added or removed. Each argument object carries only that one guide or
 * aligner.
 */
using System;

namespace Drasalix.RapidLayout
{
	public delegate void GuideEventHandler(object sender, GuideEventArgs e);

	public delegate void AlignerEventHandler(object sender, AlignerEventArgs e);

	public class GuideEventArgs : EventArgs
	{
		Guide guide;

		public GuideEventArgs(Guide guide)
		{
			this.guide = guide;
		}

		public Guide Guide
		{
			get { return guide; }
		}
	}

	public class AlignerEventArgs : EventArgs
	{
		Aligner aligner;

		public AlignerEventArgs(Aligner aligner)
		{
			this.aligner = aligner;
		}

		public Aligner Aligner
		{
			get { return aligner; }
		}
	}
}
