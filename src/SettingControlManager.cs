using UnityEngine;

/// <summary>
/// The in-game control group. IsShow is true while the settings popup is opened from it; closing
/// the popup then fades the group back in.
/// </summary>
public class SettingControlManager : MonoBehaviour
{
    public static bool IsShow;

    private static SettingControlManager instance;

    public GameObject group;
    public TweenAlpha fade;

    public static SettingControlManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingControlManager>();
            }
            return instance;
        }
    }

    public void ShowFade()
    {
        fade.PlayForward();
    }

    public void ShowGroup()
    {
        group.SetActive(true);
    }
}
