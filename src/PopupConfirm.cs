/*
 * Shows one yes/no dialog at a time. Show fills the title and message, plays the fade and slide
 * tweens forward and stores the callbacks. The Yes or No handler plays a click sound, hides the
 * dialog and then runs its stored callback. The IsShow flag makes a Show call a no-op while the
 * dialog is open, including its callbacks.
 */
using UnityEngine;
using System;
using Rooster;

public class PopupConfirm : MonoBehaviour
{
    #region Singleton: PopupConfirm
    static PopupConfirm instance;
    public static PopupConfirm Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PopupConfirm)FindObjectOfType(typeof(PopupConfirm));
            }
            return instance;
        }
    }
    #endregion
    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;
    public UILabel txtMessage;
    public UILabel txtTitle;

    Action OnActionYes;
    Action OnActionNo;

    bool IsShow = false;

    /// <summary>
    /// Passes null as the No action, so pressing No only hides the dialog.
    /// </summary>
    public void Show(string title, string message, Action OnActionYes)
    {
        Show(title, message, OnActionYes, null);
    }

    public void Show(string title, string message, Action OnActionYes, Action OnActionNo)
    {
        if (IsShow)
        {
            return;
        }
        IsShow = true;
        txtMessage.text = message;
        txtTitle.text = title;
        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();
        // Null callbacks clear earlier ones, so a later Show without a No action runs none.
        this.OnActionYes = OnActionYes;
        this.OnActionNo = OnActionNo;
    }

    public void OnClickYes()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));

        // Hide comes first, so a callback that calls Show opens its dialog instead of being ignored.
        Hide();
        if (OnActionYes != null)
        {
            OnActionYes();
        }
    }

    public void OnClickNo()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));

        Hide();
        if (OnActionNo != null)
        {
            OnActionNo();
        }
    }

    UIWidget widget;

    /// <summary>
    /// The UIWidget is fetched from the message label on the first call and cached for later calls.
    /// </summary>
    public void ChangePivotText(UIWidget.Pivot pivot)
    {
        if (widget == null)
        {
            widget = txtMessage.GetComponent<UIWidget>();
        }
        widget.pivot = pivot;
    }

    /// <summary>
    /// IsShow is cleared at once, before the reverse tweens finish, so a new Show can start while
    /// the old dialog is still fading out.
    /// </summary>
    public void Hide()
    {
        IsShow = false;
        tweenAlpha.PlayReverse();
        tweenPosition.PlayReverse();
    }

}
