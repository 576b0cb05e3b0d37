/*
 * Command that ends the story: it flatlines the heart monitor, adds a localized end-game decision
 * button that restarts the game, and asks RateApp to try a rating prompt.
 */
using UnityEngine;

public class Story_End_Command : ICommand
{
    public const string ENDGAMEBUTTON = "End_Game_Button";
    private GUI_ContentManager contentManager;
    public Story_End_Command(GUI_ContentManager contentManager)
    {
        this.contentManager = contentManager;
    }

    public void Execute()
    {
        HeartMonitorManager.I.FadeOut();
        var endGame = GeneralTranslationHolder.I.GetText(ENDGAMEBUTTON);
        HeartMonitorManager.I.SetMood(HeartMonitorManager.HeartRate.Flatline);
        contentManager.AddNewDecisionButton(endGame, WonderSingleton<Game_Manager>.I.RestartGame);
        RateApp.TryRate();
    }
}
