/*
 * Vertical variant of the looping scroll list: it measures each item by its preferred height plus
 * content spacing and maps the scroll axis to y. On each UpdateItems call it adds an item at
 * whichever edge the view has reached and removes one from an edge the view has moved well past.
 * The threshold grows with the largest item added, so a removal never leaves the view close enough
 * to the edge to add that item straight back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopVerticalLeaderBoard : LoopScrollRect
    {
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
            // Only a GridLayoutGroup with a fixed column count is accepted; any other constraint
            // just logs an error and setup carries on.
            if (grid != null && grid.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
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
                        // Threshold becomes 1.1 times the largest added item, e.g. an 80-high item
                        // with threshold 50 raises it to 88.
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
            return changed;
        }
    }
