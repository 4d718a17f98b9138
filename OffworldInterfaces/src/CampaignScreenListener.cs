/*
 * Runs the campaign map screen. CampaignScreenListener holds the selection, hover, perk and
 * results-view state, and sends data built by CampaignInfoBuilder to the UI event handler.
 * CampaignPlanet puts level labels on a rotatable planet object and turns mouse drags and clicks
 * into rotation and hover or click calls back to the listener. Begin must run first, because it
 * sets the parent and APP that GetLevelPoint reads while the planet builds its markers. Each frame
 * the listener feeds input to the planet, applies any pending click as a selection, and resends UI
 * data only when a dirty flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Owns the level markers under the planet object and the planet's yaw; it reads and writes hover
/// and selection state only through the listener passed to its constructor.
/// </summary>
public class CampaignPlanet
{
    private AppMain                              APP;
    private CampaignScreenListener               mListener;
    private GameObject                           mPlanet;
    private GameObject                           mContainer;
    /// <summary>
    /// One entry per marker built in the constructor, pairing the level with its text object; hover
    /// picking and label colouring both walk this list.
    /// </summary>
    private List<Pair<OffworldInterfaces.LevelType, GameObject>> mLevelTexts;
    
    private Vector3 mMouseDownPosition = Vector3.zero;
    private Vector3 mMouseLastPosition = Vector3.zero;
    /// <summary>
    /// Per-frame mouse movement in pixels, set by processInput and read by Update to turn drags
    /// into rotation.
    /// </summary>
    private Vector3 mMouseDelta        = Vector3.zero;

    /// <summary>
    /// Rotation the planet eases toward each frame; drags change it by steps and RotateToLevel
    /// replaces it outright.
    /// </summary>
    private Quaternion planetTargetRotation = Quaternion.identity;

    /// <summary>
    /// True from a left-button press over the planet until that button is released; while true,
    /// Update turns mouse movement into rotation.
    /// </summary>
    private bool mHasControl = false;

    /// <summary>
    /// Builds one marker per level whose campaign level state is above zero; other levels get no
    /// label and can never be hovered on the planet.
    /// </summary>
    public CampaignPlanet(CampaignScreenListener listener, GameObject planet)
    {
        APP = AppMain.gApp;
        mListener = listener;
        mPlanet = planet;

        mLevelTexts = new List<Pair<OffworldInterfaces.LevelType, GameObject>>();
        // The container is a child of the planet with an identity local transform, so each
        // marker's local position and facing are in the planet's own frame and turn with it.
        mContainer = new GameObject("Planet_Locations");
        mContainer.transform.SetParent(mPlanet.transform, false);

        foreach (OffworldInterfaces.InfoLevel level in APP.infos().levels())
        {
            if (APP.Campaign.getLevelState(level.meType) > 0)
            {
                GameObject levelPoint = new GameObject(level.mzType);
                levelPoint.transform.localPosition = mListener.GetLevelPoint(level.meType);
                // Set before parenting and kept by SetParent(..., false), so each label's forward
                // points from its surface point toward the planet's centre; Update uses that
                // forward to fade labels.
                levelPoint.transform.forward = -levelPoint.transform.localPosition;
                levelPoint.transform.SetParent(mContainer.transform, false);

                GameObject textObj = APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_CAMPAIGN_PLANET_TEXT, Vector3.zero);
                textObj.transform.SetParent(levelPoint.transform, false);
                textObj.GetComponent<IxretecText>().text = buildLevelString(level.meType);
                mLevelTexts.Add(Pair.Create(level.meType, textObj));
            }
        }
    }

    /// <summary>
    /// Destroys the container and with it every marker, then empties the list so Update has no
    /// destroyed text objects to touch.
    /// </summary>
    public void OnDestroy()
    {
        RenderUtilities.Destroy(ref mContainer);
        mLevelTexts.Clear();
    }

    public bool hasControl()
    {
        return mHasControl;
    }

    /// <summary>
    /// Direction is the label's world position minus the planet's, an outward normal; a negative
    /// dot with the camera's forward means the point lies on the hemisphere facing the camera.
    /// </summary>
    private bool FacingCamera(Vector3 direction)
    {
        return Vector3.Dot(Camera.main.transform.forward, direction) < 0.0f;
    }

    /// <summary>
    /// Z is cleared because WorldToScreenPoint puts depth in z and Input.mousePosition has z zero,
    /// so the distance is purely in pixels.
    /// </summary>
    private float WorldPointToMouseDistance(Vector3 worldPosition)
    {
        Vector3 toScreen = Camera.main.WorldToScreenPoint(worldPosition);
        toScreen.z = 0;
        return Vector3.Distance(toScreen, Input.mousePosition);
    }

    public void Update()
    {
        // hover text
        if (!mListener.isMouseOnUI())
        {
            Vector2 screenDim = new Vector2(Screen.width, Screen.height);
            // The hover radius is 2% of the screen diagonal; at 1920x1080 the diagonal is about
            // 2203, so a label counts as hovered within about 44 pixels of the mouse.
            float distanceThreshold = screenDim.magnitude * 0.02f;
            // Keeps only labels on the camera-facing side, orders them by pixel distance to the
            // mouse and takes the nearest one inside the radius; with none, the result is null and
            // the hover is cleared to NONE.
            var bestPair = mLevelTexts.Select(p => Pair.Create(p.First, p.Second.transform.position))
                                      .Where(p => FacingCamera(p.Second - mPlanet.transform.position))
                                      .Select(p => Pair.Create(p.First, WorldPointToMouseDistance(p.Second)))
                                      .OrderBy(p => p.Second)
                                      .FirstOrDefault(p => p.Second < distanceThreshold);
            
            mListener.setHighlighted(bestPair != null ? bestPair.First : OffworldInterfaces.LevelType.NONE);
        }

        if (hasControl())
        {
            // Mouse movement to the right turns the target the other way at a third of a degree
            // per pixel; a 30-pixel move in one frame adds a 10-degree turn.
            planetTargetRotation *= Quaternion.Euler(0, -mMouseDelta.x / 3, 0);
        }
        
        foreach (var pair in mLevelTexts)
        {
            var labelObj = pair.Second;
            var label = labelObj.GetComponent<IxretecText>();
            Color textColor = GetTextColor(pair.First);
            // Alpha is 1.5*dot - 0.5, clamped to 0..1: a label facing straight along the camera's
            // view (dot 1) is opaque, one at dot 0.6 has alpha 0.4, and at dot 1/3 or less it is
            // hidden.
            textColor.a = Mathf.Clamp01(1.5f * Vector3.Dot(Camera.main.transform.forward, labelObj.transform.forward) - 0.5f);
            label.color = textColor;
        }

        // Eases toward the target with factor 3*deltaTime; at 60 frames per second that is about
        // 0.05, so the planet covers about 5% of the remaining angle each frame.
        mPlanet.transform.localRotation = Quaternion.Slerp(mPlanet.transform.localRotation, planetTargetRotation, Mathf.Clamp01(3 * Time.deltaTime));
    }
    
    /// <summary>
    /// Starts from white, or from the winning corporation's tile colour once the level has a
    /// winner, then brightens by 1.2 if the level is hovered or selected and dims by 0.8 otherwise.
    /// </summary>
    private Color GetTextColor(OffworldInterfaces.LevelType eLevel)
    {
        OffworldInterfaces.CorporationType eWinner = APP.Campaign.getLevelWinner(eLevel);
        Color vColor = Color.white;
        if ( eWinner != OffworldInterfaces.CorporationType.NONE )
        {
            vColor = APP.playerColors().GetTileColor((OffworldInterfaces.ColorType)eWinner);
        }
        bool bHighLight = (eLevel == mListener.getHighlighted()) || (eLevel == mListener.getSelection());
        vColor *= bHighLight ? 1.2f : 0.8f;

        return vColor;
    }

    public void processInput()
    {
        // Input is ignored until the LansaNix page has loaded.
        if(mListener == null || !mListener.isReady())
        {
            return;
        }

        // A press only takes control when the listener calls this method, which it does only while
        // the mouse is off the UI or control is already held, so releases off the planet still end
        // a drag.
        if (!mHasControl)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mHasControl = true;
                mMouseDownPosition = Input.mousePosition;
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                mHasControl = false;
                // A release within 4 pixels of the press point (squared distance at most 16)
                // counts as a click, not a drag.
                if((Input.mousePosition - mMouseDownPosition).sqrMagnitude <= 4*4)
                {
                    mListener.setPlanetClicked();
                }
            }
        }

        // Runs every call, even with no control, so the first drag frame measures from the last
        // known mouse position and not from zero.
        mMouseDelta = Input.mousePosition - mMouseLastPosition;
        mMouseLastPosition = Input.mousePosition;
    }

    /// <summary>
    /// A level point is Euler(lat, -lon, 0) applied to the back vector, so a yaw of +lon cancels
    /// its longitude and brings that level onto the planet's -Z meridian with only its latitude
    /// left; NONE leaves the target unchanged.
    /// </summary>
    public void RotateToLevel(OffworldInterfaces.LevelType level)
    {
        if (level != OffworldInterfaces.LevelType.NONE)
        {
            planetTargetRotation = Quaternion.Euler(0, APP.infos().level(level).miLongitude, 0);
        }
    }

    private string buildLevelString(OffworldInterfaces.LevelType eLevel)
    {
        OffworldInterfaces.TextType eKey = APP.infos().level(eLevel).meName;

        return AppMain.TEXT(eKey);
    }
}

public class CampaignScreenListener : BaseScreenListener
{
    /// <summary>
    /// Looks up the Camera on the parent on each access; nothing is cached.
    /// </summary>
    public Camera campaignCamera
    {
        get { return mParent.GetComponent<Camera>(); }
    }
    private AppMain                          APP;

    private CampaignInfoBuilder mInfoBuilder;
    private CampaignPlanet      mPlanet;
    
    private bool mCoherenetIsLoaded = false;
    
    // campaign state
    private bool                        mPlanetClicked = false;
    /// <summary>
    /// Set on any change that needs the whole panel resent; Update clears it after sending either
    /// the main or the results data.
    /// </summary>
    private bool                        mInfoDirty     = true;   // this will force the information to update
    private bool                        mMouseoverDirty = true;   // this will force shortened information to update
    /// <summary>
    /// -1 means the normal view; 0 or more means the results view for that turn, ranging from 0 to
    /// the current turn minus 1.
    /// </summary>
    private int                         mViewingResultsTurn = -1; // if >= 0, resultsview is up and should contain the result data for that turn index
    private OffworldInterfaces.LevelType                  mHoverSelection = OffworldInterfaces.LevelType.NONE;
    private OffworldInterfaces.LevelType                  mSelection = OffworldInterfaces.LevelType.NONE;
    /// <summary>
    /// NUM_ITEMS with both data values at -1 means no UI item is highlighted; this and
    /// mHoverSelection are never both set, since each setHighlighted overload clears the other.
    /// </summary>
    private CampaignUIItem              mHighlightItem = CampaignUIItem.NUM_ITEMS;
    private int                         mHighlightData1 = -1;
    private int                         mHighlightData2 = -1;
    /// <summary>
    /// The corporation under the mouse in the UI, or NONE; while set, the perk queries below report
    /// that corporation instead of the human player.
    /// </summary>
    private OffworldInterfaces.CorporationType            mCorpMouseover = OffworldInterfaces.CorporationType.NONE;

    // perk purchasing
    public class PurchasablePerk
    {
        public OffworldInterfaces.PerkType mPerk;
        public bool                    mPurchased;

        public PurchasablePerk(OffworldInterfaces.PerkType ePerk)
        {
            mPerk = ePerk;
            mPurchased = false;
        }
    };
    
    /// <summary>
    /// One entry per purchasable copy of each perk, so a perk with three copies has three entries;
    /// PURCHASE_PERK clicks index this list directly.
    /// </summary>
    public List<PurchasablePerk> mPurchasablePerks = new List<PurchasablePerk>();


    //
    // IMainStateListener
    //
    public override void Begin(MainScreenListener parent)
    {
        // mParent and APP must be set before the planet is built, because its constructor calls
        // GetLevelPoint, which reads both.
        mParent = parent;
        APP = AppMain.gApp;

        SetSolrovio("coui://uiresources/MarsGameUI/campaign.html");
        mInfoBuilder = new CampaignInfoBuilder(this);

        mPlanet = new CampaignPlanet(this, mParent.planetObject);
        // Opens the planet turned toward the level findBestSelection picks, without selecting it;
        // NONE leaves the planet unrotated.
        mPlanet.RotateToLevel(findBestSelection());

        buildPurchasablePerks();

        mPlanetClicked = false;
    }

    public override void End()
    {
        mPlanet.OnDestroy();
    }

    /// <summary>
    /// With a selection, steps one level left or right through the levels the human can start
    /// (queried with false as the last argument), ordered by wrapped longitude; with no selection
    /// it defers to findBestSelection.
    /// </summary>
    public OffworldInterfaces.LevelType findNextSelection(bool bRotateLeft)
    {
        if (mSelection != OffworldInterfaces.LevelType.NONE)
        {
            var levels = APP.infos().levels()
                            .Where(l => APP.Campaign.canStartMission(l.meType, OffworldInterfaces.CorporationType.HUMAN, false))
                            .OrderBy(l => MathUtilities.WrapAngle(l.miLongitude)).Select(l => l.meType).ToList();
            
            if (levels.Count == 0)
            {
                return OffworldInterfaces.LevelType.NONE;
            }

            // FindIndex gives -1 if the current selection is not in the list; the step and
            // MathUtilities.WrapInt with the list count then choose the index used.
            int index = levels.FindIndex(l => l == mSelection);
            index += bRotateLeft ? -1 : 1;
            index = MathUtilities.WrapInt(index, levels.Count);

            return levels[index];
        }
        else
        {
            return findBestSelection();
        }
    }
    
    /// <summary>
    /// Latitude tilts and negated longitude yaws the back vector, scaled to the planet radius;
    /// latitude 0 and longitude 0 give (0, 0, -radius).
    /// </summary>
    public Vector3 GetLevelPoint(OffworldInterfaces.LevelType eLevel)
    {
        OffworldInterfaces.InfoLevel levelInfo = APP.infos().level(eLevel);
        Quaternion rotation = Quaternion.Euler(levelInfo.miLatitude, -levelInfo.miLongitude, 0);
        return rotation * Vector3.back * mParent.planetRadius;
    }

    /// <summary>
    /// Takes the levels the human can start (last argument true), averages their surface points,
    /// and returns one level ranked by its dot product with that average; an empty list gives NONE.
    /// </summary>
    private OffworldInterfaces.LevelType findBestSelection()
    {
        List<OffworldInterfaces.LevelType> levels = APP.infos().levels()
            .Where(l => APP.Campaign.canStartMission(l.meType, OffworldInterfaces.CorporationType.HUMAN, true))
            .Select(l => l.meType).ToList();

        if (levels.Count == 0)
        {
            return OffworldInterfaces.LevelType.NONE;
        }

        Vector3 averageVector = levels.Select(l => GetLevelPoint(l)).Average();
        OffworldInterfaces.LevelType closestLevel = levels.OrderBy(l => Vector3.Dot(averageVector, GetLevelPoint(l))).FirstOrDefault();
        return closestLevel;
    }
    
    public void Update()
    {
        if (!isReady())
        {
            return;
        }
        
        if (mPlanet != null)
        {
            // Input reaches the planet while the mouse is off the UI, or during a drag that began
            // on the planet.
            if (!eventHandler.isMouseOnUI() || mPlanet.hasControl())
            {
                mPlanet.processInput();
            }
        }
        mPlanet.Update();
        
        // A click is handled one frame later than CampaignPlanet reports it, after hover has been
        // refreshed, and only selects the hovered level if it differs from the selection and the
        // human can start it.
        if (mPlanetClicked)
        {
            mPlanetClicked = false;
            if (mSelection != mHoverSelection && APP.Campaign.canStartMission(mHoverSelection, OffworldInterfaces.CorporationType.HUMAN, true))
            {
                setSelection(mHoverSelection);
            }
        }

        if (mInfoDirty)
        {
            // The results view replaces the main panel, so only one of the two data sets is sent
            // per refresh.
            if (mViewingResultsTurn >= 0)
            {
                eventHandler.updateCampaignResultsData(mInfoBuilder.getResultsData());
            }
            else
            {
                eventHandler.updateCampaignData(mInfoBuilder.getData());
            }
            mInfoDirty = false;
        }

        if (mMouseoverDirty)
        {
            eventHandler.updatePartialData(mInfoBuilder.getMouseoverData());
            mMouseoverDirty = false;
        }
    }
    
    /// <summary>
    /// Saves the campaign, clears its event text, records the level as the human's current one and
    /// refills levels before the server is built.
    /// </summary>
    private void StartLevel(OffworldInterfaces.LevelType eLevel)
    {
        APP.SaveCampaign();
        APP.Campaign.clearEventText();
        APP.Campaign.getCorporation(OffworldInterfaces.CorporationType.HUMAN).meCurrentLevel = eLevel;
        APP.Campaign.fillLevels();
        
        // SETUP SERVER
        MLobbyEntry kEntry = new MLobbyEntry();
        kEntry.TerrainClassIndex = APP.infos().level(eLevel).meTerrainClass;
        // Player count comes from the campaign's corporation count for the level, while only the
        // one human member is added to the lobby below.
        kEntry.MaxPlayers = APP.Campaign.countCorporations(eLevel);
        kEntry.MapSizeIndex = APP.infos().level(eLevel).meMapSize;
        kEntry.Latitude = APP.infos().level(eLevel).meLatitude;
        kEntry.ResourcePresence = APP.Campaign.getLevelResourcePresence(eLevel);
        kEntry.Level = eLevel;

        // Campaign states before ELIMINATION_ROUND turn on the tutorial game option.
        if (APP.Campaign.getCampaignState() < CampaignState.ELIMINATION_ROUND)
        {
            kEntry.GameOptions((int)OFFWORLD_GAME_OPTIONS.MATCHMAKING_CAMPAIGN_TUTORIAL, true);
        }
        
        List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();
        
        // The lone lobby member is the local user, marked owner and ready on team 0, with gender
        // and handicap taken from options and campaign.
        MLobbyMember member = new MLobbyMember();
        member.Name              = APP.SteamManager.GetUserName;
        member.Gender            = (sbyte)APP.GameOptions.playerGender;
        member.IsOwner           = true;
        member.Handicap          = (sbyte)APP.Campaign.getHandicap();
        member.ID                = APP.SteamManager.GetSteamID;
        member.IsReady           = true;
        member.TeamNumber        = 0;
        lobbyMembers.Add( member );
        
        APP.NetworkP2P.SetupServer(kEntry, lobbyMembers, null, null, GameModeType.CAMPAIGN);

        mParent.transitionToGame();
    }
    
    /// <summary>
    /// For each perk type, adds one entry per available copy and marks the first getPerksBought of
    /// them purchased; three available and one bought give [purchased, free, free].
    /// </summary>
    private void buildPurchasablePerks()
    {
        mPurchasablePerks.Clear();
        for (OffworldInterfaces.PerkType i = (OffworldInterfaces.PerkType)0; i < APP.infos().perksNum(); ++i)
        {
            for (int j = 0; j < APP.Campaign.getPerksAvailable(i); ++j)
            {
                PurchasablePerk p = new PurchasablePerk(i);

                if (APP.Campaign.getPerksBought(i) > j)
                {
                    p.mPurchased = true;
                }

                mPurchasablePerks.Add(p);
            }
        }
    }

    /// <summary>
    /// Returns only the first purchased copy of the perk, passing whether it is the human's hiring
    /// perk; does nothing if no copy is marked purchased.
    /// </summary>
    public void unpurchasePerk(OffworldInterfaces.PerkType ePerk)
    {
        foreach (PurchasablePerk p in mPurchasablePerks)
        {
            if (p.mPerk == ePerk && p.mPurchased)
            {
                OffworldInterfaces.Corporation c = APP.Campaign.getCorporation(OffworldInterfaces.CorporationType.HUMAN);
                APP.Campaign.returnPerk(OffworldInterfaces.CorporationType.HUMAN, ePerk, c.meHiringPerk == ePerk);
                p.mPurchased = false;
                break;
            }
        }
    }

    public int getNumPerksOwned(OffworldInterfaces.PerkType ePerk)
    {
        OffworldInterfaces.CorporationType eCorpType = OffworldInterfaces.CorporationType.HUMAN;
        if (mCorpMouseover != OffworldInterfaces.CorporationType.NONE)
        {
            eCorpType = mCorpMouseover;
        }
        return APP.Campaign.getCorporation(eCorpType).getPerkCount(ePerk);
    }

    /// <summary>
    /// Counts purchased entries only for the human player; while another corporation is hovered
    /// this gives 0.
    /// </summary>
    public int getNumPerksPurchased(OffworldInterfaces.PerkType ePerk)
    {
        OffworldInterfaces.CorporationType eCorpType = OffworldInterfaces.CorporationType.HUMAN;
        if ( mCorpMouseover != OffworldInterfaces.CorporationType.NONE )
        {
            eCorpType = mCorpMouseover;
        }

        int iRetVal = 0;
        if ( eCorpType == OffworldInterfaces.CorporationType.HUMAN )
        {
            foreach (PurchasablePerk p in mPurchasablePerks)
            {
                if (p.mPerk == ePerk && p.mPurchased)
                {
                    iRetVal++;
                }
            }
        }
        return iRetVal;
    }

    public bool isPerkHirinig(OffworldInterfaces.PerkType ePerk)
    {
        OffworldInterfaces.CorporationType eCorpType = OffworldInterfaces.CorporationType.HUMAN;
        if (mCorpMouseover != OffworldInterfaces.CorporationType.NONE)
        {
            eCorpType = mCorpMouseover;
        }

        OffworldInterfaces.Corporation corp = APP.Campaign.getCorporation(eCorpType);
        return corp.meHiringPerk == ePerk;
    }
    
    public OffworldInterfaces.LevelType getSelection()
    {
        return mSelection;
    }

    /// <summary>
    /// Setting the same level again changes nothing and marks nothing dirty.
    /// </summary>
    public void setSelection(OffworldInterfaces.LevelType eLevel)
    {
        if (eLevel != mSelection)
        {
            mSelection = eLevel;
            mInfoDirty = true;
            mMouseoverDirty = true;
        }
    }

    public OffworldInterfaces.LevelType getHighlighted()
    {
        return mHoverSelection;
    }

    public void getHighlighted(out CampaignUIItem eItem, out int data1, out int data2)
    {
        eItem = mHighlightItem;
        data1 = mHighlightData1;
        data2 = mHighlightData2;
    }

    /// <summary>
    /// A level hover clears any UI item highlight and marks the partial data dirty; the same level
    /// twice does nothing.
    /// </summary>
    public void setHighlighted(OffworldInterfaces.LevelType level)
    {
        if (mHoverSelection != level)
        {
            mHoverSelection = level;
            mHighlightItem = CampaignUIItem.NUM_ITEMS;
            mHighlightData1 = -1;
            mHighlightData2 = -1;
            mMouseoverDirty = true;
        }
    }

    /// <summary>
    /// A UI item highlight clears the level hover; it marks partial data dirty only if the item or
    /// either data value changed.
    /// </summary>
    public void setHighlighted(CampaignUIItem item, int data1, int data2)
    {
        if (item != mHighlightItem || data1 != mHighlightData1 || data2 != mHighlightData2)
        {
            mHoverSelection = OffworldInterfaces.LevelType.NONE;
            mHighlightItem = item;
            mHighlightData1 = data1;
            mHighlightData2 = data2;
            mMouseoverDirty = true;
        }
    }
    
    public void setPlanetClicked()
    {
        mPlanetClicked = true;
    }

    /// <summary>
    /// For a PLAYER item the first data value is the corporation index; every other item gives
    /// NONE.
    /// </summary>
    public OffworldInterfaces.CorporationType getHighlightCorp()
    {
        if( mHighlightItem == CampaignUIItem.PLAYER )
        {
            return (OffworldInterfaces.CorporationType)mHighlightData1;
        }
        return OffworldInterfaces.CorporationType.NONE;
    }

    public int getViewingResultsTurn()
    {
        return mViewingResultsTurn;
    }
    /// <summary>
    /// Setting the same turn again does not resend data.
    /// </summary>
    public void setViewingResultsTurn(int turn)
    {
        if (turn != mViewingResultsTurn)
        {
            mViewingResultsTurn = turn;
            mInfoDirty = true;
        }
    }

    public bool isReady()
    {
        return mCoherenetIsLoaded;
    }

    /// <summary>
    /// Applies the current event turn's first option for the human, closes the event popup and
    /// forces a full refresh.
    /// </summary>
    public void eventOption1()
    {
        AppMain appMain = AppMain.gApp;
        appMain.Campaign.doEventTurnOption(appMain.infos().eventTurn(appMain.Campaign.getEventTurn()).meOption1, appMain.Campaign.getHuman());

        PopupManager.removeTopPopup();

        mInfoDirty = true;
    }

    public void eventOption2()
    {
        AppMain appMain = AppMain.gApp;
        appMain.Campaign.doEventTurnOption(appMain.infos().eventTurn(appMain.Campaign.getEventTurn()).meOption2, appMain.Campaign.getHuman());

        PopupManager.removeTopPopup();

        mInfoDirty = true;
    }
    
    /// <summary>
    /// Closes the turn popup, then, if an event turn is pending, shows its title, text and two
    /// option buttons wired to eventOption1 and eventOption2.
    /// </summary>
    public void doEvent()
    {
        AppMain appMain = AppMain.gApp;

        PopupManager.removeTopPopup();

        OffworldInterfaces.EventTurnType eEventType = appMain.Campaign.getEventTurn();
        if (eEventType != OffworldInterfaces.EventTurnType.NONE)
        {
            string zTitle = IxretecEventHandlerMonoBehavior.TEXT(appMain.infos().eventTurn(eEventType).meTextTitle);
            string zDesc  = IxretecEventHandlerMonoBehavior.TEXT(appMain.infos().eventTurn(eEventType).meText);
            List<string> kButtons = new List<string>(); kButtons.Add(IxretecEventHandlerMonoBehavior.TEXT(appMain.infos().eventTurn(eEventType).meTextOption1)); kButtons.Add(IxretecEventHandlerMonoBehavior.TEXT(appMain.infos().eventTurn(eEventType).meTextOption2));
            List<PopupDefault.OnClickCallback> calls = new List<PopupDefault.OnClickCallback>(); calls.Add(eventOption1); calls.Add(eventOption2);
            PopupManager.addPopup(zTitle, zDesc, kButtons, calls);
        }
    }

    public override void onGuiLoaded()
    {
        mCoherenetIsLoaded = true;
        showPopups();
    }

    /// <summary>
    /// Unlike a first load, a reload marks the full data dirty so it is sent again, and it shows
    /// the popups again.
    /// </summary>
    public override void onGuiReloaded()
    {
        mInfoDirty = true;
        mCoherenetIsLoaded = true;
        showPopups();
    }

    /// <summary>
    /// A lost or won campaign shows only its end popup. Otherwise turn 0 shows the intro; later
    /// turns show the turn popup, whose OK runs doEvent; turn 1 also shows the round popup.
    /// </summary>
    private void showPopups()
    {
        if (APP.Campaign != null)
        {
            if (APP.Campaign.getCampaignState() == CampaignState.LOST)
            {
                string                          zTitle   = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_LOST_TITLE");
                string                          zDesc    = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_LOST_DESC");
                List<string>                    kButtons = new List<string>(){ IxretecEventHandlerMonoBehavior.TEXT("TEXT_GENERIC_OK") };
                List<PopupDefault.OnClickCallback> calls    = new List<PopupDefault.OnClickCallback> { PopupManager.removeTopPopup };
                PopupManager.addPopup(zTitle, zDesc, kButtons, calls);
            }
            else if (APP.Campaign.getCampaignState() == CampaignState.WON)
            {
                string                          zTitle   = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_WON_TITLE");
                string                          zDesc    = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_WON_DESC");
                List<string>                    kButtons = new List<string>(){ IxretecEventHandlerMonoBehavior.TEXT("TEXT_GENERIC_OK") };
                List<PopupDefault.OnClickCallback> calls    = new List<PopupDefault.OnClickCallback> { PopupManager.removeTopPopup };
                PopupManager.addPopup(zTitle, zDesc, kButtons, calls);
            }
            else
            {
                if (APP.Campaign.getTurn() > 0)
                {
                    string                          zTitle = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_TURN_TITLE", TextExtensions.ToText(APP.Campaign.getTurn()));
                    string                          zDesc  = APP.Campaign.getEventText();
                    List<string>                    kButtons = new List<string> { IxretecEventHandlerMonoBehavior.TEXT("TEXT_GENERIC_OK") };
                    List<PopupDefault.OnClickCallback> calls = new List<PopupDefault.OnClickCallback> { doEvent };
                    PopupManager.addPopup(zTitle, zDesc, kButtons, calls);

                }

                if (APP.Campaign.getTurn() == 0)
                {
                    string                          zTitle   = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_INTRO_TITLE");
                    string                          zDesc    = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_INTRO_DESC");
                    List<string>                    kButtons = new List<string>(){ IxretecEventHandlerMonoBehavior.TEXT("TEXT_GENERIC_OK") };
                    List<PopupDefault.OnClickCallback> calls    = new List<PopupDefault.OnClickCallback> { PopupManager.removeTopPopup };
                    PopupManager.addPopup(zTitle, zDesc, kButtons, calls);
                }
                else if (APP.Campaign.getTurn() == 1)
                {
                    string                          zTitle   = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_ROUND_TITLE");
                    string                          zDesc    = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CAMPAIGN_ROUND_DESC");
                    List<string>                    kButtons = new List<string>(){ IxretecEventHandlerMonoBehavior.TEXT("TEXT_GENERIC_OK") };
                    List<PopupDefault.OnClickCallback> calls    = new List<PopupDefault.OnClickCallback> {PopupManager.removeTopPopup };
                    PopupManager.addPopup(zTitle, zDesc, kButtons, calls);
                }
            }
        }
    }

    public bool isMouseOnUI()
    {
        return eventHandler.isMouseOnUI();
    }

    public override void onButtonClick(int userData1, int userData2, int userData3)
    {
        CampaignUIItem eItem = (CampaignUIItem)userData1;
        // Holding either Shift key makes a perk purchase a hire.
        bool bInstantTransition = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        
        switch (eItem)
        {
            case CampaignUIItem.START:
                if (APP.Campaign.canStartMission(mSelection, OffworldInterfaces.CorporationType.HUMAN, true))
                {
                    StartLevel(mSelection);
                }
                break;
            case CampaignUIItem.EXIT:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
                break;
            // Opens results at the last completed turn: at turn 3 this shows turn 2; at turn 0
            // nothing happens.
            case CampaignUIItem.RESULTS:          if (APP.Campaign.getTurn() > 0) {setViewingResultsTurn(APP.Campaign.getTurn() - 1);} break;
            case CampaignUIItem.ROTATE_LEFT:
            case CampaignUIItem.ROTATE_RIGHT:
                // Rotating first changes the selection, then turns the planet toward it; if
                // findNextSelection returns NONE the planet stays put.
                setSelection(findNextSelection(eItem == CampaignUIItem.ROTATE_LEFT));
                mPlanet.RotateToLevel(mSelection);
                break;
            case CampaignUIItem.PURCHASE_PERK:
                // Here userData2 is an index into mPurchasablePerks; an already purchased copy is
                // ignored, and the entry is marked only if the campaign allows the purchase.
                if (!mPurchasablePerks[userData2].mPurchased)
                {
                    bool bHire = bInstantTransition;
                    if (APP.Campaign.canBuyPerk(OffworldInterfaces.CorporationType.HUMAN, mPurchasablePerks[userData2].mPerk, bHire))
                    {
                        APP.Campaign.buyPerk(OffworldInterfaces.CorporationType.HUMAN, mPurchasablePerks[userData2].mPerk, bHire);
                        mPurchasablePerks[userData2].mPurchased = true;
                        mInfoDirty = true;
                        mMouseoverDirty = true;
                    }
                }
                break;
            case CampaignUIItem.PURCHASED_PERK:
                // Here userData2 is a perk type, not a list index; one purchased copy is returned
                // if the human holds any.
                OffworldInterfaces.PerkType eCardToRemove = (OffworldInterfaces.PerkType)userData2;
                if (getNumPerksPurchased(eCardToRemove) > 0)
                {
                    unpurchasePerk(eCardToRemove);
                    mInfoDirty = true;
                    mMouseoverDirty = true;
                }
                break;
            case CampaignUIItem.RESULTS_BACK:     setViewingResultsTurn(-1); break;
            // Next stops at the last completed turn (current turn minus 1) and Previous stops at
            // turn 0; Back sets -1, which closes the view.
            case CampaignUIItem.RESULTS_NEXT:     if (getViewingResultsTurn() < APP.Campaign.getTurn() - 1) {setViewingResultsTurn(getViewingResultsTurn() + 1);} break;
            case CampaignUIItem.RESULTS_PREV:     if (getViewingResultsTurn() > 0) {setViewingResultsTurn(getViewingResultsTurn() - 1);} break;
            default: break;
        }
    }

    /// <summary>
    /// The hovered item also picks the corporation for the perk queries, so a change of corporation
    /// forces a full refresh as well as the partial one.
    /// </summary>
    public override void onHover( int userData1, int userData2, int userData3 )
    {
        setHighlighted((CampaignUIItem)userData1, userData2, userData3);
        OffworldInterfaces.CorporationType eNewCorp = getHighlightCorp();
        if( mCorpMouseover != eNewCorp )
        {
            mInfoDirty = true;
            mCorpMouseover = eNewCorp;
        }
    }
}
