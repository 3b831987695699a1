using System;
using System.Collections.Generic;
using Rooster;
using UnityEngine;

/// <summary>
/// Sets the engine up the way the game's project would: the prefabs, one builder per scene and the
/// cross-promotion ads client pointed at the ad server (or at a closed local port without one).
/// </summary>
public static class Host
{
    /// <summary>
    /// Registers everything; onLoad, when given, runs with the scene name before each builder.
    /// </summary>
    public static void Setup(string adsUrl, Action<string> onLoad)
    {
        Scenes.ServerUrl = adsUrl ?? "http://127.0.0.1:1/";
        Prefabs.Register();
        foreach (KeyValuePair<string, Action> scene in Scenes.All())
        {
            Action build = scene.Value;
            string name = scene.Key;
            Engine.AddScene(name, () =>
            {
                if (onLoad != null)
                {
                    onLoad(name);
                }
                build();
            });
        }

        RoosterAdManager ads = SingletonGame<RoosterAdManager>.Instance;
        ads.userId = "player1";
        ads.gameId = Constants.PACKAGE_NAME;
        ads.moregamebackScene = Constants.WORLD_SCENE;
        ads.serverUrl = adsUrl;
    }
}

/// <summary>
/// Small object makers that keep the prefab and scene builders short.
/// </summary>
public static class Make
{
    /// <summary>
    /// A new object under parent (none for a root) at a local position.
    /// </summary>
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A new object holding one component T.
    /// </summary>
    public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        UILabel label = Add<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    public static tk2dTextMesh Text(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent, x, y);
        mesh.text = text;
        return mesh;
    }

    public static UISprite Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0)
    {
        UISprite s = Add<UISprite>(name, parent, x, y);
        s.spriteName = sprite;
        return s;
    }

    /// <summary>
    /// An NGUI button whose click runs the callback, as wired in the inspector.
    /// </summary>
    public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick, float x = 0, float y = 0)
    {
        UIButton button = Add<UIButton>(name, parent, x, y);
        button.onClick.Add(new EventDelegate(onClick));
        return button;
    }

    /// <summary>
    /// An orthographic 2D camera (half-height 3.2) at (0, 0, -10) with its Camera beside it.
    /// </summary>
    public static tk2dCamera Camera(string name)
    {
        GameObject go = Obj(name, null);
        go.transform.position = new Vector3(0, 0, -10);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 3.2f;
        tk2dCamera tk = go.AddComponent<tk2dCamera>();
        tk.CameraSettings.orthographicSize = 3.2f;
        return tk;
    }

    /// <summary>
    /// A popup root that fades (TweenAlpha) with a window that slides in (TweenPosition), both
    /// starting hidden.
    /// </summary>
    public static GameObject Popup(string name, Transform parent, out TweenAlpha alpha, out TweenPosition slide)
    {
        GameObject root = Obj(name, parent);
        alpha = root.AddComponent<TweenAlpha>();
        alpha.from = 0;
        alpha.to = 1;
        alpha.duration = 0.3f;
        alpha.value = 0;
        slide = Add<TweenPosition>(name + "Window", root.transform, 0, 800);
        slide.from = new Vector3(0, 800, 0);
        slide.to = Vector3.zero;
        slide.duration = 0.3f;
        return root;
    }

    /// <summary>
    /// Every scene's confirm dialog with its yes and no buttons.
    /// </summary>
    public static PopupConfirm Confirm(Transform parent)
    {
        TweenAlpha alpha;
        TweenPosition slide;
        GameObject root = Popup("PopupConfirm", parent, out alpha, out slide);
        PopupConfirm confirm = root.AddComponent<PopupConfirm>();
        confirm.tweenAlpha = alpha;
        confirm.tweenPosition = slide;
        confirm.txtTitle = Label("ConfirmTitle", slide.transform, "", 0, 120);
        confirm.txtMessage = Label("ConfirmMessage", slide.transform, "", 0, 20);
        Button("ConfirmYes", slide.transform, confirm.OnClickYes, -100, -100);
        Button("ConfirmNo", slide.transform, confirm.OnClickNo, 100, -100);
        return confirm;
    }
}
