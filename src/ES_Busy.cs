/*
 * A message cell whose Awake, styling and animation hooks are all overridden to do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;

public class ES_Busy : ES_Message {

    protected override void Awake() {
    }

    protected override void SetStyle(Style style) {

    }
    protected override void StartAnimationOnce() {

    }

    public override void StopAnimation() {
        
    }
}
