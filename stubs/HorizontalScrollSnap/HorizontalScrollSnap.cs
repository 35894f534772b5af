// Stand-in for HorizontalScrollSnap (UI extensions): a paged horizontal scroll view.
using System;

namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public event Action<int> endDragEvent;
		public int CurrentPage { get; private set; }

		// The user's swipe ends on page.
		public void GoToScreen(int page)
		{
			CurrentPage = page;
			if (endDragEvent != null) endDragEvent(page);
		}
	}
}
