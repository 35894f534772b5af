/*
 * Vertical looping scroll list for the song book: items are measured by preferred height plus
 * spacing on the y axis. UpdateItems adds or removes one item at each end as the view reaches or
 * leaves the content edges, using a threshold that grows to 1.1 times the largest item added.
 * After every update pass it reports through onScrollVertical whether anything changed, and Awake
 * asks SongsBook to set up its scroll handling.
 */
using UnityEngine;
using System;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        /// <summary>
        /// Called at the end of every UpdateItems pass with true if an item was added or removed
        /// and false otherwise; left null, nothing is called.
        /// </summary>
        public System.Action<bool> onScrollVertical;
        
        protected override float GetSize(RectTransform item)
        {
            return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0f, value);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = -1;
            var grid = content.GetComponent<GridLayoutGroup>();
            if (grid != null && grid.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }

            // Needs SongsBook.Instance to exist when this Awake runs, otherwise the call throws.
            global::SongsBook.Instance.InitOnScrollEvent();
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // special case: handling end < start
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                var size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                var size = DeleteItemAtEnd();
                if (size > 0)
                {
                    changed = true;
                }
            }

            // Top edge: the same add and remove rule as the bottom edge, mirrored.
            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                var size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                var size = DeleteItemAtStart();
                if (size > 0)
                {
                    changed = true;
                }
            }
            
            if(onScrollVertical != null){
                onScrollVertical(changed);
            }
            return changed;
        }
    }
}
