/*
 * Order button that shows a queue number, a progress fill and an optional infinity marker; each
 * setter hides its part when the value leaves nothing to show.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HUDFlyoutOrderButton : TextButton
{
	public IxretecText queueText;
	public Image percentImage;
	public Image infinityBackgroundImage;
	public Image infinityImage;
	
	public override void Start()
	{
		base.Start();
		SetInfinity(false);
		IxretecUI.assignDefaultSounds(this);
	}
	
	public void SetQueueNum(int value)
	{
		queueText.gameObject.SetActive(value > 0);
		queueText.text = value.ToString();
	}
	
	public void SetPercentNum(int value)
	{
		// Zero or a negative value hides the fill; a value of 75 gives a fillAmount of 0.75.
		percentImage.gameObject.SetActive(value > 0);
		percentImage.fillAmount = value / 100.0f;
	}
	
	public void SetInfinity(bool value)
	{
		if (infinityImage != null)
		{
			infinityImage.gameObject.SetActive(value);
		}
		if (infinityBackgroundImage != null)
		{
			infinityBackgroundImage.gameObject.SetActive(value);
		}
	}
}
