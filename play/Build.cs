// The start's building blocks: objects, UI pieces, prefabs and blank art, made as the Unity editor would make them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    // Blank art: one placeholder per name.
    public static Sprite Spr(string name)
    {
        if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
        return s;
    }

    public static AudioClip Clip(string name)
    {
        if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = new AudioClip { name = name };
        return c;
    }

    public static Sprite[] Sprites(string prefix, int n)
    {
        Sprite[] a = new Sprite[n];
        for (int i = 0; i < n; i++) a[i] = Spr(prefix + i);
        return a;
    }

    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, bool active = true, string tag = null)
    {
        return Go(name, parent == null ? null : parent.transform, x, y, active, tag);
    }

    // A prefab: an asset root registered at its Resources path when one is given.
    public static GameObject Prefab(string name, string path = null)
    {
        GameObject p = Engine.NewPrefab(name);
        if (path != null) Resources.Register(path, p);
        return p;
    }

    // AddComponent, then blank art in the component's empty Sprite and AudioClip inspector fields.
    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, Clip(f.Name));
                else if (f.FieldType == typeof(Sprite) && f.GetValue(c) == null) f.SetValue(c, Spr(f.Name));
            }
        return c;
    }

    public static SpriteRenderer Sprite(GameObject go, string sprite)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        r.sprite = Spr(sprite);
        return r;
    }

    public static Text Txt(string name, GameObject parent, string text = "", float x = 0, float y = 0, bool active = true)
    {
        Text t = Go(name, parent, x, y, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent, string sprite = null, float x = 0, float y = 0, bool active = true)
    {
        Image i = Go(name, parent, x, y, active).AddComponent<Image>();
        if (sprite != null) i.sprite = Spr(sprite);
        return i;
    }

    // A button whose OnClick list calls target.method (with the argument, if given), as wired in the inspector.
    public static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object arg = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Go(name, parent, x, y, active);
        go.AddComponent<Image>().sprite = Spr(name);
        Button b = go.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    // A legacy Animation playing its clip when enabled; the clip's event at its end calls the named method (an Animation Event).
    public static Animation Anim(GameObject go, string clip, float length, string endEvent)
    {
        AnimationClip c = new AnimationClip { name = clip, length = length };
        c.AddEvent(new AnimationEvent { functionName = endEvent, time = length });
        Animation a = go.AddComponent<Animation>();
        a.clip = c;
        return a;
    }
}
