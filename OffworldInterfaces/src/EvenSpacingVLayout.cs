/*
 * Vertical version of the even-spacing layout: its children are spaced top to bottom.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EvenSpacingVLayout : EvenSpacingHOrVLayout
{
	public override Axis mPrimaryAxis
	{
		get
		{
			return Axis.VERTICAL;
		}
	}
}
