using UnityEngine;

/// <summary>
/// Grid mode (0 hide, 1 on drag, 2 always) and vibration (0 off, 1 on), saved in PlayerPrefs, and
/// the loaded map's grid shown as the mode says. It needs no scene object, so it works in every
/// scene.
/// </summary>
public class SettingManager
{
    private const string GRID_KEY = "SettingGrid";
    private const string VIBRATE_KEY = "SettingVibrate";

    private static SettingManager instance;

    public static SettingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SettingManager();
            }
            return instance;
        }
    }

    // Never saved reads as "on drag", the first-run choice.
    public bool IsHide { get { return PlayerPrefs.GetInt(GRID_KEY, 1) == 0; } }
    public bool IsOnDrag { get { return PlayerPrefs.GetInt(GRID_KEY, 1) == 1; } }
    public bool IsAlways { get { return PlayerPrefs.GetInt(GRID_KEY, 1) == 2; } }

    public void SetGrid(int type)
    {
        PlayerPrefs.SetInt(GRID_KEY, type);
    }

    public bool VibrateOn()
    {
        return PlayerPrefs.GetInt(VIBRATE_KEY) == 1;
    }

    public void SetVibrate(int vibrate)
    {
        PlayerPrefs.SetInt(VIBRATE_KEY, vibrate);
    }

    public void Vibrate()
    {
        if (VibrateOn())
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Called once the map is loaded: its grid shows only in "always" mode.
    /// </summary>
    public void Init()
    {
        SetGridActive(IsAlways);
    }

    /// <summary>
    /// Drag start: the grid shows in "on drag" and "always" mode.
    /// </summary>
    public void ShowGrid()
    {
        if (IsOnDrag || IsAlways)
        {
            SetGridActive(true);
        }
    }

    /// <summary>
    /// Release: the grid hides unless the mode is "always".
    /// </summary>
    public void HideGrid()
    {
        if (!IsAlways)
        {
            SetGridActive(false);
        }
    }

    /// <summary>
    /// The grid is the map's child named "Grid".
    /// </summary>
    private void SetGridActive(bool active)
    {
        MapManager.Instance.transform.FindChild("Grid").gameObject.SetActive(active);
    }
}
