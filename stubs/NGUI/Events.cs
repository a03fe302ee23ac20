// Stands in for NGUI's event system: UICamera, event delegates and listeners, input, popup list and NGUITools.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class UICamera
{
    // True when a ray from the camera that renders the NGUI layer, through the mouse, hits a collider on that layer.
    public static bool isOverUI
    {
        get
        {
            int layer = LayerMask.NameToLayer("NGUI");
            Camera cam = NGUITools.FindCameraForLayer(layer);
            if (cam == null)
                return false;
            foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), cam.farClipPlane))
            {
                if (hit.collider.gameObject.layer == layer)
                    return true;
            }
            return false;
        }
    }

    // Sends the message: calls the method of that name (no parameter, or one taking obj) on every MonoBehaviour of go.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
            return;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == funcName && x.GetParameters().Length <= 1);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { obj });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                break;
            }
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
            list[i].callback();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public string value;

    Dictionary<string, object> itemData = new Dictionary<string, object>();

    // The data of the selected item.
    public object data
    {
        get
        {
            object d;
            return value != null && items.Contains(value) && itemData.TryGetValue(value, out d) ? d : null;
        }
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData[text] = data;
    }
}

public static class NGUITools
{
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        return comp;
    }

    // The first active, enabled camera whose culling mask holds the layer.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Resources.FindObjectsOfTypeAll<Camera>())
        {
            if (cam.enabled && cam.gameObject.activeInHierarchy && (cam.cullingMask & (1 << layer)) != 0)
                return cam;
        }
        return null;
    }
}
