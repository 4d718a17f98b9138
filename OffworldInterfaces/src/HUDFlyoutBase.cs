/*
 * Shared flow for HUD flyouts: on first update it fetches the game client and infos, then creates
 * the flyout and its subflyout in that order, and every Update refreshes both. Subclasses override
 * the create and update hooks and fill rows, and DoOrders runs their UpdateOrders between
 * resetting and post-resetting every row's button pool.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

public abstract class HUDFlyoutBase : HUDPanel
{
	public GameObject mRowPrefab;
	public GameObject mParentSubflyout;
	public GameObject mSubflyoutPrefab;
	protected GameObject mSubflyout;

	protected OffworldInterfaces.IGameClient game;
	protected OffworldInterfaces.IInfos info;

	protected List<HUDFlyoutOrderRow> rows;
	/// <summary>
	/// Stays -1 until CreateFlyout sets it, and UpdateFlyout repositions queues only on that one
	/// frame.
	/// </summary>
	protected int frameToRepositionQueues = -1;

	protected override void DoFirstUpdate()
	{
		base.DoFirstUpdate();
		game = APP.gameClient();
		info = APP.infos();
		this.rows = new List<HUDFlyoutOrderRow>();
		CreateFlyout();
		CreateSubflyout();
	}
	
	protected override void Update()
	{
		base.Update();
		UpdateFlyout ();
		UpdateSubflyout();
	}
	
	protected virtual void CreateFlyout()
	{
		// Queues are positioned on the next frame rather than this one.
		frameToRepositionQueues = Time.frameCount + 1;
	}
	
	protected virtual void UpdateFlyout()
	{
		if( Time.frameCount == frameToRepositionQueues )
		{
			rows.ForEach(row => row.PositionOrderQueue());
		}
	}

	protected virtual void UpdateSubflyout()
	{
	}

	protected virtual void CreateSubflyout()
	{
		mSubflyout = IxretecUI.CloneUI(mSubflyoutPrefab, mParentSubflyout);
	}

	protected virtual void OnEnable()
	{
		if (mSubflyout != null)
		{
			mSubflyout.SetActive(true);
		}
	}

	protected virtual void OnDisable()
	{
		if (mSubflyout != null)
		{
			mSubflyout.SetActive(false);
		}
	}
	
	protected void DoOrders()
	{
		foreach( HUDFlyoutOrderRow row in this.rows )
		{
			row.Reset();
		}
		UpdateOrders();
		foreach( HUDFlyoutOrderRow row in this.rows )
		{
			row.PostReset();
		}
	}
	
	protected virtual void UpdateOrders()
	{
	}
}
