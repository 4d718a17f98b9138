/*
 * Keeps a row of black market buttons in step with the game each frame. A button is cloned the
 * first time its entry is purchasable or the active player holds its sabotage. It is then cached
 * by type and afterwards only shown or hidden, never destroyed. Purchase buttons show the price
 * and respond only while the market is online; sabotage buttons show the held count and selection
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

using OffworldInterfaces;

public class HUDBlackMarketPanel : HUDPanel {
    public GameObject prefabBlackMarketButton;
    public GameObject stackButtons;
    public IxretecText textTimer;

    private IGameClient mGame;
    private IInfos mInfo;
	private Dictionary<BlackMarketType, TextButton> dictionaryBlackMarketItems = new Dictionary<BlackMarketType, TextButton>();

	protected override void DoFirstUpdate() {
		this.mGame = APP.gameClient();
		this.mInfo = APP.infos();
	}

	protected override void Update() {
        base.Update();
        UpdateLayout();
    }

	private void UpdateLayout() {
		var playerClient = mGame.playerClient(APP.getActivePlayer());

		int bmTime = APP.activePlayerClient().getBlackMarketTime();
		var hasHQ = APP.activePlayerClient().getHQ() != HQType.NONE;
		// Purchases stay disabled while the offline timer runs or before the player has an HQ.
		var isMarketEnabled = bmTime <= 0 && hasHQ;

		// The timer is kept in turns, so it is converted to seconds for display.
		textTimer.text = bmTime > 0 ? TEXT("TEXT_HUDINFO_OFFLINE_BLACK_MARKET", Utils.getSecondsFromTurns( bmTime, mGame ).ToText()) : TEXT("TEXT_HUDINFO_BLACK_MARKET");

		for(var i = BlackMarketType.COMMON; i < mInfo.blackMarketsNum(); ++i) {
			var info = mInfo.blackMarket(i);
			var sabotageType = info.meSabotage;

			var isBM = mGame.isBlackMarketAvailable(i);
			var isSabotage = (sabotageType != SabotageType.NONE && APP.activePlayerClient().getSabotageCount(sabotageType) > 0);

			if( (isBM || isSabotage) && !dictionaryBlackMarketItems.ContainsKey(i) ) {
				AddBlackMarketButton(i);
			}

			if( dictionaryBlackMarketItems.ContainsKey(i) ) {
				var textButton = dictionaryBlackMarketItems[i];

				if( isSabotage || isBM ) {
					textButton.gameObject.SetActive(true);
					// When an entry is both purchasable and a held sabotage, only the sabotage
					// setup below runs, so the button acts as a sabotage trigger.
					if( isBM && !isSabotage) {
						var guiActionInfo = new GuiActionInfo(GUIActionType.BLACK_MARKET_PURCHASE, (int)i);
						var isAvailable = playerClient.canBlackMarket(i, true);
						var hasEnoughMoney = playerClient.getMoney() >= playerClient.getBlackMarketCost(i);

						var cost = Utils.makeMoney(playerClient.getBlackMarketCost(i), false, true, true);

						textButton.changeAnimationSets( -1 );
						textButton.SetText(cost);
						textButton.SetInteractable( isAvailable && isMarketEnabled );
						textButton.SetData(APP.HUDDirector.GetMainEventHandler(), guiActionInfo);
						// The price colour shows whether current money covers the cost.
						textButton.label.ixretecFontColor = hasEnoughMoney ? IxretecText.FontColor.VALUE_POS : IxretecText.FontColor.VALUE_NEG;
						textButton.label.ixretecFontStyle = IxretecText.FontStyle.NUMERIC;
					}
					if( isSabotage ) {
						var guiActionInfo = new GuiActionInfo(GUIActionType.BLACK_MARKET_SABOTAGE, (int)sabotageType);
						var isSelected = APP.HUDDirector.GetSelectionManager().getSabotage() == sabotageType;
						var sprite = APP.HUDDirector.GetBlackMarketIcon(info.meType);

						// Animation set 1 marks the sabotage currently selected and 0 the normal
						// state; purchase buttons use -1.
						textButton.changeAnimationSets( isSelected ? 1 : 0 );
						textButton.SetData(APP.HUDDirector.GetMainEventHandler(), guiActionInfo);
						textButton.SetIcon(sprite);
						textButton.SetInteractable( true );
						textButton.SetText( "x" + playerClient.getSabotageCount(sabotageType) );
						textButton.label.ixretecFontColor = IxretecText.FontColor.HEADING;
						textButton.label.ixretecFontStyle = IxretecText.FontStyle.HEADING;
					}
				} else {
					textButton.gameObject.SetActive(false);
				}
			}
		}
    }

	private void AddBlackMarketButton(BlackMarketType blackMarketType) {
		var clone = IxretecUI.CloneUI(prefabBlackMarketButton, stackButtons);
		var textButton = clone.GetComponent<TextButton>();
		var sprite = APP.HUDDirector.GetBlackMarketIcon(blackMarketType);
		textButton.SetIcon(sprite);
		// This dictionary entry is what stops UpdateLayout from cloning the same type again.
		dictionaryBlackMarketItems[blackMarketType] = textButton;
	}
}
