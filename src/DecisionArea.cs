/*
 * Holds the decision buttons in a vertical layout. Init must run first: it builds a pool of ten
 * hidden button instances and saves the inspector padding, replacing it with zero so an empty area
 * takes no space. SetButtons takes one pooled instance per button, sizes and fills it, then
 * restores the padding. Clear returns every instance to the pool and collapses the area again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ralrenix;

public class DecisionArea : MonoBehaviour {

    private LayoutElement element;
    private VerticalLayoutGroup group;

    private RectOffset startOffset;
    private RectOffset emptyOffset;

    private Pool buttonPool;
    private List<GameObject> buttonsInUse = new List<GameObject>();

    public void Init(ChannelPrefabs channelPrefabs) {
        // Ten instances are created up front; the pool is not capped, so more are made on demand,
        // and inactive ones are hidden in the hierarchy.
        buttonPool = new Pool(channelPrefabs.ES_Decision_Button.gameObject, 10, false, true);
        group = GetComponent<VerticalLayoutGroup>();
        startOffset = group.padding;
        emptyOffset = new RectOffset(0, 0, 0, 0);
        group.padding = emptyOffset;
        element = GetComponent<LayoutElement>();
    }

    public void SetButtons(ES_Decision_Button.ButtonVO[] buttonVOs, float buttonsHeight) {
        foreach (var buttonVO in buttonVOs) {
            GameObject instance = buttonPool.PoolObject;
            buttonsInUse.Add(instance);
            instance.transform.SetParent(transform, false);

            LayoutElement layout = instance.GetComponent<LayoutElement>();
            if (layout == null) {
                layout = instance.AddComponent<LayoutElement>();
            }
            // Each button's minimum height comes from the cellHeight its data carries.
            layout.minHeight = buttonVO.cellHeight;

            var button = instance.GetComponent<ES_Decision_Button>();
            button.SetContent(buttonVO);
        }

        // The area's own minimum height is the buttons' heights plus the padding sum, for example
        // top 20 plus bottom 30 adds 50.
        element.minHeight = buttonsHeight + GetVerticalPadding();
        group.padding = startOffset;
    }

    public void Clear() {
        foreach (GameObject instance in buttonsInUse) {
            // Assigning to PoolObject hands the instance back, which deactivates and hides it.
            buttonPool.PoolObject = instance;
        }

        buttonsInUse.Clear();

        element.minHeight = 0;
        group.padding = emptyOffset;
    }

    public float GetVerticalPadding() {
        return startOffset.top + startOffset.bottom;

    }
}
