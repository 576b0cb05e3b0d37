/*
 * Runs the options menu as a singleton panel: it starts hidden, opens and closes with fades,
 * switches the music mix to an options snapshot while open and sets the EventSystem drag threshold
 * to 0, restoring it on close. The panel shows either the basic options or one special option
 * page; pages are made with AddSpecialOption and kept in a list so Back and ActivateSpecialOption
 * can hide them all before showing one. Escape goes back from a page, or closes the menu from the
 * basic view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using BriraTro;
using UnityEngine.UI;
using System.Collections.Generic;

public class Data_Options : WonderSingleton<Data_Options>
{
    public bool IsActive { get { return gameObject.activeSelf; } }
    public static float TextTweenSpeed = 0.4f;

    [SerializeField]
    GameObject basicOptions;
    [SerializeField]
    Transform contentParent;
    [SerializeField]
    GameObject specialOptionsPrefab;
    CanvasGroup background;
    int InitialPixelDragThreshold;
    List<Data_SpecialOptions> specialOptions = new List<Data_SpecialOptions>();

    protected override void AwakeSingleton()
    {
        contentParent.GetComponentInChildren<ScrollRect>().enabled = false;
    }

    void Start()
    {
        gameObject.SetActive(false);
        // The original drag threshold is kept so closing the menu can restore it after opening set
        // it to 0.
        InitialPixelDragThreshold = EventSystem.current.pixelDragThreshold;
    }
    
    void Update()
    {
        if (gameObject.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!basicOptions.activeSelf)
            {
                Back();
            }
            else
            {
                Click_ToggleMenu();
            }
        }
    }

    public void Click_ToggleMenu()
    {
        if (!gameObject.activeSelf)
        {
            AppAnalytics.SettingsOpened();

            // Moved to the last sibling so the panel draws on top of its siblings.
            transform.SetAsLastSibling();

            // The background is created once, on first open; it is taken to be child 0 after
            // AddBackground.Add and starts transparent.
            if (background == null)
            {
                GetComponent<AddBackground>().Add();
                background = transform.GetChild(0).GetComponent<CanvasGroup>();
                background.alpha = 0;
            }

            GetComponent<CanvasGroup>().alpha = 0;
            gameObject.SetActive(true);
            Sound_BGLoopManager.I.ToggleOptions(true);
            GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            EventSystem.current.pixelDragThreshold = 0;
            background.DOFade(1, 0.15f).SetEase(Ease.InQuad);
        }
        else
        {
            Sound_BGLoopManager.I.ToggleOptions(false);
            // Closing is chained: the panel fades out, then the drag threshold is restored and the
            // background fades, and only then is the object deactivated, so IsActive stays true
            // during the fades.
            GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() =>
            {
                EventSystem.current.pixelDragThreshold = InitialPixelDragThreshold;
                background.DOFade(0, 0.15f).SetEase(Ease.InQuad).OnComplete(() => gameObject.SetActive(false));
            });
        }

        Sound_Manager.I.PlaySound(Beeps.fx_preferences);
        // Both branches end on the basic options view, so the menu reopens there.
        Back();
    }

    public void Click_Quit()
    {
        Application.Quit();
    }

    static float textSpeed = 0.1f;

    public static float TextSpeed
    {
        get { return Data_Options.textSpeed; }
    }

    public void Back()
    {
        foreach (var item in specialOptions)
        {
            item.Toggle(false);
        }

        basicOptions.SetActive(true);
    }

    public void ActivateSpecialOption(Data_SpecialOptions option)
    {
        foreach (var item in specialOptions)
        {
            item.Toggle(false);
        }

        basicOptions.SetActive(false);
        option.Toggle(true);
    }

    public Data_SpecialOptions AddSpecialOption()
    {
        // Parented with worldPositionStays false so the prefab keeps its local layout values; it
        // stays hidden until ActivateSpecialOption shows it.
        var go = Instantiate(specialOptionsPrefab);
        go.GetComponent<ScrollRect>().enabled = false;
        go.transform.SetParent(contentParent, false);
        go.SetActive(false);
        specialOptions.Add(go.GetComponent<Data_SpecialOptions>());
        return go.GetComponent<Data_SpecialOptions>();
    }


    //DEBUG
    public void Click_Debug_HardResetGame()
    {
        Game_Manager.I.RestartGame();
        Click_ToggleMenu();
    }

    public void Click_Debug_FacebookShareButton()
    {
        FacebookController.I.ShareOnFacebook();
    }

    public void Click_Debug_FacebookLikeButton()
    {
        FacebookController.I.LikeOnFacebook();
    }

}
