/*
 * Shows the running auction in a HUD panel and rewrites it from the game client each frame.
 * DoFirstUpdate caches the game client and info tables and binds the find-plot, bid and minimize
 * buttons to the main event handler, and Update relies on those cached fields. Update picks one
 * per-type method from the auction type to fill the header, name and description and set whether
 * the find-plot button is visible. It then writes the lines every auction type shares: countdown,
 * next bid, high bidder and high bid.
 */
using UnityEngine;
using OffworldInterfaces;

    public class HUDAuction : HUDPanel
    {
        public IxretecText auctionLabelText;
        public IxretecText auctionNameText;
        public IxretecText countdownText;
        public IxretecText descriptionText;
        public IxretecText winningAmountLabelText;
        public IxretecText winningAmountText;
        public IxretecText winningPlayerLabelText;
        public IxretecText winningPlayerText;
        public TextButton minimizeButton;
        public TextButton findPlotButton;
        public TextButton bidButton;

        /// <summary>
        /// Both stay null until DoFirstUpdate assigns them, and Update calls game without a null
        /// check.
        /// </summary>
        private IGameClient game;
        private IInfos info;

        protected override void Start ()
        {
            base.Start ();
            // These two labels are set once, while the values written next to them change every
            // frame in Update.
            winningPlayerLabelText.text = TEXT ("TEXT_HUDINFO_AUCTION_HIGH_BIDDER_LABEL");
            winningAmountLabelText.text = TEXT ("TEXT_HUDINFO_AUCTION_HIGH_BID_LABEL");
        }

        protected override void Update ()
        {
            base.Update ();

            // No panel fields are changed when there is no auction, so earlier text stays on
            // screen.
            AuctionType type = game.getAuction ();
            if (type == AuctionType.NONE) 
            {
                return;
            }

            // Any other type matches no case, so the header, name and description keep their old
            // text, but the shared lines below are still rewritten.
            switch (type) 
            {
            case AuctionType.CLAIM:
                DoClaim();
                break;
            case AuctionType.PATENT:
                DoPatent ();
                break;
            case AuctionType.PERK:
                DoPerk ();
                break;
            case AuctionType.SABOTAGE:
                DoSabotage ();
                break;
            case AuctionType.TILE:
                DoTile ();
                break;
            }

            // The per-type header and description are refreshed every frame, before the shared
            // countdown and bid lines.
            countdownText.text = TEXT("TEXT_HUDINFO_AUCTION_TIME_REMAINING",game.getAuctionTime().ToText());

            // The button label comes from getNextAuctionBid, while winningAmountText below comes
            // from getAuctionBid, so the two amounts can differ.
            bidButton.SetText(TEXT("TEXT_HUDINFO_BID_AMOUNT",Utils.makeMoney (game.getNextAuctionBid(),false).ToText()));
         
            PlayerType leader = game.getAuctionLeader ();
            // This fallback stays when the leader is NONE, for example at the start of an auction
            // with no bids.
            string buyer = TEXT ("TEXT_HUDINFO_NO_BIDS");
            
            if (leader != PlayerType.NONE) 
            {
                // In sabotage auctions the leader's name is hidden from players on other teams.
                if(type == AuctionType.SABOTAGE && game.playerClient (leader).getTeam () != APP.getActiveTeam ())
                {
                    buyer = TEXT ("TEXT_HUDINFO_UNKNOWN_BIDDER");
                }
                else
                {
                    buyer = TEXT ("TEXT_HUDINFO_AUCTION_HIGH_BIDDER_NAME", GuiUtils.unityColorizeName (leader).ToText ());
                }
            }
            winningPlayerText.text = buyer;
            // The high bid amount is written whether or not anyone has bid.
            winningAmountText.text = TEXT("TEXT_HUDINFO_AUCTION_HIGH_BID_VALUE",Utils.makeMoney(game.getAuctionBid(),false).ToText());
        }

        protected override void DoFirstUpdate ()
        {
            base.DoFirstUpdate ();

            game = APP.gameClient ();
            info = APP.infos ();

            IIxretecEventHandler eventHandler = APP.HUDDirector.GetMainEventHandler ();
            // The auction data is read here as an initial value. For tile auctions it serves as
            // the plot the button points to, and it is refreshed while a tile auction runs.
            findPlotButton.SetData (eventHandler, TEXT("TEXT_HUDINFO_VIEW_PLOT"),new GuiActionInfo((int) ItemType.VIEW_TILE, game.getAuctionData(), 0),true);
            // The bid and minimize buttons carry only the item type in data1, with zero data, so
            // the handler gets no auction details from them.
            bidButton.SetData (eventHandler, new GuiActionInfo((int) ItemType.AUCTION_BID, 0, 0));
            minimizeButton.SetData(APP.HUDDirector.GetMainEventHandler(),new GuiActionInfo((int) ItemType.AUCTION_MINIMIZE, 0, 0));        

        }

        void DoClaim ()
        {
            // Every per-type method sets the find-plot button's visibility each frame. Only DoTile
            // turns it on, so the button disappears as soon as a non-tile auction runs.
            findPlotButton.gameObject.SetActive(false);
            auctionLabelText.text = TEXT ("TEXT_HUDINFO_CLAIM_AUCTION_HEADER");
            auctionNameText.text = TEXT ("TEXT_HUDINFO_CLAIM_AUCTION_NAME");
            // Unlike the other types, a claim auction passes 0 instead of the auction data to the
            // description builder.
            descriptionText.text = HUDHelpText.BuildAuctionDescription (AuctionType.CLAIM, 0);
        }

        void DoPatent ()
        {
         
            findPlotButton.gameObject.SetActive(false);
            // The same auction data integer is cast to a different enum in each per-type method: a
            // patent here, then a perk or sabotage type, or the plot used by the tile button.
            PatentType type = (PatentType) game.getAuctionData ();
            InfoPatent patent = info.patent (type);

            findPlotButton.gameObject.SetActive(false);
            auctionLabelText.text = TEXT ("TEXT_HUDINFO_PATENT_AUCTION_TITLE");
            auctionNameText.text = TEXT("TEXT_HUDINFO_PATENT_AUCTION_NAME",patent.meName.ToText());
            descriptionText.text = HUDHelpText.BuildAuctionDescription (AuctionType.PATENT, game.getAuctionData ());
        }

        void DoPerk ()
        {
            findPlotButton.gameObject.SetActive(false);
            // The perk's name is looked up from info.perk with this cast value.
            PerkType type = (PerkType) game.getAuctionData ();

            auctionLabelText.text = TEXT ("TEXT_HUDINFO_PERK_AUCTION_HEADER");
            // Uses the claim-auction name key, with the perk name filled in.
            auctionNameText.text = TEXT ("TEXT_HUDINFO_CLAIM_AUCTION_NAME",info.perk(type).meName.ToText());
            descriptionText.text = HUDHelpText.BuildAuctionDescription (AuctionType.PERK, game.getAuctionData ());
        }

        void DoSabotage ()
        {
            findPlotButton.gameObject.SetActive(false);
            SabotageType type = (SabotageType) game.getAuctionData ();
            InfoSabotage sabotage = info.sabotage (type);
            
            auctionLabelText.text = TEXT ("TEXT_HUDINFO_SABOTAGE_AUCTION_TITLE");
            auctionNameText.text = TEXT ("TEXT_HUDINFO_SABOTAGE_AUCTION_NAME", sabotage.meName.ToText());
            descriptionText.text = HUDHelpText.BuildAuctionDescription (AuctionType.SABOTAGE, game.getAuctionData ());
        }

        void DoTile ()
        {
            findPlotButton.gameObject.SetActive(true);
            // This uses the same text and final argument as in DoFirstUpdate, but the data is read
            // again, so a new tile auction points at its own plot.
            findPlotButton.SetData (APP.HUDDirector.GetMainEventHandler (), TEXT("TEXT_HUDINFO_VIEW_PLOT"),new GuiActionInfo((int) ItemType.VIEW_TILE, game.getAuctionData(), 0),true);
            auctionLabelText.text = TEXT ("TEXT_HUDINFO_PLOT_AUCTION_HEADER");
            auctionNameText.text = TEXT ("TEXT_HUDINFO_PLOT_AUCTION_NAME");
            // Tile auctions pass the auction data to the description builder as the other
            // non-claim types do.
            descriptionText.text = HUDHelpText.BuildAuctionDescription (AuctionType.TILE, game.getAuctionData ());
        }
    }
