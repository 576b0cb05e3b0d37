using UnityEngine;

public class ES_Loop
{
    public int LoopLength { get { return loopLenght; }
        set { indicatorIndex -= loopLenght - value; loopLenght = value; }
    }
    public int IndicatorIndex{ get { return indicatorIndex; } set { indicatorIndex = value; } }
    public ES_ScrollerController.ViewTypeContainer indicatorContainer;

    //Gibt an, ob für die Message schon der Busy erzeugt wurde
    public bool busyAssigned = false;

    private int loopLenght, indicatorIndex;
}
