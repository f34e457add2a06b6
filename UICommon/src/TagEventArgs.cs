/*
 * Carries a tag model to handlers of a tag event.
 */
using System;

namespace UI.Common
{
	public sealed class TagEventArgs : EventArgs
	{
		public TagModel Tag { get; private set; }

		public TagEventArgs(TagModel tag)
		{
			Tag = tag;
		}
	}
}
