/*
 * Small helpers the scene builders share: objects, UI parts and blank placeholder assets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates named GameObjects for the scene builders and attaches components or newly made assets to
/// them. Obj is the base the UI helpers build on, Clip and Looping feed Anim, and Sound feeds
/// Audio. Only Text reads anything, from Resources.
/// </summary>
public static class Build
{
    /// <summary>
    /// Parenting with worldPositionStays false keeps the new object's default local transform, so
    /// it starts at the parent's origin. Passing active false creates it already inactive.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A negative eventTime puts the event at the clip's end: Clip("X", 1f, "F") fires F at 1.0,
    /// while eventTime 0.3 fires it at 0.3. With no eventFunction the clip gets no event.
    /// </summary>
    public static AnimationClip Clip(string name, float length = 0.5f, string eventFunction = null, float eventTime = -1)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        if (eventFunction != null)
            clip.AddEvent(new AnimationEvent { time = eventTime < 0 ? length : eventTime, functionName = eventFunction });
        return clip;
    }

    public static AnimationClip Looping(AnimationClip clip)
    {
        clip.wrapMode = WrapMode.Loop;
        return clip;
    }

    /// <summary>
    /// Reuses an Animation already on the object and registers each clip under its own name. The
    /// first clip becomes the default only when none is set yet.
    /// </summary>
    public static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (AnimationClip c in clips)
            anim.AddClip(c, c.name);
        if (clips.Length > 0 && anim.clip == null)
            anim.clip = clips[0];
        return anim;
    }

    public static Animation Anim(GameObject go, params string[] clipNames)
    {
        AnimationClip[] clips = Array.ConvertAll(clipNames, n => Clip(n));
        return Anim(go, clips);
    }

    public static AudioClip Sound(string name, float length = 1f)
    {
        // Mono at 44100 Hz, so the sample count is length times 44100: 1.5 s gives 66150 samples.
        return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
    }

    public static AudioSource Audio(GameObject go, string clipName = null, float length = 1f)
    {
        AudioSource s = go.AddComponent<AudioSource>();
        if (clipName != null)
            s.clip = Sound(clipName, length);
        return s;
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Names run from prefix0 to prefix(count-1): Sprites("Element", 5) gives Element0 to Element4.
    /// </summary>
    public static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] result = new Sprite[count];
        for (int i = 0; i < count; i++)
            result[i] = Sprite(prefix + i);
        return result;
    }

    /// <summary>
    /// Null when nothing is at the path or the asset there is not a TextAsset.
    /// </summary>
    public static TextAsset Text(string resourcePath)
    {
        return Resources.Load(resourcePath) as TextAsset;
    }

    public static Text UIText(Transform parent, string name, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image UIImage(Transform parent, string name, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    public static Button UIButton(Transform parent, string name, Action onClick = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }
}
