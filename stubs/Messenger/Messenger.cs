// Stand-in for the scripts' message broadcaster: listeners kept per message name, called on broadcast.
using System;
using System.Collections.Generic;

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}

public class BroadcastException : Exception
{
	public BroadcastException(string message)
		: base(message)
	{
	}
}

public static class Messenger<T>
{
	private static readonly Dictionary<string, List<Action<T>>> listeners = new Dictionary<string, List<Action<T>>>();

	public static void AddListener(string name, Action<T> handler)
	{
		List<Action<T>> list;
		if (!listeners.TryGetValue(name, out list))
		{
			list = new List<Action<T>>();
			listeners[name] = list;
		}
		list.Add(handler);
	}

	public static void RemoveListener(string name, Action<T> handler)
	{
		List<Action<T>> list;
		if (listeners.TryGetValue(name, out list))
		{
			list.Remove(handler);
		}
	}

	public static void Broadcast(string name, T arg, MessengerMode mode)
	{
		List<Action<T>> list;
		if (!listeners.TryGetValue(name, out list) || list.Count == 0)
		{
			if (mode == MessengerMode.REQUIRE_LISTENER)
			{
				throw new BroadcastException("Broadcasting message \"" + name + "\" but no listener is registered for it.");
			}
			return;
		}
		// A copy, so a listener may add or remove listeners while being called.
		foreach (Action<T> handler in list.ToArray())
		{
			handler(arg);
		}
	}
}
