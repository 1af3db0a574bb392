/*
 * Gives a UI panel name-based access to the GameObjects listed in objsList and to their Button,
 * Toggle, Image, Text and ScrollRect components. Each getter checks its own dictionary cache
 * first. On a miss, GetObject scans objsList for a matching name and caches the object, and the
 * typed getters call GetComponent on that object and cache the result. The listener helpers find a
 * button or toggle through these getters, then attach or detach handlers. OnInit, OnDestory and
 * Dispose are empty here.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBehaviour
{
    [HideInInspector]
    public Canvas canvas;
    /// <summary>
    /// Only objects in this list can be found by name; lookups compare each GameObject's name, and
    /// when names repeat, the first entry wins.
    /// </summary>
    [Header("存放需要用到的对象")] public List<GameObject> objsList = new List<GameObject>();

    /// <summary>
    /// These caches fill lazily, and this class never removes entries, so an object renamed after
    /// its first lookup is still returned under its old name.
    /// </summary>
    private Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    private Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    private Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
    private Dictionary<string, Image> images = new Dictionary<string, Image>();
    private Dictionary<string, Text> texts = new Dictionary<string, Text>();
    private Dictionary<string, ScrollRect> scrollRects = new Dictionary<string, ScrollRect>();

    public virtual void OnInit()
    {
    }

    protected virtual void OnDestory()
    {
    }

    public void Dispose()
    {
    }

    public void AddOnClickListener(string name, UnityAction action)
    {
        GetButton(name).onClick.AddListener(action);
    }

    public void AddOnClickListener(Button button, UnityAction action)
    {
        button.onClick.AddListener(action);
    }

    /// <summary>
    /// On a toggle, the action gets the new isOn value each time it changes.
    /// </summary>
    public void AddOnClickListener(string name, UnityAction<bool> action)
    {
        GetToogle(name).onValueChanged.AddListener(action);
    }
    public void AddOnClickListener(Toggle toggle, UnityAction<bool> action)
    {
        toggle.onValueChanged.AddListener(action);
    }
    public void RemoveOnClickListener(string name, UnityAction action)
    {
        GetButton(name).onClick.RemoveListener(action);
    }
    public void RemoveOnClickListener(string name, UnityAction<bool> action)
    {
        GetToogle(name).onValueChanged.RemoveListener(action);
    }

    public GameObject GetObject(string name)
    {
        if (objects.ContainsKey(name))
        {
            return objects[name];
        }

        GameObject component = null;
        for (int i = 0; i < objsList.Count; i++)
        {
            if (objsList[i].name == name)
            {
                component = objsList[i];
                break;
            }
        }

        if (component == null)
        {
            // An unknown name throws here, while the typed getters below only log when a component
            // is missing.
            throw new Exception("get object is not find -> please add to objList <color=red>" + name + "</color>");
        }

        objects.Add(name, component.gameObject);

        return component.gameObject;
    }

    public T GetObject<T>(string name)
    {
        // This result is not cached, so each call runs GetComponent again on the cached object.
        return GetObject(name).GetComponent<T>();
    }

    public Button GetButton(string name)
    {
        if (buttons.ContainsKey(name))
        {
            return buttons[name];
        }

        var component = GetObject(name).GetComponent<Button>();
        // A missing component is only logged, and null is still cached and returned, so later
        // calls for that name return null without logging again.
        if (component == null)
        {
            Debug.LogError("get compoment is not find -> " + name + " Button");
        }

        // Add cannot hit a duplicate key, because the ContainsKey check above has already returned
        // on any earlier entry.
        buttons.Add(name, component);
        return component;
    }

    public Toggle GetToogle(string name)
    {
        if (toggles.ContainsKey(name))
        {
            return toggles[name];
        }

        var component = GetObject(name).GetComponent<Toggle>();
        if (component == null)
        {
            Debug.LogError("get compoment is not find -> " + name + " Toggle");
        }

        toggles.Add(name, component);
        return component;
    }

    public Image GetImage(string name)
    {
        if (images.ContainsKey(name))
        {
            return images[name];
        }

        var component = GetObject(name).GetComponent<Image>();
        if (component == null)
        {
            Debug.LogError("get compoment is not find -> " + name + " Image");
        }

        images.Add(name, component);
        return component;
    }

    public Text GetText(string name)
    {
        if (texts.ContainsKey(name))
        {
            return texts[name];
        }

        var component = GetObject(name).GetComponent<Text>();
        if (component == null)
        {
            Debug.LogError("get compoment is not find -> " + name + " Text");
        }

        texts.Add(name, component);
        return component;
    }

    public ScrollRect GetScrollRect(string name)
    {
        if (scrollRects.ContainsKey(name))
        {
            return scrollRects[name];
        }

        var component = GetObject(name).GetComponent<ScrollRect>();
        if (component == null)
        {
            Debug.LogError("get compoment is not find -> " + name + " ScrollRect");
        }

        scrollRects.Add(name, component);
        return component;
    }
}
