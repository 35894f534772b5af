// Stand-in for HorizontalScrollSnap (UI extensions): a paged horizontal scroll view.
using System;

namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public event Action<int> endDragEvent;

		// The user's swipe ends on page.
		public void GoToScreen(int page)
		{
			if (endDragEvent != null) endDragEvent(page);
		}
	}
}
