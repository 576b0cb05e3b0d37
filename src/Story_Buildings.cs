/*
 * Maps building names to Landmark components and per-building horizontal center shifts, and relays
 * clicks from child landmarks. On awake it subscribes to each child Landmark's click event. It
 * resolves the reported name through buildingIdentifiers and forwards the Landmark to
 * onLandmarkClicked. OnDestroy removes those subscriptions.
 */
using System;
using UnityEngine;

public class Story_Buildings : WonderSingleton<Story_Buildings>
{
    public Action<Landmark> onLandmarkClicked;

    public enum Buildings
    {
        beacon
        , downtown
        , military_base
        , safezone
        , labs
        , port
        , suburbs
        , helicopter
        , sniper_junction
        , outpost1
        , outpost2
        , outpost3
    }

    public enum CenterShift
    {
        NoShift,
        LeftShift,
        RightShift,
        ManualShift
    }

    /// <summary>
    /// Lookup table filled in the Inspector; lookups return the first entry whose buildingName
    /// equals the query exactly, case-sensitive.
    /// </summary>
    public BuildingIdentifier[] buildingIdentifiers;

    [System.Serializable]
    public class BuildingIdentifier
    {
        public string buildingName;
        public Landmark landmark;
        public CenterShift shift;
        public float manualShiftValue;
    }

    /// <summary>
    /// Shift in pixels relative to a reference screen 1080 pixels wide.
    /// </summary>
    [SerializeField] private float centerPixelShift = 30f;

    protected override void AwakeSingleton()
    {
        Landmark[] landmarks = GetComponentsInChildren<Landmark>();
        for (int i = 0; i < landmarks.Length; i++)
        {
            landmarks[i].onLandmarkClicked += LandmarkClicked;
        }
    }

    private void OnDestroy()
    {
        Landmark[] landmarks = GetComponentsInChildren<Landmark>();
        for (int i = 0; i < landmarks.Length; i++)
        {
            landmarks[i].onLandmarkClicked -= LandmarkClicked;
        }
    }

    public Landmark GetBuilding(string building)
    {
        BuildingIdentifier ident = GetBuildingIdentifier(building);
        return ident == null ? null : ident.landmark;
    }

    /// <summary>
    /// Logs and returns null for an unknown name; callers treat null as no building.
    /// </summary>
    private BuildingIdentifier GetBuildingIdentifier(string buildingName)
    {
        foreach (BuildingIdentifier ident in buildingIdentifiers)
        {
            if (ident.buildingName.Equals(buildingName))
            {
                return ident;
            }
        }

        Debug.Log("The building with name: " + buildingName + " does not exist");
        return null;
    }

    public float GetShift(string buildingName)
    {
        BuildingIdentifier ident = GetBuildingIdentifier(buildingName);
        if (ident == null)
        {
            return 0f;
        }

        // Scales to the actual width: 30 on a screen 1440 wide gives 30/1080*1440 = 40, so
        // LeftShift returns -40 and RightShift returns 40. ManualShift scales manualShiftValue the
        // same way, while NoShift and unknown names give 0.
        float scaledPixelShift = centerPixelShift/1080*Screen.width;

        switch (ident.shift)
        {
            case CenterShift.LeftShift:
                return scaledPixelShift * -1;

            case CenterShift.RightShift:
                return scaledPixelShift;

            case CenterShift.ManualShift:
                return ident.manualShiftValue / 1080 * Screen.width;

            default:
                return 0f;
        }
    }

    public void LandmarkClicked(string identifier)
    {
        // Returns before the lookup when nobody is listening, so an unknown name is not logged in
        // that case.
        if (onLandmarkClicked == null)
        {
            return;
        }

        BuildingIdentifier ident = GetBuildingIdentifier(identifier);
        if (ident == null)
        {
            return;
        }

        onLandmarkClicked(ident.landmark);
    }
}
