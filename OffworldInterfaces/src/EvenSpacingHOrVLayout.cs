/*
 * Unity UI layout group that spreads its children along a primary axis with equal gaps between
 * them, and places each child on the other axis according to childAlignment. SetLayoutHorizontal
 * and SetLayoutVertical each send their axis to either the primary or the secondary routine,
 * depending on mPrimaryAxis, which subclasses override. Both routines run again straight away
 * whenever the children or this rect's dimensions change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EvenSpacingHOrVLayout : LayoutGroup
{
	public enum Axis { HORIZONTAL = 0, VERTICAL };

	/// <summary>
	/// Horizontal unless a subclass overrides it; every axis decision below follows from this
	/// value.
	/// </summary>
	public virtual Axis mPrimaryAxis
	{
		get
		{
			return Axis.HORIZONTAL;
		}
	}

	public Axis mSecondaryAxis
	{
		get
		{
			return mPrimaryAxis == Axis.HORIZONTAL ? Axis.VERTICAL : Axis.HORIZONTAL;
		}
	}

	/// <summary>
	/// Integer form of the axis, 0 for horizontal and 1 for vertical, as LayoutUtility and
	/// SetChildAlongAxis expect.
	/// </summary>
	private int primaryAxis { get { return (int)mPrimaryAxis; } }
	private int secondaryAxis { get { return primaryAxis == 0 ? 1 : 0; } }

	void SetPrimaryAxisLayout()
	{
		float minSize = mPrimaryAxis == Axis.HORIZONTAL ? rectTransform.sizeDelta.x : rectTransform.sizeDelta.y;
		float paddingMin = mPrimaryAxis == Axis.HORIZONTAL ? padding.left : padding.top;
		float paddingMax = mPrimaryAxis == Axis.HORIZONTAL ? padding.right : padding.bottom;
		// Usable length on this axis: the container's sizeDelta minus the padding at both ends.
		float remainingSpace = minSize - paddingMin - paddingMax;

		float itemCount = rectChildren.Count;

		float childrenTotalSize = 0;
		rectChildren.ForEach(c =>
		{
			float cSize = mPrimaryAxis == Axis.HORIZONTAL ? c.sizeDelta.x : c.sizeDelta.y;
			childrenTotalSize += cSize;
		});

		// The gap spreads the leftover space over count-1 gaps. For example, width 300, padding 10
		// and 10, and three 60-wide children give (280-180)/2 = 50, so the children start at 10,
		// 120 and 230. With a single child the gap is never used, because the loop ends after
		// placing that child at paddingMin.
		float spaceBetweenItems = (remainingSpace - childrenTotalSize) / (itemCount - 1);

		float currentPos = paddingMin;

		for (int i = 0; i < itemCount; i++)
		{
			RectTransform child = rectChildren[i];

			float minChildSize = LayoutUtility.GetMinSize(child, primaryAxis);
			float preferredChildSize = LayoutUtility.GetPreferredSize(child, primaryAxis);
			// Preferred size, raised to at least the minimum and capped at the container's full
			// size on this axis.
			float internalChildSize = Mathf.Clamp(Mathf.Max(preferredChildSize, minChildSize), minChildSize, minSize);

			SetChildAlongAxis(child, primaryAxis, currentPos, internalChildSize);

			// The next child starts after this child's placed size plus the shared gap.
			currentPos = currentPos + spaceBetweenItems + internalChildSize;
		}
	}

	void SetSecondaryAxisLayout()
	{
		float minSize = mSecondaryAxis == Axis.HORIZONTAL ? rectTransform.sizeDelta.x : rectTransform.sizeDelta.y;
		float paddingMin = mSecondaryAxis == Axis.HORIZONTAL ? padding.left : padding.top;
		float paddingMax = mSecondaryAxis == Axis.HORIZONTAL ? padding.right : padding.bottom;
		float remainingSpace = minSize - paddingMin - paddingMax;

		float itemCount = rectChildren.Count;

		for (int i = 0; i < itemCount; i++)
		{
			RectTransform child = rectChildren[i];

			float internalChildSize = mSecondaryAxis == Axis.HORIZONTAL ? child.sizeDelta.x : child.sizeDelta.y;

			float minChildSize = LayoutUtility.GetMinSize(child, secondaryAxis);
			float preferredChildSize = LayoutUtility.GetPreferredSize(child, secondaryAxis);
			float clampedChildSize = Mathf.Clamp(internalChildSize, minChildSize, remainingSpace);
			// A positive preferred size wins; otherwise the child's current sizeDelta is clamped
			// between its minimum and the padded space.
			float childSize = preferredChildSize > 0 ? preferredChildSize : clampedChildSize;

			// Start means the left column when the secondary axis is horizontal, and the upper row
			// when it is vertical.
			bool startMode = mSecondaryAxis == Axis.HORIZONTAL
			                 ? childAlignment == TextAnchor.LowerLeft || childAlignment == TextAnchor.MiddleLeft || childAlignment == TextAnchor.UpperLeft
				: childAlignment == TextAnchor.UpperCenter || childAlignment == TextAnchor.UpperLeft || childAlignment == TextAnchor.UpperRight;

			// Center means the middle column or the middle row in the same way; any other
			// alignment falls through to the end branch.
			bool centerMode = mSecondaryAxis == Axis.HORIZONTAL
			                  ? childAlignment == TextAnchor.UpperCenter || childAlignment == TextAnchor.MiddleCenter || childAlignment == TextAnchor.LowerCenter
				: childAlignment == TextAnchor.MiddleLeft || childAlignment == TextAnchor.MiddleCenter || childAlignment == TextAnchor.MiddleRight;

			if (startMode)
			{
				SetChildAlongAxis(child, secondaryAxis, paddingMin, childSize);
			}
			else if (centerMode)
			{
				// Centres the child inside the padded area, e.g. paddingMin 10, space 80 and child
				// 20 give position 40.
				SetChildAlongAxis(child, secondaryAxis, paddingMin + remainingSpace/2.0f - childSize/2.0f, childSize);
			}
			else
			{
				// Puts the child flush against the far padding.
				SetChildAlongAxis(child, secondaryAxis, minSize - paddingMax - childSize, childSize);
			}
		}
	}

	public override void SetLayoutHorizontal()
	{
		if (mPrimaryAxis == Axis.HORIZONTAL)
		{
			SetPrimaryAxisLayout();
		}
		else
		{
			SetSecondaryAxisLayout();
		}
	}

	public override void SetLayoutVertical()
	{
		if (mPrimaryAxis == Axis.VERTICAL)
		{
			SetPrimaryAxisLayout();
		}
		else
		{
			SetSecondaryAxisLayout();
		}
	}

	/// <summary>
	/// Re-lays out both axes as soon as children are added, removed or reordered.
	/// </summary>
	protected override void OnTransformChildrenChanged()
	{
		base.OnTransformChildrenChanged();
		SetPrimaryAxisLayout();
		SetSecondaryAxisLayout();
	}

	protected override void OnRectTransformDimensionsChange()
	{
		base.OnRectTransformDimensionsChange();
		SetPrimaryAxisLayout();
		SetSecondaryAxisLayout();
	}

	/// <summary>
	/// Left empty, so this group reports no vertical size inputs of its own.
	/// </summary>
	public override void CalculateLayoutInputVertical()
	{

	}
}
