// Stand-in for LoopScrollRect: a vertical scroll list that keeps in content only the cells made for items in view.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public GameObject cellPrefab;
		/// <summary>
		/// A negative count gives no cells here, while the real LoopScrollRect takes a negative
		/// total as an endless list.
		/// </summary>
		public int totalCount;
		protected float contentSpacing;
		protected int directionSign;
		protected float threshold;

		int itemStart, itemEnd;
		float top; // content's top edge, y in this object's space (view centred on 0)
		readonly List<GameObject> cells = new List<GameObject>();
		readonly List<float> sizes = new List<float>();

		protected virtual void Awake() { }
		protected abstract float GetSize(RectTransform item);
		protected abstract float GetDimension(Vector2 vector);
		protected abstract Vector2 GetVector(float value);
		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		float ViewSize { get { return GetDimension(((RectTransform)transform).sizeDelta); } }

		// Clears the cells and fills the view from item offset.
		public void RefillCells(int offset = 0)
		{
			while (cells.Count > 0) RemoveCell(cells.Count - 1);
			itemStart = itemEnd = Mathf.Clamp(offset, 0, totalCount);
			top = ViewSize / 2;
			Settle();
		}

		// The host's drag: positive pixels move the content up (towards later items).
		public void ScrollBy(float pixels)
		{
			// Scrolling comes only through this call: there is no drag, inertia or elastic
			// overshoot as in the real LoopScrollRect, and Settle pins the content at the first
			// and last items at once.
			top += pixels;
			Settle();
		}

		void Settle()
		{
			Pass();
			float h = ViewSize / 2, height = sizes.Sum();
			if (itemEnd >= totalCount && top - height > -h) top = height - h;
			if (itemStart <= 0 && top < h) top = h;
			Pass();
			height = sizes.Sum();
			if (content == null) return;
			content.sizeDelta = new Vector2(content.sizeDelta.x, height);
			content.localPosition = new Vector3(content.localPosition.x, top - height / 2, content.localPosition.z);
			float y = height / 2;
			for (int i = 0; i < cells.Count; y -= sizes[i], i++) {
				Transform t = cells[i].transform;
				t.localPosition = new Vector3(t.localPosition.x, y - sizes[i] / 2, t.localPosition.z);
			}
		}

		void Pass()
		{
			for (int i = 0; i < 1000; i++) {
				float height = sizes.Sum();
				if (!UpdateItems(new Bounds(Vector3.zero, GetVector(ViewSize)), new Bounds(GetVector(top - height / 2), GetVector(height)))) break;
			}
		}

		float NewCell(int index, bool atStart)
		{
			GameObject cell = cellPrefab.Spawn(content);
			if (atStart) cell.transform.SetAsFirstSibling();
			cell.SendMessage("ScrollCellIndex", index);
			float size = GetSize((RectTransform)cell.transform);
			cells.Insert(atStart ? 0 : cells.Count, cell);
			sizes.Insert(atStart ? 0 : sizes.Count, size);
			return size;
		}

		float RemoveCell(int i)
		{
			float size = sizes[i];
			cells[i].transform.SetParent(transform, false);
			cells[i].Recycle();
			cells.RemoveAt(i);
			sizes.RemoveAt(i);
			return size;
		}

		protected float NewItemAtStart()
		{
			if (itemStart <= 0) return 0;
			float size = NewCell(--itemStart, true);
			top += size;
			return size;
		}

		protected float NewItemAtEnd() { return itemEnd >= totalCount ? 0 : NewCell(itemEnd++, false); }

		protected float DeleteItemAtStart()
		{
			if (cells.Count <= 1) return 0;
			itemStart++;
			float size = RemoveCell(0);
			top -= size;
			return size;
		}

		protected float DeleteItemAtEnd()
		{
			if (cells.Count <= 1) return 0;
			itemEnd--;
			return RemoveCell(cells.Count - 1);
		}
	}
}
