/*
 * Top-bar panel with the pause, speed and menu buttons and the clock and speed labels. On its
 * first update it caches the game client and infos, then binds each button and both labels to the
 * main event handler with their GUI action ids. After that, every frame it refreshes the
 * play/pause icon and the speed-button states, or hides those buttons when speed changes are not
 * allowed. It also rewrites the time and speed text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class HUDMenuPanel : HUDPanel
{
    public TextButton buttonSlowDown;
    public TextButton buttonPausePlay;
	public TextButton buttonSpeedUp;
    public TextButton buttonMenu;
    public TextButton buttonSeekingQuickMatch;

    public Text textTime;
	public Text textSpeed;
	
	public Sprite spritePlayIcon;
	public Sprite spritePauseIcon;

	private IGameClient mGame;
	private IInfos mInfo;

	protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();
        mGame = APP.gameClient();
        mInfo = APP.infos();

        // The ItemType codes are GUI action ids that the main event handler dispatches. Each button
        // and label must keep its own id.
        buttonMenu.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.MENU));
        buttonPausePlay.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.TOGGLE_PAUSE));
        buttonSpeedUp.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.SPEED_UP));
        buttonSlowDown.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.SLOW_DOWN));
		
		// Mouseover components are added at runtime so that the two text labels are also bound to
		// the handler, with the SPEED_DISPLAY and TIME_DISPLAY ids.
		IxretecMouseover speedMouseover = textSpeed.gameObject.AddComponent<IxretecMouseover>();
		speedMouseover.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.SPEED_DISPLAY));
		IxretecMouseover timeMouseover = textTime.gameObject.AddComponent<IxretecMouseover>();
		timeMouseover.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)ItemType.TIME_DISPLAY));
    }

    protected override void Update()
    {
        base.Update();
		
		UpdateButtons();
		
		UpdateTime();
		UpdateSpeed();
    }
	
	private void UpdateButtons ()
	{
		if ( APP.canChangeSpeed() )
		{
			buttonPausePlay.SetIcon(mGame.isPaused() ? spritePlayIcon : spritePauseIcon);
			// Speed-up is disabled at the last speed index; with 4 speeds, for example, it is
			// disabled when getGameSpeed() returns 3.
			buttonSpeedUp.SetInteractable(mGame.getGameSpeed() != mInfo.gameSpeedsNum() - 1);
			buttonSlowDown.SetInteractable(mGame.getGameSpeed() != mInfo.gameSpeedsNum());
		}
		else
		{
			// These buttons are hidden every frame in which speed changes are not allowed, and
			// nothing in this class shows them again.
			buttonPausePlay.gameObject.SetActive(false);
			buttonSpeedUp.gameObject.SetActive(false);
			buttonSlowDown.gameObject.SetActive(false);
		}
	}

    private void UpdateTime()
    {
        string timeString;

        // The hour index is first mapped to its display value through the hour infos, then
        // formatted together with the minutes.
        string time = GuiUtils.FormatTimeHoursMinutes(mInfo.hour(mGame.getHour()).miValue, mGame.getMinutes());
        // In seven-day games getDays() counts from zero, so on the last day a value above 6 means
        // play has gone past day seven and the overtime text is shown.
        if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
        {
            if (mGame.isLastDay())
            {
                if (mGame.getDays() > 6)
                {
                    timeString = TEXT("TEXT_HUDINFO_TIME_OVERTIME", time.ToText());
                }
                else
                {
                    timeString = TEXT("TEXT_HUDINFO_TIME_LAST_DAY", time.ToText());
                }
            }
            else
            {
                // For example, getDays() == 2 is shown as day 3 of 7.
                timeString = TEXT("TEXT_HUDINFO_TIME_DAY_NUM_OF", (mGame.getDays()+1).ToText(), 7.ToText(), time.ToText());
            }
        }
        else
        {
            // Other games show only the day number, again counted from 1.
            timeString = TEXT("TEXT_HUDINFO_TIME_DAY_NUM", (mGame.getDays()+1).ToText(), time.ToText());
        }

        textTime.text = timeString;
    }

	private void UpdateSpeed()
	{
		string speedString;
		if (mGame.isPaused())
		{
			speedString = TEXT("TEXT_HUDINFO_PAUSED");
		}
		else
		{	
			// When the game is running, the current speed entry's meName is used as the text key.
			speedString = TEXT(mInfo.gameSpeed(mGame.getGameSpeed()).meName);
		}
		
		textSpeed.text = speedString;
	}
}
