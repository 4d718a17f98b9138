/*
 * Shows the loss screen at game end and, once it is dismissed, swaps it for the post-game screen.
 * loadScreen chooses a heading based on whether the active player conceded or was bought out, then
 * sends it with one continue button to the event handler. Escape, return, clicks and right-clicks
 * all call closeScreen, which does nothing until waitTime seconds of unscaled time have passed
 * since construction.
 */
using LansaNix;
using OffworldInterfaces;
using System.Collections.Generic;
using UnityEngine;

	public class LoseGameScreen : BaseGameScreenOld
	{
		float realLoadTime;
		/// <summary>
		/// Seconds during which closing is blocked; input that arrives earlier is dropped, not
		/// queued.
		/// </summary>
		float waitTime = 1.0f;

		public LoseGameScreen(HUDListener listener)
			: base(listener, ScreenType.LOSS, true)
		{
			realLoadTime = Time.unscaledTime;
		}

		public override void processKeyInput()
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
			{
				closeScreen();
			}
		}

		public override void processButtonClick(int userData1, int userData2, int userData3)
		{
			closeScreen();
		}

		public override void processRightButtonClick(int userData1, int userData2, int userData3)
		{
			closeScreen();
		}

		public override void processSubmitText(string text)
		{
		}

		public override void loadScreen()
		{
			IGameClient client = APP.gameClient();
			string heading = string.Empty;
			string subheading = string.Empty;
			string winningHQType = null;

			if (APP.activePlayerClient().isConcede())
			{
				heading = TextHelpers.TEXT("TEXT_LOSEGAME_YOU_RESIGNED");
			}
			else
			{
				// NONE means no player bought the company, which gives the plain loss heading.
				PlayerType boughtByPlayer = client.playerClient(APP.getActivePlayer()).getBoughtByPlayer();
				if (boughtByPlayer == PlayerType.NONE)
				{
					heading = TextHelpers.TEXT("TEXT_LOSEGAME_YOU_LOST");		// Normal loss
				}
				else
				{
					heading = TextHelpers.TEXT("TEXT_LOSEGAME_YOUR_COMPANY_WAS_PURCHASED", new ITextVariable[] { client.playerClient(boughtByPlayer).getNameText() });
				}
			}

			List<UIButton> buttonList = new List<UIButton>();
			UIButton button = new UIButton(TextHelpers.TEXT("TEXT_LOSEGAME_CONTINUE"), string.Empty, GuiUtils.buildActionInfo(0, 0, 0), string.Empty);
			buttonList.Add(button);

			UILoseScreenData data = new UILoseScreenData(heading, subheading, winningHQType, buttonList);
			this.listener.getEventHandler().showLoseScreen(data);
		}

		public override void closeScreen()
		{
			if (canExitScreen())
			{
				listener.PopAndShowNextScreen(ScreenType.POST_GAME);
			}
		}

		private bool canExitScreen()
		{
			// Example: loaded at 5.0, at 5.8 the value 4.8 is not above 5.0, so the screen stays;
			// at 6.2 the value 5.2 is above it, so the screen closes.
			if (Time.unscaledTime - waitTime > realLoadTime)
			{
				//waitTime has elapsed so we can close
				return true;
			}
			//Need to wait
			return false;
		}

		public override void update()
		{
		}

		public override void processPopupResult(int popupID, int userData1, int userData2, int userData3)
		{

		}
	}
