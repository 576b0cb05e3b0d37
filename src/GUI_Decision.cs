using System;
using UnityEngine;

/// <summary>
/// A decision of the older content manager: Click_Decision hands the chosen index to the
/// decision's action once.
/// </summary>
public class GUI_Decision : MonoBehaviour, IClickable
{
    private Action<int> decisionAction;

    public void Init(Text_Localized[] decisions, Action<int> decisionAction, float time)
    {
        this.decisionAction = decisionAction;
    }

    public void Click_Decision(int decision)
    {
        if (decisionAction != null)
            decisionAction(decision);

        decisionAction = null;
    }
}
