/*
 * Asks the player, through a chain of yes/no popups, whether they are enjoying the game, then
 * offers a store recommendation page or a feedback forum. CheckReviewPopup starts the chain once
 * playedGameTime reaches GameOptions.reviewCheckTime. Each answer closes the top popup first. The
 * final answers in each branch move reviewCheckTime and persist it with Serialize, which decides
 * when, or whether, the chain starts again.
 */
using UnityEngine.UI;
using OffworldInterfaces;

public class ReviewOffworldHelper : TextHelpers
{
    public const int REVIEW_ASK_TIME = 10 * 60 * 60;
    /// <summary>
    /// 10 * 60 * 60 = 36000, added to reviewCheckTime when the player answers the feedback
    /// question.
    /// </summary>
    public const int LATER_DELAY_TIME = 10 * 60 * 60;

    public static void CheckReviewPopup()
    {
        if (AppMain.gApp.GameOptions.playedGameTime >= AppMain.gApp.GameOptions.reviewCheckTime)
        {
            AskIfHavingAGoodTime();
        }
    }

    public static void AskIfHavingAGoodTime()
    {
        BuildPopup(TEXT("TEXT_REVIEW_SUBMIT_TITLE"),
                    TEXT("TEXT_REVIEW_NO"), new PopupDefault.OnClickCallback(GoodTimeNoClicked),
                    TEXT("TEXT_REVIEW_YES"), new PopupDefault.OnClickCallback(GoodTimeYesClicked));
    }

    private static void GoodTimeNoClicked()
    {
        // The answered popup is removed before the next question is added, so only one question is
        // shown at a time.
        PopupManager.removeTopPopup();
        AskIfProvideFeedback();
    }

    private static void GoodTimeYesClicked()
    {
        PopupManager.removeTopPopup();
        AskIfWantToReview();
    }

    public static void AskIfWantToReview()
    {
        BuildPopup(TEXT("TEXT_REVIEW_PROVIDE_REVIEW_TITLE"),
                    TEXT("TEXT_PROVIDE_REVIEW_NO"), new PopupDefault.OnClickCallback(ToReviewNoClicked),
                    TEXT("TEXT_PROVIDE_REVIEW_YES"), new PopupDefault.OnClickCallback(ToReviewYesClicked));
    }

    private static void ToReviewNoClicked()
    {
        // Setting the threshold to int.MaxValue means the >= test in CheckReviewPopup passes only
        // if playedGameTime reaches that maximum, which in effect stops the prompt.
        AppMain.gApp.GameOptions.reviewCheckTime = int.MaxValue;
        AppMain.gApp.GameOptions.Serialize();
        PopupManager.removeTopPopup();
    }

    private static void ToReviewYesClicked()
    {
        UnityEngine.Application.OpenURL("http://store.steampowered.com/recommended/recommendgame/YOUR_STEAM_APP_ID");
        AppMain.gApp.GameOptions.reviewCheckTime = int.MaxValue;
        AppMain.gApp.GameOptions.Serialize();
        PopupManager.removeTopPopup();
    }

    public static void AskIfProvideFeedback()
    {
        BuildPopup(TEXT("TEXT_REVIEW_PROVIDE_FEEDBACK_TITLE"),
                    TEXT("TEXT_PROVIDE_FEEDBACK_NO"), new PopupDefault.OnClickCallback(ToFeedbackNoClicked),
                    TEXT("TEXT_PROVIDE_FEEDBACK_YES"), new PopupDefault.OnClickCallback(ToFeedbackYesClicked));
    }

    private static void ToFeedbackNoClicked()
    {
        // Pushes the next prompt later; for example, a threshold of 36000 becomes 72000, and the
        // chain restarts from the first question after that.
        AppMain.gApp.GameOptions.reviewCheckTime += LATER_DELAY_TIME;
        AppMain.gApp.GameOptions.Serialize();
        PopupManager.removeTopPopup();
    }

    private static void ToFeedbackYesClicked()
    {
        UnityEngine.Application.OpenURL("http://forums.example/forum/1074");
        AppMain.gApp.GameOptions.reviewCheckTime += LATER_DELAY_TIME;
        AppMain.gApp.GameOptions.Serialize();
        PopupManager.removeTopPopup();
    }

    /// <summary>
    /// Spawns the one-line question popup under the popup manager's object, sets its title, and
    /// adds the No button before the Yes button, each wired to its callback, then registers the
    /// popup with the manager.
    /// </summary>
    private static void BuildPopup(string lineQuestion,
                                    string noText, PopupDefault.OnClickCallback noCallback,
                                    string yesText, PopupDefault.OnClickCallback yesCallback)
    {
        PopupManager popupManager = PopupManager.getPopupManager();
        AppMain appMain = AppMain.gApp;
        UnityEngine.GameObject uiPopupObj = appMain.RenderManager.SpawnUIAsset(appMain.infos().Globals.ASSET_PATH_UI_POPUP_ONE_LINE_QUESTION, popupManager.gameObject);
        PopupOneLineQuestion popupReview = uiPopupObj.GetComponent<PopupOneLineQuestion>();

        popupReview.title.text = lineQuestion;

        popupReview.addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, noText, popupReview.buttonGroup, true), noCallback);
        popupReview.addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, yesText, popupReview.buttonGroup, true), yesCallback);

        popupManager.AddPopup(popupReview.gameObject);
    }
}
