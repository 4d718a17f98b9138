/*
 * Stack of HUD screens used by HUDDirector. Push activates a screen, deactivates stacked screens
 * as the new screen's ShouldHideThisWhenActive answer dictates, records which ones it deactivated,
 * and may pause the game. Pop deactivates the top screen, reactivates the recorded ones, and
 * unpauses only if its own push caused the pause. Pushes and pops must be paired, because each Pop
 * restores the state saved by its matching Push.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OffworldInterfaces;

public class HUDScreenManager
{
    private class GameScreenItem
    {
        public ScreenType screen;
        public bool paused;
        /// <summary>
        /// Indexed by (int)ScreenType; an entry is true for each screen this push deactivated.
        /// </summary>
        public bool[] screensHidden;

        public GameScreenItem(ScreenType screen, bool paused, bool[] screensHidden)
        {
            this.screen = screen;
            this.paused = paused;
            this.screensHidden = screensHidden;
        }
    }

    private AppMain APP;

    private HUDDirector director;
    private Stack<GameScreenItem> gameScreenStack;

    public HUDScreenManager(HUDDirector director)
    {
        APP = AppMain.gApp;
        this.director = director;

        gameScreenStack = new Stack<GameScreenItem>();
    }

    public void Push(ScreenType screen)
    {
        BaseGameScreen gameScreen = director.GetScreen(screen);

        bool[] screensHidden = MakeHiddenScreenArray();
        foreach (GameScreenItem screenItem in gameScreenStack)
        {
            BaseGameScreen otherScreen = director.GetScreen(screenItem.screen);
            bool hide = gameScreen.ShouldHideThisWhenActive(screenItem.screen);
            // A stacked screen is deactivated and recorded only if it is active and the new
            // screen's ShouldHideThisWhenActive returns false for it.
            if (otherScreen.gameObject.activeSelf && !hide)
			{
                screensHidden[(int)screenItem.screen] = true;
				otherScreen.gameObject.SetActive(false);
			}
        }

        // The pause is decided before pushing. It needs the screen to want a pause,
        // CanPauseWithoutGuilt to allow it, and the game not to be paused already, so only a push
        // that really paused stores paused = true.
        bool pause = IsGoingToPause(gameScreen);
        
        gameScreenStack.Push(new GameScreenItem(screen, pause, screensHidden));
        gameScreen.gameObject.SetActive(true);

        if (pause)
        {
            APP.gameServer().togglePaused();
        }
    }

    public void Pop()
    {
        // Stack.Pop throws InvalidOperationException when the stack is empty.
        GameScreenItem item = gameScreenStack.Pop();

        BaseGameScreen gameScreen;
        gameScreen = director.GetScreen(item.screen);
        gameScreen.gameObject.SetActive(false);

        // Every ScreenType in enum order is checked; empty slots and screens that are already
        // active are skipped.
        for (ScreenType screen = ScreenType.MAIN; screen < ScreenType.NUM_SCREENS; screen++)
        {
            BaseGameScreen go = null;
            go = director.GetScreen(screen);
            if (go != null)
            {
                if (!go.gameObject.activeSelf)
                {
                    if (item.screensHidden[(int)screen])
                    {
                        go.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (item.paused)
        {
            // The toggle happens only if the game is still paused, so a game that was unpaused in
            // the meantime is not paused again.
            if (APP.gameClient().isPaused())
                APP.gameServer().togglePaused();
        }
    }

    private bool IsGoingToPause(BaseGameScreen screen)
    {
        return screen.WantsToPauseGame() && GameHelpers.CanPauseWithoutGuilt() && !APP.gameClient().isPaused();
    }

    private bool[] MakeHiddenScreenArray()
    {
        bool[] screensHidden = new bool[(int)ScreenType.NUM_SCREENS];
        for (int i = 0; i < (int)ScreenType.NUM_SCREENS; i++)
        {
            screensHidden[i] = false;
        }
        
        return screensHidden;
    }
}
