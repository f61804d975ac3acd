/*
 * Extension methods that let any MonoBehaviour reach the EventDispatcher singleton through calls
 * such as this.RegisterListener.
 */
using System;
using UnityEngine;

public static class EventDispatcherExtension
{
	public static void RegisterListener(this MonoBehaviour sender, EventID eventID, Action<Component, object> callback)
	{
		// The sender is not passed on; only the event ID and callback reach the dispatcher.
		EventDispatcher.Instance.RegisterListener(eventID, callback);
	}

	public static void RemoveListener(this MonoBehaviour sender, EventID eventID, Action<Component, object> callback)
	{
		EventDispatcher.Instance.RemoveListener(eventID, callback);
	}

	public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param)
	{
		// The posting component becomes the event's source; the overload below posts a null
		// parameter.
		EventDispatcher.Instance.PostEvent(eventID, sender, param);
	}

	public static void PostEvent(this MonoBehaviour sender, EventID eventID)
	{
		EventDispatcher.Instance.PostEvent(eventID, sender, null);
	}
}
