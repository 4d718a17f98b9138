/*
 * Turns game events into sound cues by resolving audio types from game info into asset names and
 * passing them to MAudioManager. Update is meant to run every frame. It syncs music volume, binds
 * the camera once, and drains two timed queues: scan discovery notices and spoken auction numbers.
 * Each queue waits out the duration returned by the last clip before starting the next. Update
 * then runs the music manager and voices each new player message once per message id. The event
 * overrides either play a cue at once or feed those queues.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using OffworldInterfaces;
using LansaNix;

public class HUDAudio : GameEventAdapter {

	/// <summary>
	/// Sale-value tiers for playResourceTraded, checked from highest down; a sale worth 1300 fails
	/// 1600 but passes 1200, so it takes the HIGH cue.
	/// </summary>
	private const int MONEY_HIGHEST = 1600;
	private const int MONEY_HIGH = 1200;
	private const int MONEY_LOW = 800;
	private const int MONEY_LOWEST = 400;

    private AppMain APP;
    private MAudioManager mManager;

	/// <summary>
	/// Pending discovery announcements; HQ and geothermal notices are enqueued with priority 1, and
	/// resource notices with the large computed value from onTileDiscoveredEvent.
	/// </summary>
	private PriorityQueue<ScanNotice> mResourceNoticeQueue = new PriorityQueue<ScanNotice>();
	/// <summary>
	/// Highest level already announced for each resource, indexed by resource type and filled with
	/// NONE in the constructor; a resource notice plays only if its level is above the stored one.
	/// </summary>
	private List<ResourceLevelType> maResourcesDiscovered = new List<ResourceLevelType>();

	private ISelectionDirector selectionDirector;
	/// <summary>
	/// Seconds left before the next scan notice may play; it is set from the clip length
	/// PlayAudioType returns.
	/// </summary>
	private float mfScanAudio;
	/// <summary>
	/// Count of discoveries queued so far, used in the priority so that equal-level finds get
	/// distinct values.
	/// </summary>
	private int miNumFound;
	/// <summary>
	/// Geothermal is announced at most once for the life of this object.
	/// </summary>
	private bool mbGeothermalDiscovered;

	/// <summary>
	/// Audio type names for the current bid, spoken one clip at a time by UpdateAuction.
	/// </summary>
	private Queue<string> mqsAuctionNumberReadout = new Queue<string>();
	private int miHighestBid;
	/// <summary>
	/// Seconds left on the current auction word; the next word or a new readout waits for it to
	/// reach zero.
	/// </summary>
	private float mfAuctionAudio;
	/// <summary>
	/// Set when a bid arrives and cleared once the bid has been turned into readout words.
	/// </summary>
	private bool mbNewAuctionValue;

	private HUDMusicManager musicManager;
	/// <summary>
	/// System update count at the last message scan; -1 forces a scan on the first Update.
	/// </summary>
	private int miLastAudioUpdate = -1;

    enum EventStateState
    {
        NOT_PLAYING,
        STARTING,
        LOOPING,
        FADING
    };

	/// <summary>
	/// One pending discovery; when mbHQFounded or mbGeothermal is set, the resource fields are
	/// ignored.
	/// </summary>
	private struct ScanNotice
	{
		public ResourceType meResource;
		public ResourceLevelType meResourceLevel;
		public bool mbGeothermal;
		public bool mbHQFounded;
	};
	
	/// <summary>
	/// Ids of messages already voiced; ids are only ever added, so each message sounds once.
	/// </summary>
	private HashSet<int> mMessageAudioSet = new HashSet<int>();

    public HUDAudio(AppMain app, ISelectionDirector selectionDirector, MAudioManager manager)
    {
        APP = app;
        mManager = manager;

		this.selectionDirector = selectionDirector;

		musicManager = new HUDMusicManager(APP, mManager);

		mManager.PrintAudioRequests(APP.infos().Globals.PRINT_AUDIO_REQUESTS != 0);
		
		// Local audio files are loaded only when the global option is nonzero and a mod path is
		// set; otherwise loading is turned off with an empty path.
		if(APP.infos().Globals.USE_LOCAL_AUDIO_FILES != 0 && ModPath.IsModSet)
		{
			mManager.SetLoadLocalFiles(true, ModPath.ModdedPath);
		}
		else
		{
			mManager.SetLoadLocalFiles(false, string.Empty);
		}
		
		mfScanAudio = 0;
		miNumFound = 0;
		mbGeothermalDiscovered = false;

		// One NONE entry per resource so that both UpdateRevealedMap and onTileDiscoveredEvent can
		// index by resource type without a range check.
		maResourcesDiscovered = Enumerable.Repeat(ResourceLevelType.NONE, (int)app.infos().resourcesNum()).ToList();

		miLastAudioUpdate = -1;
    }

	public void Update ()
    {
		// Option volume is on a 0–10 scale, so a setting of 7 gives 0.7, and mute forces 0.
		float fMusicVol = APP.GameOptions.muteMusic ? 0.0f : APP.GameOptions.musicVolume / 10.0f;
		MAudioManager.SetMusicVolume(fMusicVol);

		// The camera is bound the first time world updates are found off, and the flag is set so
		// this does not repeat.
		if(mManager.getUpdateWorld() == false)
		{
	    	mManager.setUpdateWorld(true);
			mManager.setCamera(selectionDirector.GetMainCamera());
		}

		UpdateRevealedMap();
		UpdateAuction();

		musicManager.Update();

		// Messages are rescanned only when the system update count changes, not on every frame.
		if(APP.gameClient().getSystemUpdateCount() != miLastAudioUpdate)
		{
			miLastAudioUpdate = APP.gameClient().getSystemUpdateCount();

			LinkedList<MessageInfo> messages = APP.gameClient().playerClient(APP.getActivePlayer()).getMessageList();

			for(LinkedListNode<MessageInfo> node = messages.First; node != null; node = node.Next)
			{
				MessageInfo msg = node.Value;
				// A message whose start turn is still in the future is left unmarked, so a later
				// scan voices it once that turn is reached.
				if(msg.miStartTurn <= APP.gameClient().getTurnCount() && !mMessageAudioSet.Contains(msg.miID))
				{
					PlayAudioType(msg.meAudio, false);
					mMessageAudioSet.Add(msg.miID);
				}
			}
		}
    }

	public float PlayAudioType(string audioTypeString, bool ducking)
	{
		AudioTypeT audioType = APP.infos().getType<AudioTypeT>(audioTypeString);
		return PlayAudioType(audioType, ducking);
	}

	/// <summary>
	/// Returns 0 when the type has no asset, which the queue timers treat as no wait.
	/// </summary>
	public float PlayAudioType(AudioTypeT audioType, bool ducking)
	{
		string file = GetAudioTypeFile(audioType);
		if(file.Length == 0)
		{
			return 0;
		}

		return mManager.Play(file, ducking, 0);
	}

	/// <summary>
	/// Gives an empty string for NONE, or when the info has a null or empty asset, so callers test
	/// only the length.
	/// </summary>
	public string GetAudioTypeFile(AudioTypeT audioType)
	{
		if(audioType == AudioTypeT.NONE)
		{
			return string.Empty;
		}

		InfoAudio info = APP.infos().audio(audioType);
		if(info.mzAsset == null || info.mzAsset.Length == 0)
		{
			return string.Empty;
		}

		return info.mzAsset;
	}

    public void playErrorSound()
    {
        PlayAudioType("AUDIO_EVENT_UNABLE_TO_BUY_RESOURCE", false);
    }

    public void playCheatSound()
    {
        PlayAudioType("AUDIO_EVENT_CHEAT", false);
    }

	public void playScansUsedUp()
    {
        PlayAudioType("AUDIO_EVENT_OUT_OF_SCANS", false);
    }

 	public void playScanInvalid()
    {
        PlayAudioType("AUDIO_EVENT_INVALID_SCAN", false);
    }

    public void playScanAlreadyDiscovered()
    {
        PlayAudioType("AUDIO_EVENT_SCAN_ALREADY_DISCOVERED", false);
    }

	/// <summary>
	/// Recycling uses the same cue here as in playBuildingScrapAllOfType; only the non-recycle cue
	/// differs.
	/// </summary>
	public void playBuildingScrap(bool canRecycle)
	{
		if(canRecycle)
		{
			PlayAudioType("AUDIO_BUILDING_SCRAP_RECYCLE", false);
		}
		else
		{
			PlayAudioType("AUDIO_BUILDING_SCRAP", false);
		}
	}

	public void playBuildingScrapAllOfType(bool canRecycle)
	{
		if(canRecycle)
		{
			PlayAudioType("AUDIO_BUILDING_SCRAP_RECYCLE", false);
		}
		else
		{
			PlayAudioType("AUDIO_BUILDING_SCRAP_ALL", false);
		}
	}
		
	/// <summary>
	/// Counts down in unscaled time, so pausing or a game speed change does not stretch the wait.
	/// The loop keeps dequeuing while the timer is zero, so notices that play nothing are dropped
	/// in the same frame until one clip sets the timer.
	/// </summary>
	private void UpdateRevealedMap()
	{
		if(mfScanAudio > 0.0f)
			mfScanAudio = Math.Max(mfScanAudio - Time.unscaledDeltaTime, 0.0f);

		while(mResourceNoticeQueue.IsEmpty() == false && mfScanAudio <= 0.0f)
		{
			ScanNotice notice = mResourceNoticeQueue.Dequeue();

			// A resource notice at or below the level already announced for that resource is
			// discarded without sound.
			if(notice.mbHQFounded == true || notice.mbGeothermal == true || maResourcesDiscovered[(int)notice.meResource] < notice.meResourceLevel)
			{
				if(notice.mbHQFounded == true)
				{
					IHQClient hqClient = GameHelpers.getStartingHQ(APP.getActivePlayer());
					InfoHQ hqInfo = APP.infos().HQ(hqClient.getOriginalType());

					if(hqInfo.mazFoundAudio1st.Count > 0)
					{
						// Random.Range with int bounds excludes the maximum, so the index runs
						// from 0 to Count-1.
						mfScanAudio = PlayAudioType(hqInfo.mazFoundAudio1st[UnityEngine.Random.Range(0, hqInfo.mazFoundAudio1st.Count)], true);
					}
				}
				else if(notice.mbGeothermal == true)
				{
					if(mbGeothermalDiscovered == false)
					{
						mbGeothermalDiscovered = true;
						mfScanAudio = PlayAudioType("AUDIO_EVENT_GEOTHERMAL_FOUND", true);
					}
				}
				else
				{
					// The level is stored before playing, so later notices at the same or a lower
					// level for this resource are skipped.
					maResourcesDiscovered[(int)notice.meResource] = notice.meResourceLevel;

					InfoResource resourceInfo = APP.infos().resource(notice.meResource);
					// The discovery cue array is indexed by resource level, and a NONE entry means
					// that level is silent.
					AudioTypeT audioType = resourceInfo.maeAudioDiscovered[(int)notice.meResourceLevel];

					if(audioType != AudioTypeT.NONE)
					{
						mfScanAudio = PlayAudioType(audioType, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Words are spoken back to back. A new bid is expanded into words only once the queue is
	/// empty, so bids that arrive during a readout are merged and only the latest miHighestBid is
	/// spoken afterwards.
	/// </summary>
	private void UpdateAuction()
	{
		mfAuctionAudio = Math.Max(mfAuctionAudio - Time.unscaledDeltaTime, 0.0f);

		if(mfAuctionAudio == 0.0f)
		{
			if(mqsAuctionNumberReadout.Count > 0)
			{
				mfAuctionAudio = PlayAudioType(mqsAuctionNumberReadout.Dequeue(), true);
			}
			else if(mbNewAuctionValue)
			{
				addAuctionValues(miHighestBid);
				mbNewAuctionValue = false;
			}
		}
	}

	/// <summary>
	/// Loads the clip and plays it, reporting its length through duration; it returns null with
	/// duration 0 when there is no file or no clip.
	/// </summary>
	private AudioClip playEventAudio(AudioTypeT audio, out float duration)
	{
		AudioClip clip = null;
		duration = 0;

		string file = GetAudioTypeFile(audio);
		if(string.IsNullOrEmpty(file) == false)
		{
			clip = mManager.GetAudioClip(file, false);

			if(clip != null)
			{
    			duration = mManager.Play(clip, false, 0f);
			}
		}

		return clip;
	}

	/// <summary>
	/// Recursively breaks a value into spoken words. For 2345 it queues 2, THOUSAND, 3, HUNDRED,
	/// 40, 5.
	/// </summary>
	private void addAuctionValues(int iAuctionValue)
	{
		// A zero remainder ends the recursion, so 2000 gives only 2, THOUSAND; a bid cleared to 0
		// yields no words at all.
		if (iAuctionValue <= 0)
		{
			return;
		}
		
		int MILLIONS_LIMIT = 1000 * 1000;
		int THOUSANDS_LIMIT = 1000;
		int HUNDREDS_LIMIT = 100;
		int TENS_LIMIT = 10;
		
		if(iAuctionValue >= MILLIONS_LIMIT)
		{
			addAuctionValues(iAuctionValue / MILLIONS_LIMIT);
			mqsAuctionNumberReadout.Enqueue("AUDIO_EVENT_NUMBER_MILLION");
			addAuctionValues(iAuctionValue % MILLIONS_LIMIT);
		}
		else if(iAuctionValue >= THOUSANDS_LIMIT)
		{
			addAuctionValues(iAuctionValue / THOUSANDS_LIMIT);
			mqsAuctionNumberReadout.Enqueue("AUDIO_EVENT_NUMBER_THOUSAND");
			addAuctionValues(iAuctionValue % THOUSANDS_LIMIT);
		}
		else if(iAuctionValue >= HUNDREDS_LIMIT)
		{
			addAuctionValues(iAuctionValue / HUNDREDS_LIMIT);
			mqsAuctionNumberReadout.Enqueue("AUDIO_EVENT_NUMBER_HUNDRED");
			addAuctionValues(iAuctionValue % HUNDREDS_LIMIT);
		}
		else if(iAuctionValue >= 20)
		{
			string[] zTensName = {
				null,
				null,
				"AUDIO_EVENT_NUMBER_20",
				"AUDIO_EVENT_NUMBER_30",
				"AUDIO_EVENT_NUMBER_40",
				"AUDIO_EVENT_NUMBER_50",
				"AUDIO_EVENT_NUMBER_60",
				"AUDIO_EVENT_NUMBER_70",
				"AUDIO_EVENT_NUMBER_80",
				"AUDIO_EVENT_NUMBER_90" };
			
			// This branch covers 20–99, so value/10 is 2–9 and the null slots are never reached;
			// 45 queues 40 and then recurses with 5.
			mqsAuctionNumberReadout.Enqueue(zTensName[iAuctionValue/TENS_LIMIT]);

        	addAuctionValues(iAuctionValue%TENS_LIMIT);
		}
		else
		{
			string[] zHundredsName = {
				null,
				"AUDIO_EVENT_NUMBER_1",
				"AUDIO_EVENT_NUMBER_2",
				"AUDIO_EVENT_NUMBER_3",
				"AUDIO_EVENT_NUMBER_4",
				"AUDIO_EVENT_NUMBER_5",
				"AUDIO_EVENT_NUMBER_6",
				"AUDIO_EVENT_NUMBER_7",
				"AUDIO_EVENT_NUMBER_8",
				"AUDIO_EVENT_NUMBER_9",
				"AUDIO_EVENT_NUMBER_10",
				"AUDIO_EVENT_NUMBER_11",
				"AUDIO_EVENT_NUMBER_12",
				"AUDIO_EVENT_NUMBER_13",
				"AUDIO_EVENT_NUMBER_14",
				"AUDIO_EVENT_NUMBER_15",
				"AUDIO_EVENT_NUMBER_16",
				"AUDIO_EVENT_NUMBER_17",
				"AUDIO_EVENT_NUMBER_18",
				"AUDIO_EVENT_NUMBER_19" };
			
			// Here the value is 1–19, since 0 returned early, so the null at index 0 is never
			// used.
			mqsAuctionNumberReadout.Enqueue(zHundredsName[iAuctionValue]);
		}	
	}

    /// <summary>
    /// For the active player's own HQ, the founded cue plays at once. The first-person line is
    /// queued as a notice and plays through UpdateRevealedMap. An opponent's HQ plays a random
    /// third-person line if any are listed.
    /// </summary>
    public override void onHQFoundEvent(GameEventHQFound hqEvent)
    {
		IHQClient hq = APP.gameClient().hqClient(hqEvent.miHQID);
		InfoHQ hqInfo = APP.infos().HQ(hq.getOriginalType());

        if (hq.getOwner() == APP.getActivePlayer())
        {
			PlayAudioType("AUDIO_EVENT_HQ_FOUNDED", false);

			ScanNotice notice = new ScanNotice();
			notice.meResource = ResourceType.NONE;
			notice.meResourceLevel = ResourceLevelType.NONE;
			notice.mbGeothermal = false;
			notice.mbHQFounded = true;
			mResourceNoticeQueue.Enqueue(notice, 1);
        }
		else if(hqInfo.mazFoundAudio3rd.Count > 0)
		{
			PlayAudioType(hqInfo.mazFoundAudio3rd[UnityEngine.Random.Range(0, hqInfo.mazFoundAudio3rd.Count)], true);
		}
    }

    /// <summary>
    /// The owner hears a random first-person line plus the foley cue for the new HQ level; other
    /// players hear a random third-person line.
    /// </summary>
    public override void onHQUpgradeEvent(GameEventHQUpgrade hqEvent)
    {
        IHQClient hq = APP.gameClient().hqClient(hqEvent.miHQID);
        
        InfoHQ hqInfo = APP.infos().HQ(hq.getOriginalType());
        
        if (hq.getOwner() == APP.getActivePlayer())
        {
			if(hqInfo.mazUpgradeAudio1st.Count > 0)
			{
            	PlayAudioType(hqInfo.mazUpgradeAudio1st[UnityEngine.Random.Range(0, hqInfo.mazUpgradeAudio1st.Count)], true);
			}

			InfoHQLevel hqLevelInfo = APP.infos().HQLevel(hq.getLevel());
			if(hqLevelInfo.mzFoleySound != string.Empty)
			{
            	PlayAudioType(hqLevelInfo.mzFoleySound, false);
			}
        }
        else if(hqInfo.mazUpgradeAudio3rd.Count > 0)
        {
            PlayAudioType(hqInfo.mazUpgradeAudio3rd[UnityEngine.Random.Range(0, hqInfo.mazUpgradeAudio3rd.Count)], true);
        }
    }

    public override void onBuildingPlacedEvent(GameEventBuildingPlaced buildingEvent)
    {
        if (buildingEvent.mePlayer == APP.getActivePlayer())
        {
            PlayAudioType("AUDIO_EVENT_BUILDING_PLACED", false);
        }
    }

    /// <summary>
    /// Start cues depend on auction type, end cues on the outcome, and bid cues on who leads. Bids
    /// only record the amount and raise the flag; the spoken number comes later from UpdateAuction.
    /// </summary>
    public override void onAuctionEvent(GameEventAuction auctionEvent)
    {
		// Reset bid when the auction ends.
		bool shouldClearBid = false;
        switch (auctionEvent.meState)
        {
            case AuctionState.START:
                switch (auctionEvent.meType)
                {
                    case AuctionType.PERK:
                        PlayAudioType("AUDIO_EVENT_AUCTION_PERK", true);
                        break;
                    case AuctionType.CLAIM:
                        PlayAudioType("AUDIO_EVENT_AUCTION_CLAIM", true);
                        break;
					case AuctionType.PATENT:
						PlayAudioType("AUDIO_EVENT_AUCTION_PATENT", true);
						break;
					case AuctionType.SABOTAGE:
                        // For sabotage auctions, miData carries the sabotage type that selects the
                        // cue.
                        InfoSabotage info = APP.infos().sabotage((SabotageType)auctionEvent.miData);
                        PlayAudioType(info.meAuctionAudio, true);
                        break;
					case AuctionType.TILE:
						PlayAudioType("AUDIO_EVENT_AUCTION_TILE", true);
						break;
                }
                break;
            case AuctionState.END_WINNER:
				PlayAudioType("AUDIO_EVENT_AUCTION_WON", true);
				shouldClearBid = true;
                break;
            case AuctionState.END_NO_WINNER:
				PlayAudioType("AUDIO_EVENT_AUCTION_UNCLAIMED", true);
				shouldClearBid = true;
                break;
            case AuctionState.FIRST_BID:

                if (auctionEvent.meWinningPlayer == APP.getActivePlayer())
                {
					PlayAudioType("AUDIO_EVENT_AUCTION_YOU_BID", true);
                }
                else {
					PlayAudioType("AUDIO_EVENT_AUCTION_OPPONENT_BID", true);
                }
				miHighestBid = auctionEvent.miMoneyAmount;
				mbNewAuctionValue = true;
                break;
            case AuctionState.OUTBID:
                if (auctionEvent.meWinningPlayer == APP.getActivePlayer())
                {
					PlayAudioType("AUDIO_EVENT_AUCTION_YOU_BID", true);
                }
                else {
					PlayAudioType("AUDIO_EVENT_AUCTION_OPPONENT_BID", true);
                }
				miHighestBid = auctionEvent.miMoneyAmount;
				mbNewAuctionValue = true;
                break;
        }

		// If an auction ends before its pending bid is read out, the flag is still set.
		// addAuctionValues(0) then returns at once, so nothing is spoken.
		if(shouldClearBid == true)
		{
			miHighestBid = 0;
		}
    }

    public override void onTileDiscoveredEvent(GameEventTileDiscovered tileDiscoveredEvent)
    {
        if (tileDiscoveredEvent.mePlayer == APP.getActivePlayer())
        {
			ScanNotice notice = new ScanNotice();
			notice.meResource = tileDiscoveredEvent.meResource;
			notice.meResourceLevel = tileDiscoveredEvent.meLevel;
			notice.mbGeothermal = tileDiscoveredEvent.mbGeothermal;
			notice.mbHQFounded = false;

			// Geothermal notices get priority 1. Resource notices start from int.MaxValue and drop
			// by 1000 per level and by the running find count.
			int priority = int.MaxValue;
			if(notice.mbGeothermal == true)
			{
				priority = 1;
			}
			else
			{
				// A level of 2 on the sixth find (miNumFound 5) gives int.MaxValue - 2005.
				priority -= (int)tileDiscoveredEvent.meLevel * 1000 + miNumFound;

				//We have never discovered this resource so give it higher priority.
				if(maResourcesDiscovered[(int)notice.meResource] == ResourceLevelType.NONE)
				{
					priority -= 10000;
				}
			}

			mResourceNoticeQueue.Enqueue(notice, priority);
			miNumFound++;
        }
    }

	/// <summary>
	/// A positive amount is a purchase and uses the resource's buy cue. An amount of zero, or any
	/// failure, plays the error sound. A negative amount is a sale, tiered by value: 900 gives
	/// MEDIUM and 300 gives LOWEST.
	/// </summary>
	public void playResourceTraded(ResourceType resource, int amount, int value, bool failure)
	{
		AudioTypeT eAudio = AudioTypeT.NONE;
		InfoResource resourceInfo = APP.infos().resource(resource);

		if(0 < amount)
		{
			if(failure == true)
			{
				playErrorSound();
			}
			else
			{
				eAudio = resourceInfo.meBuyAudio;
			}
		}
		else if(failure == true || amount == 0)
		{
			playErrorSound();
		}
		else
		{
			if(MONEY_HIGHEST <= value)
			{
				eAudio = APP.infos().getType<AudioTypeT>("AUDIO_RESOURCE_SELL_HIGHEST");
			}
			else if(MONEY_HIGH <= value)
			{
				eAudio = APP.infos().getType<AudioTypeT>("AUDIO_RESOURCE_SELL_HIGH");
			}
			else if(MONEY_LOW <= value)
			{
				eAudio = APP.infos().getType<AudioTypeT>("AUDIO_RESOURCE_SELL_MEDIUM");
			}
			else if(MONEY_LOWEST <= value)
			{
				eAudio = APP.infos().getType<AudioTypeT>("AUDIO_RESOURCE_SELL_LOW");
			}
			else
			{
				eAudio = APP.infos().getType<AudioTypeT>("AUDIO_RESOURCE_SELL_LOWEST");
			}
		}

		// On error paths eAudio stays NONE, so this call plays nothing after the error sound.
		PlayAudioType(eAudio, false);
	}

    /// <summary>
    /// Only manual trades by the active player make a sound.
    /// </summary>
    public override void onResourceTradedEvent(GameEventResourceTraded resourceTradedEvent)
    {
        if (resourceTradedEvent.mePlayer == APP.getActivePlayer())
        {
			if(resourceTradedEvent.mbManual == true)
			{
				playResourceTraded(resourceTradedEvent.meResource, resourceTradedEvent.miAmount, resourceTradedEvent.miMoneyValue, resourceTradedEvent.mbFailure);
			}
        }
    }

    public override void onBlackMarketOpenEvent(GameEventBlackMarketOpen blackMarketOpenEvent)
    {
        if (blackMarketOpenEvent.mePlayer == APP.getActivePlayer())
        {
            PlayAudioType("AUDIO_EVENT_BLACK_MARKET_OPEN", true);
        }
    }

    public override void onMessageEvent(GameEventMessage messageEvent)
    {
    }

    /// <summary>
    /// Patent completion sounds for every player's orders, falling back to the generic cue when the
    /// patent has none; the other orders sound only for the active player.
    /// </summary>
    public override void onOrderCompleteEvent(GameEventOrderComplete orderCompleteEvent)
    {
        if (orderCompleteEvent.meOrder == OrderType.PATENT)
		{
			PatentType ePatent = (PatentType)orderCompleteEvent.miData;
			if(APP.infos().patent(ePatent).meAudio != AudioTypeT.NONE)
			{
				PlayAudioType(APP.infos().patent(ePatent).meAudio, false);
			}
			else
			{
				PlayAudioType(APP.infos().getType<AudioTypeT>("AUDIO_PATENT_GENERIC"), false);
			}
        }
        else if (orderCompleteEvent.mePlayer == APP.getActivePlayer())
        {
            switch (orderCompleteEvent.meOrder)
            {
            case OrderType.ESPIONAGE:  
                PlayAudioType("AUDIO_EVENT_HACKER_ARRAY_SUCCESS", true);
                break;
            case OrderType.LAUNCH:
                PlayAudioType("AUDIO_EVENT_OFFWORLD_MARKET_SUCCESS", true);
                break;
            case OrderType.RESEARCH:
                PlayAudioType("AUDIO_EVENT_ENGINEERING_LAB_SUCCESS", false);
                break;
            }
        }
    }

    public override void onBuildingConstructionStartedEvent(GameEventBuildingConstructionStarted buildingConstructionStartedEvent)
    {
        if (buildingConstructionStartedEvent.player == APP.getActivePlayer())
        {
            InfoBuilding info = APP.infos().building(buildingConstructionStartedEvent.building);
            PlayAudioType(info.meConstructionStartedAudio, false);
        }
    }

    public override void onBuildingConstructedEvent(GameEventBuildingConstructed buildingConstructedEvent)
    {
		if (buildingConstructedEvent.mePlayer == APP.getActivePlayer())
		{
			InfoBuilding info = APP.infos().building(buildingConstructedEvent.meBuilding);
			PlayAudioType(info.meConstructionCompleteAudio, false);
		}
    }

    /// <summary>
    /// Buyer first, then the player whose stock was bought; any other trade plays the third-party
    /// cue.
    /// </summary>
    public override void onStockPurchaseEvent(GameEventStockPurchase stockPurchaseEvent)
    {
		PlayerType activePlayer = APP.getActivePlayer();
        if (stockPurchaseEvent.meBuyingPlayer == activePlayer)
        {
            PlayAudioType("AUDIO_EVENT_PLAYER_BUY_STOCK", false);
        }
        else if (stockPurchaseEvent.meBoughtPlayer == activePlayer)
        {
            PlayAudioType("AUDIO_EVENT_OPPONENT_BUYS_MY_STOCK", false);
        }
        else
        {
            PlayAudioType("AUDIO_EVENT_OPPONENT_BUYS_ANOTHERS_STOCK", false);
        }
    }

    public override void onStockSoldEvent(GameEventStockSold stockSoldEvent)
    {
		PlayerType activePlayer = APP.getActivePlayer();

        if (stockSoldEvent.meSellingPlayer == activePlayer)
        {
            PlayAudioType("AUDIO_EVENT_PLAYER_SELL_STOCK", false);
        }
        else if (stockSoldEvent.meSoldPlayer == activePlayer)
        {
            PlayAudioType("AUDIO_EVENT_OPPONENT_SELLS_MY_STOCK", false);
        }
        else
        {
            PlayAudioType("AUDIO_EVENT_OPPONENT_SELLS_ANOTHERS_STOCK", false);
        }
    }

    public override void onScanEvent(GameEventScan scanEvent)
    {
        if (scanEvent.mePlayer == APP.getActivePlayer())
        {
            string[] scanAudioAssets = {
                "AUDIO_EVENT_SCAN_PING_1",
                "AUDIO_EVENT_SCAN_PING_2",
                "AUDIO_EVENT_SCAN_PING_3",
                "AUDIO_EVENT_SCAN_PING_4",
                "AUDIO_EVENT_SCAN_PING_5",
                "AUDIO_EVENT_SCAN_PING_6",
            };

            // Random.Range excludes the upper bound, so all six pings can be picked.
            PlayAudioType(scanAudioAssets[UnityEngine.Random.Range(0, scanAudioAssets.Count())], false);
        }
    }

    public override void onColonyStockBoughtEvent(GameEventColonyStockBought boughtEvent)
    {
        if (boughtEvent.mePlayer != APP.getActivePlayer())
        {
            PlayAudioType("AUDIO_EVENT_OPPONENT_BUY_COLONY_STOCK", false);
        }
    }

    public override void onSpeedChangeEvent(GameEventSpeedChange speedChangeEvent)
    {
        // A new speed of NONE is treated as pause; otherwise the enum order of the old and new
        // speed picks the down or up cue, and an unchanged speed plays nothing.
        if (speedChangeEvent.newSpeed == GameSpeedType.NONE)
        {
            PlayAudioType("AUDIO_TIMECONTROL_PAUSE", false);
        }
        else
        {
			AudioTypeT eAudioType = AudioTypeT.NONE;
			if(speedChangeEvent.prevSpeed > speedChangeEvent.newSpeed)
			{
				eAudioType = APP.infos().gameSpeed(speedChangeEvent.newSpeed).mAudioSpeedDown;
			}
			else if(speedChangeEvent.prevSpeed < speedChangeEvent.newSpeed)
			{
				eAudioType = APP.infos().gameSpeed(speedChangeEvent.newSpeed).mAudioSpeedUp;
			}

            if(eAudioType != AudioTypeT.NONE)
			{
				PlayAudioType(eAudioType, false);
			}
        }
    }

    /// <summary>
    /// Resolves the main asset and each extra sound to file names; entries without an asset become
    /// empty strings in the list handed to the manager.
    /// </summary>
    public void AddWorld(GameObject gameObject, WorldAudioType eType)
    {
        if (eType == WorldAudioType.NONE) {
            return;
        }

        InfoWorldAudio worldAudioType = APP.infos().worldAudio(eType);
        
        string mainFile = GetAudioTypeFile(worldAudioType.meAudio);

        List<string> soundsFiles = worldAudioType.maeAudioFiles.Select(t => GetAudioTypeFile(t)).ToList();

        mManager.AddWorld(mManager, gameObject, mainFile, worldAudioType.mbLoop, soundsFiles, worldAudioType.mzBehavior);
    }

	/// <summary>
	/// Maps a player colour to a chat cue, giving null for any colour not listed.
	/// </summary>
	private string GetMessageSound(ColorType eColor)
	{
		switch(eColor)
		{
			case ColorType.BLACK:
				return "AUDIO_CHAT_MESSAGE_01";
			case ColorType.YELLOW:
				return "AUDIO_CHAT_MESSAGE_02";
			case ColorType.CYAN:
				return "AUDIO_CHAT_MESSAGE_03";
			case ColorType.GREEN:
				return "AUDIO_CHAT_MESSAGE_04";
			case ColorType.MAGENTA:
				return "AUDIO_CHAT_MESSAGE_05";
			case ColorType.RED:
				return "AUDIO_CHAT_MESSAGE_06";
			case ColorType.WHITE:
				return "AUDIO_CHAT_MESSAGE_07";
			case ColorType.BLUE:
				return "AUDIO_CHAT_MESSAGE_08";
		}

		return null;
	}
	
	public void PlayChatSound(PlayerType ePlayer)
	{
        // Player values at or above the player count make no sound.
        if (ePlayer < AppMain.gApp.gameClient().getNumPlayers())
        {
            PlayAudioType(GetMessageSound(APP.gameClient().playerClient(ePlayer).getColorType()), false);
        }
    }
}
