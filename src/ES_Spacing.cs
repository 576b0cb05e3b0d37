/*
 * Base scroller cell that stores its element data and runs StartAnimationOnce at most once per
 * element. The flag lives on the data object rather than the cell, so binding the same element
 * again does not replay the animation.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class ES_Spacing : EnhancedScrollerCellView, IAnimatable
{
    protected ChannelElementVO elementVO;

    public virtual void SetContent(ChannelElementVO container)
    {
        elementVO = container;
    }

    public void StartAnimation(float currentTime)
    {
        if (elementVO.firstTimeVisible)
        {
            return;
        }

        elementVO.firstTimeVisible = true;

        StartAnimationOnce();
    }

    protected virtual void StartAnimationOnce()
    {

    }

    public virtual void StopAnimation()
    {

    }
}
