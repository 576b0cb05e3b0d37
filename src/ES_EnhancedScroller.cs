/*
 * A channel scroller that reports new content to NewMessageManager under its channel identifier
 * and refreshes its visible cells when shown. Init must run before content arrives: it subscribes
 * to the content manager's OnNewContentAdded and stores the identifier. After that, every content
 * event, whatever its flag, passes that identifier to NewMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

public class ES_EnhancedScroller : EnhancedScroller, IGUIScrollArea {

    private GUI_ContentManager contentManager;

    private string identifier;

    public Transform ContentParent {
        get {
            // This returns the scroller's parent transform, not its scrolled content.
            return transform.parent;
        }
    }

    public Rect AreaRect {
        get {
            return GetComponent<RectTransform>().rect;
        }
    }

    public GUI_ContentManager ContentManager {
        get {
            return contentManager;
        }
    }

    public void Init(GUI_ContentManager contentManager, string identifier) {
        this.contentManager = contentManager;
        contentManager.OnNewContentAdded += OnScrollContentChange;
        this.identifier = identifier;
    }

    public void OnScrollContentChange(bool onMessageAdded) {
        NewMessageManager.I.NewMessage(identifier);
    }

    public void OnScrollingInArea() { }

    public void OnClick() { }
    
    public void InstantScrollToEnd() {
        RefreshActiveCellViews();
    }

    public void ToggleActive(bool enable) {
        gameObject.SetActive(enable);
        // Cells are refreshed only when the scroller is being shown.
        if (enable) {
            InstantScrollToEnd();
        }
    }
}
