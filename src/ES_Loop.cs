using UnityEngine;

public class ES_Loop
{
    public int LoopLength { get { return loopLength; }
        set { indicatorIndex -= loopLength - value; loopLength = value; }
    }
    public int IndicatorIndex{ get { return indicatorIndex; } set { indicatorIndex = value; } }
    public ES_ScrollerController.ViewTypeContainer indicatorContainer;

    //Gibt an, ob für die Message schon der Busy erzeugt wurde
    public bool busyAssigned = false;

    private int loopLength, indicatorIndex;
}
