// The start's small kit for building scenes in code, as Unity's scene loader would: objects,
// serialized fields, the widgets every scene makes and blank placeholder art.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class SceneKit
{
    // A new object under parent (or at the scene root), with the given components added.
    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // Sets a field, public or private, declared on the object's class or a base class, as the
    // loader sets serialized fields.
    public static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static AudioSource Sound(string name, GameObject parent, AudioClip clip)
    {
        AudioSource source = Obj(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        return source;
    }

    public static Slider MakeSlider(string name, GameObject parent, float min, float max, bool whole)
    {
        Slider slider = Obj(name, parent, typeof(Slider)).GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = whole;
        return slider;
    }

    // A button's own dwell script (T, e.g. a mode or result button): its sound source and its
    // dwell slider.
    public static T DwellScript<T>(GameObject button, AudioClip select) where T : MonoBehaviour
    {
        button.AddComponent<AudioSource>().playOnAwake = false;
        T script = button.AddComponent<T>();
        Set(script, "slider", MakeSlider("Slider", button, 0, 1, false));
        Set(script, "Select_Se", select);
        return script;
    }

    public static GameObject Prefab(GameObject go)
    {
        return Host.MakePrefab(go);
    }

    public static Sprite BlankSprite(string name)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static AudioClip BlankClip(string name)
    {
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    public static Material BlankMaterial(string name)
    {
        Material material = new Material(Shader.Find("Standard"));
        material.name = name;
        return material;
    }
}
