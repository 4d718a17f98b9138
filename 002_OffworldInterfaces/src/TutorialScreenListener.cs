
/// <summary>
/// The tutorials menu. lastTutorialPlayed is the scenario index of the tutorial last started;
/// CompletedTutorial marks it done in the player's TutorialSave.
/// </summary>
public class TutorialScreenListener : BaseScreenListener
{
    public static int lastTutorialPlayed = -1;

    public static void CompletedTutorial()
    {
        if (lastTutorialPlayed < 0)
        {
            return;
        }
        TutorialSave save = TutorialSave.Deserialize();
        while (save.completedTutorials.Count <= lastTutorialPlayed)
        {
            save.completedTutorials.Add(false);
        }
        save.completedTutorials[lastTutorialPlayed] = true;
        save.Serialize();
    }
}
