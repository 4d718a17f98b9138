/*
 * Drives two auction flyout buttons. While an auction runs and the main screen has minimized it,
 * one button shows an icon for the auction kind and the time left. Between auctions the other
 * button counts down once the next auction is close, unless auctions are disabled. Each frame
 * recomputes both buttons and sets their visibility.
 */
using OffworldInterfaces;
using UnityEngine;

public class HUDAuctionQueue : HUDPanel {

    private IGameClient game;

    public HUDFlyoutOrderButton auctionMinimizedButton;
    public HUDFlyoutOrderButton auctionUpcomingButton;
    public Sprite claimSprite;
    public Sprite perkSprite;
    public Sprite tileSprite;
    
    /// <summary>
    /// The preview appears once the seconds until the next auction fall to 9 or below, e.g. shown
    /// at 9 and hidden at 10.
    /// </summary>
    private static int auctionCountdownStart = 9;

    protected override void DoFirstUpdate() {
        base.DoFirstUpdate();
        // The game is cached here for every Update, and both buttons are bound once to the main
        // event handler with their panel actions.
        this.game = APP.gameClient();
        var eventHandler = APP.HUDDirector.GetMainEventHandler();
        auctionMinimizedButton.SetData(eventHandler, new GuiActionInfo(GUIActionType.SHOW_AUCTION_PANEL, 0, 0));
        auctionUpcomingButton.SetData(eventHandler, new GuiActionInfo(GUIActionType.SHOW_AUCTION_PREVIEW, 0, 0));
    }

    protected override void Update() {
        base.Update();
        UpdateMinimizedButton();
        UpdatePreviewButton();
    }

    /** Update the button on the right for when the overlay is minimized. */
    private void UpdateMinimizedButton() {
        bool isVisible;
        if( game.isAuction() && APP.HUDDirector.GetMainGameScreen().minimizeAuction ) {
            isVisible = true;
            auctionMinimizedButton.SetIcon( GetMinimizedButtonSprite() );
            auctionMinimizedButton.queueText.text = TEXT("TEXT_HUDINFO_AUCTION_TIME_REMAINING_MINIMIZED", game.getAuctionTime().ToText());
        } else {
            isVisible = false;
        }

        // Visibility is set every frame from the flag, so the button hides as soon as the auction
        // ends or is restored.
        auctionMinimizedButton.gameObject.SetActive(isVisible);
    }

    /** Update the button for when the next auction is in screen range. */
    private void UpdatePreviewButton() {
        bool isVisible;

        // Hide the button if there's already an auction or if auctions are disabled.
        if( game.isAuction() || game.isGameOption(GameOptionType.NO_AUCTIONS) ) {
            isVisible = false;
        } else {
            int countdown = Utils.GetSecondsUntilAuction(game);
            if( countdown <= auctionCountdownStart ) {
                isVisible = true;
                auctionUpcomingButton.queueText.text = TEXT("TEXT_HUDINFO_AUCTION_TIME_UNTIL_AUCTION", countdown.ToText());
            } else {
                isVisible = false;
            }
        }

        auctionUpcomingButton.gameObject.SetActive(isVisible);
    }

    /** Get the icon to show on the Minimized Auction button. */
    private Sprite GetMinimizedButtonSprite() {
        var type = game.getAuction();
        switch(type) {
            case AuctionType.CLAIM: {
                return this.claimSprite;
            }
            case AuctionType.PERK: {
                return this.perkSprite;
            }
            case AuctionType.TILE: {
                return tileSprite;
            }
            case AuctionType.PATENT: {
                // For patent and sabotage auctions the auction data holds the enum value of the
                // item on offer, so the HUD director supplies the matching icon.
                var patentType = (PatentType)game.getAuctionData();
                var sprite = APP.HUDDirector.GetPatentIcon( patentType );
                return sprite;
            }
            case AuctionType.SABOTAGE: {
                var sabotageType = (SabotageType)game.getAuctionData();
                return APP.HUDDirector.GetSabotageIcon( sabotageType );
            }
            // Any other auction kind shows no icon.
            default: {
                return null;
            }
        }
    }
}
