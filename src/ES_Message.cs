using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ES_Message : ES_Spacing {

    /// <summary>
    /// The message VO.
    /// parent: ChannelElementVO
    /// </summary>
    public class MessageVO : ChannelElementVO
    {

        public Text_Container textContainer;
        public Style style;
        public bool animationStarted = false;
        public bool animate = false;
        public float animationDuration = 0;
        public float animationStartTime = -1;
    }

    /// <summary>
    /// A enum of all possible styles
    /// </summary>
    /// 
    public enum MessageStyle
    {
        MILITARY_1,
        MILITARY_2,
        MILITARY_SYSTEM,
        GRUENE,
        SCAVY,
        HANNA,
        SYSTEM,
        DICTATING_MACHINE,
        MILITARY_2_ENTRY
    }

    /// <summary>
    /// Style values, currently only few are used
    /// </summary>
    [System.Serializable]
    public struct Style
    {
        public Color color;
        public bool upperCase;

        public FontStyle fontStyle;

        [HideInInspector]
        public int fontSize;

        [HideInInspector]
        public float lineSpacing;

        public Font font;
    }

    #region MEMBER
    //caches the text generator used for custom text gen calc
    private TextGenerator _generator;

    /// <summary>
    /// The text generator
    /// </summary>
    public TextGenerator Generator
    {
        get
        {
            if (_generator == null)
            {
                _generator = GetComponentInChildren<Text>().cachedTextGenerator;
            }
            return _generator;
        }
    }

    // text component
    public Text textObj;

    // root rect transform
    protected RectTransform transform;
    // text component rect transform
    protected RectTransform childRect;

    // the container VO
    protected Text_Container textContainer;

    // required for custom height calculation
    protected LayoutElement layoutElement;

    private ES_UIAnimationBase anim;



    #endregion

    #region INIT

    protected virtual void Awake()
    {
        transform = GetComponent<RectTransform>();

        childRect = textObj.GetComponent<RectTransform>();

        layoutElement = GetComponent<LayoutElement>();
        anim = GetComponent<ES_UIAnimationBase>();
    }

    #endregion

    #region SET

    public override void SetContent(ChannelElementVO container)
    {
        base.SetContent(container);

        var vo = (MessageVO)elementVO;

        // set text
        textContainer = vo.textContainer;
        
        textContainer.UpperCase = vo.style.upperCase;

        textContainer.SetText(textObj);

        // set text style
        SetStyle(vo.style);

        // set animation
        if (anim == null)
            return;

        if (vo.animationStartTime == -1)
            vo.animationStartTime = Time.unscaledTime;

        anim.AnimationSpeed = vo.animationDuration;
        anim.AnimationStartTime = vo.animationStartTime;
        anim.Reset();

        if (vo.animate == true)
        {
            vo.animate = false;
            anim.StartAnimation(vo.animationStarted);
        }
        else
        {

            anim.StartAnimation(true);
        }
    }

    public void RemoveText()
    {
        textContainer.RemoveText();
    }

    public virtual void Deactivate(bool noButtonSelected)
    {

    }

    /// <summary>
    /// Generates the text generation settings
    /// </summary>
    /// <returns>The text gen settings.</returns>
    /// <param name="width">Width.</param>
    public TextGenerationSettings textGenSettings(float width)
    {

        var generationExtents = new Vector2(width, 0.0f);
        return textObj.GetGenerationSettings(generationExtents);
    }

    /// <summary>
    /// Applies the style
    /// </summary>
    /// <param name="style">Style.</param>
    protected virtual void SetStyle(Style style)
    {
        if (anim != null)
            anim.currentColor = style.color;
            

        Styles.ApplyStyle(textObj, style);
    }

    #endregion SET

    #region Animations

    protected override void StartAnimationOnce()
    {

    }

    /// <summary>
    /// Stops all animations.
    /// </summary>
    public override void StopAnimation()
    {

    }

    public virtual void PauseAnimation()
    {
        if (anim != null)
            anim.Pause();
    }

    #endregion ANIM
}
