// Stand-in for 2D Toolkit (Unikron, tk2d*): camera settings, text, sprites, animator and button.
using UnityEngine;

/// <summary>
/// The settings a tk2dCamera holds.
/// </summary>
public class tk2dCameraSettings
{
    public float orthographicSize;
}

/// <summary>
/// The 2D camera; the host puts a Camera beside it and sets CameraSettings.orthographicSize.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
    readonly tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

    public tk2dCameraSettings CameraSettings
    {
        get
        {
            return cameraSettings;
        }
    }
}

/// <summary>
/// A text mesh.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

/// <summary>
/// Base of the sprites: the current sprite name, a tint and the sorting order.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public int SortingOrder;

    public string CurrentSpriteName { get; private set; }

    public void SetSprite(string name)
    {
        CurrentSpriteName = name;
    }
}

/// <summary>
/// A plain sprite.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>
/// A sprite that shows only ClipRect, in 0..1 of its area.
/// </summary>
public class tk2dClippedSprite : tk2dSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>
/// A sprite animation: the current frame and whether it is playing.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public int CurrentFrame { get; private set; }

    public bool Playing { get; private set; }

    public void SetFrame(int currFrame)
    {
        CurrentFrame = currFrame;
    }

    public void Play()
    {
        Playing = true;
    }

    public void StopAndResetFrame()
    {
        Playing = false;
        CurrentFrame = 0;
    }
}

/// <summary>
/// A button whose OnMouseDown message raises ButtonDownEvent.
/// </summary>
public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent;

    void OnMouseDown()
    {
        if (ButtonDownEvent != null)
        {
            ButtonDownEvent(this);
        }
    }
}
