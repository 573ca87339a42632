// Stand-in for NGUI's input and callbacks (UICamera.Notify, UIEventListener, UIButton, UIToggle,
// EventDelegate): the host's touch reaches an object through UICamera.Notify. Written from the
// calls that the scripts in src/ make; not NGUI's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// Sends a touch message ("OnPress" with a bool, "OnClick") to an active object; the object of
    /// a disabled button gets none.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    public void Clear()
    {
        onClick = null;
        onPress = null;
    }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    public string pressedSprite;

    /// <summary>A disabled button's object gets no touch.</summary>
    public bool isEnabled { get; set; } = true;

    void OnPress(bool isPressed)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(normalSprite)) sprite.spriteName = isPressed ? pressedSprite : normalSprite;
    }

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool? mValue;

    /// <summary>Setting a new value runs onChange; setting the same one does nothing.</summary>
    public bool value
    {
        get { return mValue ?? startsActive; }
        set
        {
            if (value == this.value) return;
            mValue = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    void OnClick()
    {
        value = !value;
    }
}

/// <summary>A callback, or a method called by name on a target with the parameters it declares.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;

        public Parameter()
        {
        }

        public Parameter(object value)
        {
            this.value = value;
        }
    }

    [SerializeField] MonoBehaviour target;
    [SerializeField] string method;
    [NonSerialized] public Parameter[] mParameters;
    [NonSerialized] Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = methodName;
    }

    MethodInfo Method
    {
        get
        {
            for (Type t = target == null ? null : target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method);
                if (m != null) return m;
            }
            return null;
        }
    }

    /// <summary>One per parameter of the method.</summary>
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
                mParameters = (Method?.GetParameters() ?? new ParameterInfo[0]).Select(p => new Parameter()).ToArray();
            return mParameters;
        }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        MethodInfo m = Method;
        if (m == null) return false;
        int count = m.GetParameters().Length;
        object[] args = count == 0 ? null : Enumerable.Range(0, count).Select(i => i < parameters.Length ? parameters[i].value : null).ToArray();
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}
