using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every event the game posts through the dispatcher.
/// </summary>
public enum EventID
{
    OnLevelWin,
    OnLevelLose,
    OnPlayerSeeBoss,
    OnGamePause,
    OnGameUnPause,
    OnPlayerRelife,
    OnPlayerBuyItem1,
    OnPlayerBuyItem2,
    OnPlayerBuyItem3,
    OnPlayerBuyItem4,
    OnPlayerBuyItem5
}

/// <summary>
/// Scene-level event hub. It is not kept across scene loads, so every listener dies with the
/// scene that registered it.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    private static EventDispatcher _instance;

    // One multicast delegate per event. Delegates are immutable, so a listener that registers or
    // removes during a post changes the next post only.
    private readonly Dictionary<EventID, Action<Component, object>> _listeners = new Dictionary<EventID, Action<Component, object>>();

    public static EventDispatcher Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EventDispatcher>();
                if (_instance == null)
                {
                    _instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void RegisterListener(EventID eventID, Action<Component, object> callback)
    {
        Action<Component, object> current;
        _listeners.TryGetValue(eventID, out current);
        _listeners[eventID] = current + callback;
    }

    public void RemoveListener(EventID eventID, Action<Component, object> callback)
    {
        Action<Component, object> current;
        if (_listeners.TryGetValue(eventID, out current))
        {
            _listeners[eventID] = current - callback;
        }
    }

    public void PostEvent(EventID eventID, Component sender, object param)
    {
        Action<Component, object> listeners;
        if (_listeners.TryGetValue(eventID, out listeners) && listeners != null)
        {
            listeners(sender, param);
        }
    }
}
