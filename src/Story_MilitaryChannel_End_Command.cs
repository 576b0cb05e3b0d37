/*
 * Command that adds a localized end-game button, which restarts the game, to one channel of the
 * location scroller.
 */
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class Story_MilitaryChannel_End_Command : ICommand
{
    private ES_LocationScrollerController controller;
    private string channelIdentifier = string.Empty;

    public Story_MilitaryChannel_End_Command(ES_LocationScrollerController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// Execute uses the identifier set here most recently, so call this before Execute.
    /// </summary>
    public void DefineEndChannel(string channelIdentifier)
    {
        this.channelIdentifier = channelIdentifier;
    }

    public void Execute()
    {
        Text_Localized endGame = GeneralTranslationHolder.I.GetText(Story_End_Command.ENDGAMEBUTTON);
        controller.AddNewDecisionButton(endGame, channelIdentifier, WonderSingleton<Game_Manager>.I.RestartGame);
    }
}
