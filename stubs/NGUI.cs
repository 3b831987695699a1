// Stand-in for NGUI (Tasharen): the widgets, grid, button, tweens and helpers src/ uses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the drawn UI elements: a tint and the pivot that anchors it.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
}

/// <summary>
/// A text label.
/// </summary>
public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>
/// A sprite from an atlas, named by spriteName.
/// </summary>
public class UISprite : UIWidget
{
    public string spriteName = "";
}

/// <summary>
/// A widget that draws a whole texture.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>
/// Lays its active children out in name order in horizontal lines, cellWidth apart, a new line
/// cellHeight lower after maxPerLine children (0: one line).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        int i = 0;
        foreach (Transform child in children.OrderBy(c => c.name, System.StringComparer.Ordinal))
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * (i - line * maxPerLine), -cellHeight * line, child.localPosition.z);
            i++;
        }
    }
}

/// <summary>
/// A clickable button: its OnClick message runs onClick while the component is enabled.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// The press/hover scale effect of a button; only switched on and off here.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>
/// Base of the NGUI tweens: a factor from 0 to 1 that PlayForward/PlayReverse move over duration in game
/// time (paused while the object is inactive); onFinished runs each time a play ends.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction;
    bool playing;

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    void Play(float newDirection)
    {
        direction = newDirection;
        if (!playing)
        {
            playing = true;
            Engine.Stepped += Step;
        }
    }

    void Step(float deltaTime)
    {
        if (this == null)
        {
            Engine.Stepped -= Step;
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        factor = Mathf.Clamp01(factor + direction * deltaTime / duration);
        OnUpdate(factor);
        if (factor == (direction > 0f ? 1f : 0f))
        {
            playing = false;
            Engine.Stepped -= Step;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

/// <summary>
/// Tweens an alpha value from/to; a UIWidget beside it takes the alpha into its color.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float alpha = 1f;

    public float value
    {
        get
        {
            return alpha;
        }
        set
        {
            alpha = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                Color c = widget.color;
                c.a = value;
                widget.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>
/// Tweens the transform's localPosition from/to.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

/// <summary>
/// A callback held in NGUI's event lists; serialized, so a copied prefab's callback calls the copy.
/// </summary>
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback();
    }

    /// <summary>Runs a copy of the list, so handlers may add or remove entries.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in new List<EventDelegate>(list))
        {
            del.Execute();
        }
    }
}

/// <summary>
/// NGUI's helpers.
/// </summary>
public static class NGUITools
{
    /// <summary>Instantiates prefab under parent at local zero, scale one, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
