// Stand-in for the Unity engine's UnityEngine.RectTransform: a Transform with a rectangle (anchors, pivot,
// anchoredPosition, sizeDelta) laid out in its parent's rectangle. Values are stored; no automatic re-layout.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 mPivot = new Vector2(0.5f, 0.5f);
		Vector2 mSizeDelta = new Vector2(100f, 100f);

		Rect ParentRect
		{
			get
			{
				RectTransform p = mParent as RectTransform;
				return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		// the point in the parent's local space that anchoredPosition is measured from
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				Vector2 a = mAnchorMin + Vector2.Scale(mAnchorMax - mAnchorMin, mPivot);
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public Vector2 anchoredPosition
		{
			get { Vector2 r = AnchorReference; return new Vector2(mLocalPosition.x - r.x, mLocalPosition.y - r.y); }
			set { Vector2 r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, mLocalPosition.z); }
		}

		public Vector2 anchorMin
		{
			get { return mAnchorMin; }
			set { Vector2 ap = anchoredPosition; mAnchorMin = value; anchoredPosition = ap; }
		}

		public Vector2 anchorMax
		{
			get { return mAnchorMax; }
			set { Vector2 ap = anchoredPosition; mAnchorMax = value; anchoredPosition = ap; }
		}

		public Vector2 pivot
		{
			get { return mPivot; }
			set { Vector2 ap = anchoredPosition; mPivot = value; anchoredPosition = ap; }
		}

		public Vector2 sizeDelta
		{
			get { return mSizeDelta; }
			set { mSizeDelta = value; }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(mSizeDelta, mPivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				mSizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - mPivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				mSizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, mPivot);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentRect.size, mAnchorMax - mAnchorMin) + mSizeDelta;
				return new Rect(-mPivot.x * size.x, -mPivot.y * size.y, size.x, size.y);
			}
		}

		/// <summary>
		/// An array that is null or has fewer than four elements throws here, where Unity logs an
		/// error and returns without filling the array.
		/// </summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}
}
