// Stand-in for the Unity engine's UnityEngine.UI.LayoutGroup, the base of the layout components. It keeps the
// padding and alignment, gathers the children it lays out (active RectTransforms not ignoring layout) and
// places a child along an axis from the top-left corner; subclasses decide where.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		private RectOffset m_Padding = new RectOffset();
		private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

		public RectOffset padding
		{
			get { return m_Padding; }
			set { m_Padding = value ?? new RectOffset(); }
		}

		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;

		protected RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		protected List<RectTransform> rectChildren
		{
			get { return m_RectChildren; }
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			foreach (Transform child in transform)
			{
				RectTransform rect = child as RectTransform;
				if (rect == null || !rect.gameObject.activeInHierarchy)
					continue;
				LayoutElement element = rect.GetComponent<LayoutElement>();
				if (element != null && element.enabled && element.ignoreLayout)
					continue;
				m_RectChildren.Add(rect);
			}
		}

		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		// The children changed, so the list of children to lay out is gathered again.
		protected virtual void OnTransformChildrenChanged()
		{
			CalculateLayoutInputHorizontal();
		}

		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
			CalculateLayoutInputHorizontal();
		}

		// Anchors the child to the left (axis 0) or top (axis 1) edge and sets its size and its inset from
		// that edge, honouring its pivot.
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null)
				return;
			Vector2 anchorMin = rect.anchorMin, anchorMax = rect.anchorMax;
			Vector2 sizeDelta = rect.sizeDelta, anchored = rect.anchoredPosition;
			if (axis == 0)
			{
				anchorMin.x = 0;
				anchorMax.x = 0;
				sizeDelta.x = size;
				anchored.x = pos + size * rect.pivot.x;
			}
			else
			{
				anchorMin.y = 1;
				anchorMax.y = 1;
				sizeDelta.y = size;
				anchored.y = -pos - size * (1 - rect.pivot.y);
			}
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			rect.sizeDelta = sizeDelta;
			rect.anchoredPosition = anchored;
		}
	}
}
