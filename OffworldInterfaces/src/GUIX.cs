/*
 * Draws a scroll view from two nested GUI groups and plain scrollbars. BeginScrollView shrinks the
 * visible area to leave room for each requested scrollbar and draws the bars. It then opens an
 * outer group clipped to that area and an inner group shifted by the scroll offset. EndScrollView
 * closes both groups, so each Begin call needs one matching End.
 */
using UnityEngine;

public static class GUIX 
{
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical, GUIStyle hStyle, GUIStyle vStyle)
	{
		// size.x holds the horizontal bar's height and size.y the vertical bar's width, each
		// measured from its style with empty content.
		Vector2 size = new Vector2(hStyle.CalcSize(GUIContent.none).y, vStyle.CalcSize(GUIContent.none).x);
		Rect viewRect = position;

		if (useHorizontal)
		{
			viewRect.height -= size.x;
		}
		if (useVertical)
		{
			viewRect.width -= size.y;
		}

		if (useHorizontal)
		{
			Rect hScrollRect = new Rect(position.x, position.y + viewRect.height,viewRect.width,size.x);
			scrollPosition.x = GUI.HorizontalScrollbar(hScrollRect, scrollPosition.x, viewRect.width, 0, contentRect.width);
		}
		if (useVertical)
		{
			Rect vScrollRect = new Rect(position.x + viewRect.width, position.y, size.y, viewRect.height);
			scrollPosition.y = GUI.VerticalScrollbar(vScrollRect, scrollPosition.y, viewRect.height, 0, contentRect.height);
		}

		GUI.BeginGroup(viewRect);

		// Negative offsets move the content up and left inside the clipped outer group; a scroll
		// of (0, 40) puts content row 40 at the view's top.
		contentRect.x = -scrollPosition.x;
		contentRect.y = -scrollPosition.y;
		GUI.BeginGroup(contentRect);


		return scrollPosition;
	}

	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical)
	{
		return BeginScrollView(position,scrollPosition,contentRect,useHorizontal,useVertical,GUI.skin.horizontalScrollbar,GUI.skin.verticalScrollbar);
	}

	public static void EndScrollView()
	{
		GUI.EndGroup();
		GUI.EndGroup();
	}
}
