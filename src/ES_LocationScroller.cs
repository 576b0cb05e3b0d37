/*
 * Extends the scroller to report the local rectangle of its own RectTransform, which is cached in
 * Start.
 */
using UnityEngine;

internal class ES_LocationScroller : EnhancedUI.EnhancedScroller.EnhancedScroller
{
    private RectTransform rect;
    public Rect AreaRect
    {
      get
      {
        // Needs Start to have run first, since rect stays null until then.
        return this.rect.rect;
      }
    }

    private void Start()
    {
        this.rect = this.GetComponent<RectTransform>();
    }
}
