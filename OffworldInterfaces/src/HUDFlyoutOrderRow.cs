/*
 * Base row that owns an order queue cloned beside it and a pool of order buttons under that queue;
 * flyouts reset the pool, acquire buttons and post-reset it each frame.
 */
using UnityEngine;

[RequireComponent(typeof(PanelControl))]
public class HUDFlyoutOrderRow : MonoBehaviour
{
	public GameObject rowOrderQueuePrefab;
	ResetPool<GameObject> orderButtonPool;

	[HideInInspector]
	public HUDFlyoutRowOrderQueue queue;

	public virtual void Awake()
	{
		// Without a prefab there is no queue and no pool, and getOrderButton returns null.
		if (this.rowOrderQueuePrefab != null)
		{
			this.queue = IxretecUI.CloneUI(this.rowOrderQueuePrefab, this.gameObject).GetComponent<HUDFlyoutRowOrderQueue>();
			this.orderButtonPool = GuiUtils.CreateUIGameObjectResourcePool(AppMain.gApp.infos().Globals.ASSET_PATH_UI_HUD_FLYOUT_ORDER, this.queue.gameObject);
		}
	}

	public void Reset()
	{
		if (this.orderButtonPool != null)
		{
			this.orderButtonPool.Reset();
		}
	}
	
	public void PostReset()
	{
		if (this.orderButtonPool != null)
		{
			this.orderButtonPool.PostReset();
		}
	}

	public HUDFlyoutOrderButton getOrderButton()
	{
		return this.orderButtonPool == null ? null : this.orderButtonPool.Acquire().GetComponent<HUDFlyoutOrderButton> ();
	}
	
	public void PositionOrderQueue()
	{
		RectTransform thisRect = this.gameObject.transform as RectTransform;
		float width = thisRect.getWorldWidth();
		Vector3 offset = new Vector3(width, 0, 0);
		// Puts the queue at the row's position, moved right by the row's world width.
		this.queue.transform.position = thisRect.position + offset;
	}
}
