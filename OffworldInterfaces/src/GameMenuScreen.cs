/*
 * Builds an in-game pause menu and routes its button clicks to app-level actions. Start fills the
 * button holder, and each button carries a menu item value in its action info's first data field.
 * The handler switches on that value, closes the menu through the HUD director, then sets the
 * matching restart, exit-game or shutdown flag on the shared app object.
 */
using UnityEngine;
using OffworldInterfaces;

    public class GameMenuEventHandler : IxretecEventHandlerAdapter
    {
        public enum ItemType
        {
            RESUME,
            RESTART,
            EXIT_GAME,
            EXIT_PROGRAM,
        }

        AppMain APP;


        public GameMenuEventHandler() 
        {
            APP = AppMain.gApp;
        }   


        public override void OnClick (GuiActionInfo actionInfo, RectTransform rect)
        {
            base.OnClick (actionInfo, rect);

            // data1 holds the ItemType that AddButton cast to int; values matching no case are
            // ignored.
            switch (actionInfo.data1)
            {
                case (int) ItemType.RESUME:
                    APP.HUDDirector.PopScreen();
                    break;
                // A restart is signalled as two flags on the app object: a restart flag plus an
                // exit of the current game.
                case (int) ItemType.RESTART:
                    APP.HUDDirector.PopScreen();
                    APP.setRestart(true);
                    APP.setExitCurrentGame(true);
                    break;
                case (int) ItemType.EXIT_GAME:
                    APP.HUDDirector.PopScreen();
                    APP.setExitCurrentGame(true);
                    break;
                case (int) ItemType.EXIT_PROGRAM:
                    APP.HUDDirector.PopScreen();
                    AppMain.gApp.setShutdown (true);
                    break;
                default: 
                    break;
            }
        }
    }

    public class GameMenuScreen : BaseGameScreen
    {
        public GameObject buttonHolder;

        public override ScreenType GetScreenType ()
        {
            return ScreenType.GAME_MENU;
        }
        
        public override bool WantsToPauseGame ()
        {
            return true;
        }
        
        /// <summary>
        /// The menu stays visible only when the other active screen is the main one; any other
        /// screen type hides it.
        /// </summary>
        public override bool ShouldHideThisWhenActive (ScreenType otherScreenType)
        {
            return otherScreenType != ScreenType.MAIN;
        }

        void Awake ()
        {
            // Awake runs before Start in Unity, so the handler exists before the buttons are wired
            // to it.
            eventHandler = new GameMenuEventHandler ();
        }
        
        protected override void Start ()
        {
            base.Start ();
            AddButton (HUDPanel.TEXT("TEXT_HUDLISTENER_RESUME_GAME"), GameMenuEventHandler.ItemType.RESUME);
            AddButton (HUDPanel.TEXT ("TEXT_HUDLISTENER_EXIT_GAME"), GameMenuEventHandler.ItemType.EXIT_GAME);
            AddButton (HUDPanel.TEXT ("TEXT_HUDLISTENER_EXIT_OFFWORLD"), GameMenuEventHandler.ItemType.EXIT_PROGRAM);
        }
        
        private TextButton AddButton (string buttonTitle, GameMenuEventHandler.ItemType itemType)
        {
            // The item type goes into the action info's first data field, which OnClick reads
            // back; the other two fields are zero.
            return IxretecUI.createButtonControl (IxretecUI.ButtonType.NORMAL, 
                                                 GetEventHandler (),
                                                 buttonTitle, 
                                                 new GuiActionInfo ((int) itemType, 0, 0),
                                                 buttonHolder,
                                                 true);
        }
    }
