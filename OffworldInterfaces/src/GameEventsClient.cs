/*
 * Buffers game events by kind and moves them across a binary stream, one section per kind, under a
 * set of dirty flags. The sending side calls writeValues. It writes the flag set, then for each
 * flagged kind (or every kind when bAll is true) it writes a count and the serialized events, and
 * empties that buffer. The receiving side calls readValues with the same bAll, reads the flag set
 * back and walks the sections in the same order. Kill events there remove entries from the game's
 * building, construction and unit dictionaries, and every other kind goes to each registered
 * listener; clearing the flags is left to clearDirty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

public class GameEventsClient : IGameEventsClient {
	/// <summary>
	/// One buffer per event kind, each paired with a GameEventsDirtyType value. writeValues drains
	/// a buffer only when its flag is set or bAll is true, so events of an unselected kind stay
	/// queued for a later write. readValues never adds to these buffers.
	/// </summary>
	protected List<KillBuildingEvent> maKillBuildingEvents = new List<KillBuildingEvent>();
	protected List<KillConstructionEvent> maKillConstructionEvents = new List<KillConstructionEvent>();
	protected List<KillUnitEvent> maKillUnitEvents = new List<KillUnitEvent>();
	protected List<GameEventSabotage> maSabotageEvents = new List<GameEventSabotage>();
	protected List<GameEventHQFound> maHQFoundEvents = new List<GameEventHQFound>();
	protected List<GameEventHQUpgrade> maHQUpgradeEvents = new List<GameEventHQUpgrade>();
	protected List<GameEventHQFoundResourcePopped> maHQFoundResourcePoppedEvents = new List<GameEventHQFoundResourcePopped>();
	protected List<GameEventNewUnit> maNewUnitEvents = new List<GameEventNewUnit>();
	protected List<GameEventAuction> maAuctionEvents = new List<GameEventAuction>();
	protected List<GameEventTileDiscovered> maTileDiscoveredEvents = new List<GameEventTileDiscovered>();
	protected List<GameEventResourceTraded> maResourceTradedEvents = new List<GameEventResourceTraded>();
	protected List<GameEventBlackMarketOpen> maBlackMarketOpenEvents = new List<GameEventBlackMarketOpen>();
	protected List<GameEventMessage> maMessageEvents = new List<GameEventMessage>();
	protected List<GameEventOrderComplete> maOrderCompleteEvents = new List<GameEventOrderComplete>();
	protected List<GameEventBuildingPlaced> maBuildingPlacedEvents = new List<GameEventBuildingPlaced>();
	protected List<GameEventBuildingConstructed> maBuildingConstructedEvents = new List<GameEventBuildingConstructed>();
	protected List<GameEventBuildingConstructionStarted> maBuildingConstructionStartedEvents = new List<GameEventBuildingConstructionStarted>();
	protected List<GameEventStockPurchase> maStockPurchaseEvents = new List<GameEventStockPurchase>();
	protected List<GameEventStockSold> maStockSoldEvents = new List<GameEventStockSold>();
	protected List<GameEventScan> maScanEvents = new List<GameEventScan>();
	protected List<GameEventColonyStockBought> maColonyStockBoughtEvents = new List<GameEventColonyStockBought>();
	protected List<GameEventSpeedChange> maSpeedChangeEvents = new List<GameEventSpeedChange>();
	protected List<GameEventPlayerWinLose> maPlayerWinLoseEvents = new List<GameEventPlayerWinLose>();
	/// <summary>
	/// Receivers for decoded events, called in the order they were added. The three kill kinds are
	/// applied to the game's dictionaries instead and never reach these listeners.
	/// </summary>
	protected List<IGameEventListener> maGameEventListeners = new List<IGameEventListener>();
	/// <summary>
	/// Set of event kinds with pending changes; marking the same kind twice leaves one entry. It is
	/// the first thing written and read, so both ends agree on which sections follow.
	/// </summary>
	private HashSet<GameEventsDirtyType> mseDirtyBits = new HashSet<GameEventsDirtyType>();
	private bool isDirty(GameEventsDirtyType eType) {
		return mseDirtyBits.Contains(eType);
	}
	/// <summary>
	/// True when at least one flag is set. This includes FIRST, which makeAllDirty sets although no
	/// section of the stream belongs to it.
	/// </summary>
	public bool isAnyDirty() {
		return mseDirtyBits.Count > 0;
	}
	/// <summary>
	/// Protected so that code which queues events can flag their kind. Flagging a kind with an
	/// empty buffer still writes its section, with a count of 0.
	/// </summary>
	protected void makeDirty(GameEventsDirtyType eType) {
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty() {
		// Runs from FIRST (0) up to but not including NUM_TYPES (24), adding all 24 values from 0
		// to 23. This depends on FIRST and NUM_TYPES staying the lowest and highest values and the
		// values between them staying contiguous.
		for (GameEventsDirtyType eType = GameEventsDirtyType.FIRST; eType < GameEventsDirtyType.NUM_TYPES; ++eType) {
			this.makeDirty(eType);
		}
	}

	/// <summary>
	/// Empties the flag set. A later writeValues with bAll false then writes only the flag set and
	/// no sections until some kind is marked again.
	/// </summary>
	public void clearDirty() {
		mseDirtyBits.Clear();
	}
	/// <summary>
	/// The numeric values only identify kinds in the flag set. The stream sections follow the order
	/// of the if blocks in writeValues and readValues, not this numbering.
	/// </summary>
	public enum GameEventsDirtyType : int {
		FIRST = 0, // THIS NEEDS TO BE FIRST!
		KillBuildingEvents = 1,
		KillConstructionEvents = 2,
		KillUnitEvents = 3,
		SabotageEvents = 4,
		HQFoundEvents = 5,
		HQUpgradeEvents = 6,
		HQFoundResourcePoppedEvents = 7,
		NewUnitEvents = 8,
		AuctionEvents = 9,
		TileDiscoveredEvents = 10,
		ResourceTradedEvents = 11,
		BlackMarketOpenEvents = 12,
		MessageEvents = 13,
		OrderCompleteEvents = 14,
		BuildingPlacedEvents = 15,
		BuildingConstructedEvents = 16,
		BuildingConstructionStartedEvents = 17,
		StockPurchaseEvents = 18,
		StockSoldEvents = 19,
		ScanEvents = 20,
		ColonyStockBoughtEvents = 21,
		SpeedChangeEvents = 22,
		PlayerWinLose = 23,
		NUM_TYPES = 24 // THIS NEEDS TO BE LAST!
	}

	/// <summary>
	/// Writes one update: the flag set, then for each selected kind a 32-bit count and that many
	/// serialized events. bAll forces every section out, so empty buffers still write a count of 0.
	/// Example: with only SabotageEvents flagged and two sabotage events queued, the output is the
	/// flag set, the count 2 and the two events, and nothing else.
	/// </summary>
	public void writeValues(System.IO.BinaryWriter writer, bool bAll) {
		// The flag set goes first because readValues needs it before it can tell which sections
		// are present.
		SimplifyIO.Data<GameEventsDirtyType>(writer, ref mseDirtyBits, "DirtyBits");

		if (this.isDirty(GameEventsDirtyType.KillBuildingEvents) || bAll) {
			writer.Write(maKillBuildingEvents.Count);
			foreach (KillBuildingEvent kbe in maKillBuildingEvents) {
				kbe.Serialize(writer);
			}
			// Clearing after writing keeps the next write from sending these events again; each
			// written buffer is emptied the same way below.
			maKillBuildingEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.KillConstructionEvents) || bAll) {
			writer.Write(maKillConstructionEvents.Count);
			foreach (KillConstructionEvent kce in maKillConstructionEvents) {
				kce.Serialize(writer);
			}
			maKillConstructionEvents.Clear();
		}
		
		if (this.isDirty(GameEventsDirtyType.KillUnitEvents) || bAll) {
			writer.Write(maKillUnitEvents.Count);
			foreach (KillUnitEvent kue in maKillUnitEvents) {
				kue.Serialize(writer);
			}
			maKillUnitEvents.Clear();
		}
		
		if (this.isDirty(GameEventsDirtyType.SabotageEvents) || bAll) {
			writer.Write(maSabotageEvents.Count);
			foreach (GameEventSabotage kse in maSabotageEvents) {
				kse.Serialize(writer);
			}
			maSabotageEvents.Clear();
		}
		
		if (this.isDirty(GameEventsDirtyType.HQFoundEvents) || bAll) {
			writer.Write(maHQFoundEvents.Count);
			foreach (GameEventHQFound kse in maHQFoundEvents) {
				kse.Serialize(writer);
			}
			maHQFoundEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.HQUpgradeEvents) || bAll) {
			writer.Write(maHQUpgradeEvents.Count);
			foreach (GameEventHQUpgrade kse in maHQUpgradeEvents) {
				kse.Serialize(writer);
			}
			maHQUpgradeEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.HQFoundResourcePoppedEvents) || bAll) {
			writer.Write(maHQFoundResourcePoppedEvents.Count);
			foreach (GameEventHQFoundResourcePopped kse in maHQFoundResourcePoppedEvents) {
				kse.Serialize(writer);
			}
			maHQFoundResourcePoppedEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.NewUnitEvents) || bAll) {
			writer.Write(maNewUnitEvents.Count);
			foreach (GameEventNewUnit kue in maNewUnitEvents) {
				kue.Serialize(writer);
			}
			maNewUnitEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.AuctionEvents) || bAll) {
			writer.Write(maAuctionEvents.Count);
			foreach (GameEventAuction kue in maAuctionEvents) {
				kue.Serialize(writer);
			}
			maAuctionEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.TileDiscoveredEvents) || bAll) {
			writer.Write(maTileDiscoveredEvents.Count);
			foreach (GameEventTileDiscovered kce in maTileDiscoveredEvents) {
				kce.Serialize(writer);
			}
			maTileDiscoveredEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.ResourceTradedEvents) || bAll) {
			writer.Write(maResourceTradedEvents.Count);
			foreach (GameEventResourceTraded kce in maResourceTradedEvents) {
				kce.Serialize(writer);
			}
			maResourceTradedEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.BlackMarketOpenEvents) || bAll) {
			writer.Write(maBlackMarketOpenEvents.Count);
			foreach (GameEventBlackMarketOpen kce in maBlackMarketOpenEvents) {
				kce.Serialize(writer);
			}
			maBlackMarketOpenEvents.Clear();
		}
		
		if (this.isDirty(GameEventsDirtyType.MessageEvents) || bAll) {
			writer.Write(maMessageEvents.Count);
			foreach (GameEventMessage kce in maMessageEvents) {
				kce.Serialize(writer);
			}
			maMessageEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.OrderCompleteEvents) || bAll) {
			writer.Write(maOrderCompleteEvents.Count);
			foreach (GameEventOrderComplete kce in maOrderCompleteEvents) {
				kce.Serialize(writer);
			}
			maOrderCompleteEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.BuildingPlacedEvents) || bAll) {
			writer.Write(maBuildingPlacedEvents.Count);
			foreach (GameEventBuildingPlaced kce in maBuildingPlacedEvents) {
				kce.Serialize(writer);
			}
			maBuildingPlacedEvents.Clear();
		}
		// BuildingConstructionStarted is written before BuildingConstructed, the reverse of their
		// enum values. readValues uses the same order, so any reordering has to be made on both
		// sides.
		if (this.isDirty(GameEventsDirtyType.BuildingConstructionStartedEvents) || bAll) {
			writer.Write(maBuildingConstructionStartedEvents.Count);
			foreach (GameEventBuildingConstructionStarted kce in maBuildingConstructionStartedEvents) {
				kce.Serialize(writer);
			}
			maBuildingConstructionStartedEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.BuildingConstructedEvents) || bAll) {
			writer.Write(maBuildingConstructedEvents.Count);
			foreach (GameEventBuildingConstructed kce in maBuildingConstructedEvents) {
				kce.Serialize(writer);
			}
			maBuildingConstructedEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.StockPurchaseEvents) || bAll) {
			writer.Write(maStockPurchaseEvents.Count);
			foreach (GameEventStockPurchase kce in maStockPurchaseEvents) {
				kce.Serialize(writer);
			}
			maStockPurchaseEvents.Clear();
		}

		if (this.isDirty(GameEventsDirtyType.StockSoldEvents) || bAll) {
			writer.Write(maStockSoldEvents.Count);
			foreach (GameEventStockSold kce in maStockSoldEvents) {
				kce.Serialize(writer);
			}
			maStockSoldEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.ScanEvents) || bAll) {
			writer.Write(maScanEvents.Count);
			foreach (GameEventScan kce in maScanEvents) {
				kce.Serialize(writer);
			}
			maScanEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.ColonyStockBoughtEvents) || bAll) {
			writer.Write(maColonyStockBoughtEvents.Count);
			foreach (GameEventColonyStockBought kce in maColonyStockBoughtEvents) {
				kce.Serialize(writer);
			}
			maColonyStockBoughtEvents.Clear();
		}
		if (this.isDirty(GameEventsDirtyType.SpeedChangeEvents) || bAll) {
			writer.Write(maSpeedChangeEvents.Count);
			foreach (GameEventSpeedChange kce in maSpeedChangeEvents) {
				kce.Serialize(writer);
			}
			maSpeedChangeEvents.Clear();
		}
		// Last section. A new event kind needs a buffer, an enum value before NUM_TYPES, and
		// matching blocks at the same position here and in readValues.
		if (this.isDirty(GameEventsDirtyType.PlayerWinLose) || bAll) {
			writer.Write(maPlayerWinLoseEvents.Count);
			foreach (GameEventPlayerWinLose kce in maPlayerWinLoseEvents) {
				kce.Serialize(writer);
			}
			maPlayerWinLoseEvents.Clear();
		}
	  }

	  /// <summary>
	  /// Consumes one update produced by writeValues and must be given the same bAll the writer
	  /// used. When bAll is false the flag set alone decides which sections are read, and a
	  /// mismatch would read one section's data as another's. Decoded events are not buffered in
	  /// this object; each is applied or dispatched as soon as it is read.
	  /// </summary>
	  public void readValues(System.IO.BinaryReader reader, IGameClient pGame, bool bAll){
		// The isDirty checks below test the flag set read here, which is the writer's selection,
		// not anything this object flagged locally.
		SimplifyIO.Data<GameEventsDirtyType>(reader, ref mseDirtyBits, "DirtyBits");

		if (this.isDirty(GameEventsDirtyType.KillBuildingEvents) || bAll) {
			int siCount = reader.ReadInt32();

			for (int i = 0; i < siCount; i++) {
				KillBuildingEvent gsg = new KillBuildingEvent();
				gsg.Serialize(reader);
				// Kill events only delete the building from the game's dictionary by its ID, and
				// listeners are not told.
				pGame.getBuildingDictionary().Remove(gsg.miBuildingID);
			}
		}
		
		if (this.isDirty(GameEventsDirtyType.KillConstructionEvents) || bAll) {
			int siCount = reader.ReadInt32();

			for (int i = 0; i < siCount; i++) {
				KillConstructionEvent gpg = new KillConstructionEvent();
				gpg.Serialize(reader);
				// Same as building kills, keyed by the construction ID.
				pGame.getConstructionDictionary().Remove(gpg.miConstructionID);
			}
		}
		
		if (this.isDirty(GameEventsDirtyType.KillUnitEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				KillUnitEvent gpg = new KillUnitEvent();
				gpg.Serialize(reader);
				// Unit kills likewise remove the unit by ID and skip the listeners.
				pGame.getUnitDictionary().Remove(gpg.miUnitID);
			}
		}
		
		// From here on each kind follows one pattern: read the count, then for each event
		// deserialize it into a fresh object and pass it to every listener before reading the next
		// event.
		if (this.isDirty(GameEventsDirtyType.SabotageEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventSabotage kse = new GameEventSabotage();
				kse.Serialize(reader);

				// Listeners run synchronously inside the read loop, so a listener that throws
				// stops reading partway through this update.
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onSabotageEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.HQFoundEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventHQFound kse = new GameEventHQFound();
				kse.Serialize(reader);

				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onHQFoundEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.HQUpgradeEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventHQUpgrade kse = new GameEventHQUpgrade();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onHQUpgradeEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.HQFoundResourcePoppedEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventHQFoundResourcePopped kse = new GameEventHQFoundResourcePopped();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onHQFoundResourcePoppedEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.NewUnitEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventNewUnit kse = new GameEventNewUnit();
				kse.Serialize(reader);

				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onNewUnitEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.AuctionEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventAuction kse = new GameEventAuction();
				kse.Serialize(reader);

				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onAuctionEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.TileDiscoveredEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventTileDiscovered kse = new GameEventTileDiscovered();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onTileDiscoveredEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.ResourceTradedEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventResourceTraded kse = new GameEventResourceTraded();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onResourceTradedEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.BlackMarketOpenEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventBlackMarketOpen kse = new GameEventBlackMarketOpen();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onBlackMarketOpenEvent(kse);
				}
			}
		}
		
		if (this.isDirty(GameEventsDirtyType.MessageEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventMessage kse = new GameEventMessage();
				kse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners) {
					listener.onMessageEvent(kse);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.OrderCompleteEvents) || bAll) {
			int siCount = reader.ReadInt32();

			for (int i = 0; i < siCount; i++) {
				GameEventOrderComplete or = new GameEventOrderComplete();
				or.Serialize(reader);

				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onOrderCompleteEvent(or);
				}
			}
		}		

		if (this.isDirty(GameEventsDirtyType.BuildingPlacedEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventBuildingPlaced bpe = new GameEventBuildingPlaced();
				bpe.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onBuildingPlacedEvent(bpe);
				}
			}
		}

		// Mirrors the write order: construction-started events are read before constructed ones.
		if (this.isDirty(GameEventsDirtyType.BuildingConstructionStartedEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventBuildingConstructionStarted bce = new GameEventBuildingConstructionStarted();
				bce.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onBuildingConstructionStartedEvent(bce);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.BuildingConstructedEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventBuildingConstructed bce = new GameEventBuildingConstructed();
				bce.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onBuildingConstructedEvent(bce);
				}
			}
		}
		
		if (this.isDirty(GameEventsDirtyType.StockPurchaseEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventStockPurchase ose = new GameEventStockPurchase();
				ose.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onStockPurchaseEvent(ose);
				}
			}
		}

		if (this.isDirty(GameEventsDirtyType.StockSoldEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventStockSold sse = new GameEventStockSold();
				sse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onStockSoldEvent(sse);
				}
			}
		}
		if (this.isDirty(GameEventsDirtyType.ScanEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventScan sse = new GameEventScan();
				sse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onScanEvent(sse);
				}
			}
		}
		if (this.isDirty(GameEventsDirtyType.ColonyStockBoughtEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventColonyStockBought sse = new GameEventColonyStockBought();
				sse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onColonyStockBoughtEvent(sse);
				}
			}
		}
		if (this.isDirty(GameEventsDirtyType.SpeedChangeEvents) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventSpeedChange sse = new GameEventSpeedChange();
				sse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onSpeedChangeEvent(sse);
				}
			}
		}
		// Final section, matching the last block of writeValues; nothing follows it in the update.
		if (this.isDirty(GameEventsDirtyType.PlayerWinLose) || bAll) {
			int siCount = reader.ReadInt32();
			
			for (int i = 0; i < siCount; i++) {
				GameEventPlayerWinLose sse = new GameEventPlayerWinLose();
				sse.Serialize(reader);
				
				foreach(IGameEventListener listener in maGameEventListeners)  {
					listener.onPlayerWinLoseEvent(sse);
				}
			}
		}
	  }

	  /// <summary>
	  /// Adds the listener with no duplicate check, so one added twice receives each event twice.
	  /// Listeners added after an update has been read do not see its events, since readValues
	  /// keeps none.
	  /// </summary>
	  public void addGameEventListener(IGameEventListener gameEventListener) {
		maGameEventListeners.Add(gameEventListener);  
	  }
}
