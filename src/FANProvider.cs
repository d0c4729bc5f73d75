/*
 * Turns string messages that are sent by method name to a scene object into calls on static
 * delegates. Each public method passes its placement id to its own field through Relay.
 */
using System;
using UnityEngine;


/// <summary>
/// Receives PMFANBinding's messages on the game's "FANProvider" object and relays each one, with
/// its placement, to a static delegate.
/// </summary>
public class FANProvider : MonoBehaviour
{
	public static Action<string> OnVideoDidLoad;
	public static Action<string> OnVideoDidFail;
	public static Action<string> OnVideoDidClick;
	public static Action<string> OnVideoDidComplete;
	public static Action<string> OnVideoDidClose;
	public static Action<string> OnVideoWillLogImpression;

	/// <summary>
	/// SendMessage finds these methods by name, so a renamed method stops receiving its message.
	/// </summary>
	public void VideoDidLoad(string placement)
	{
		Relay(OnVideoDidLoad, placement);
	}

	public void VideoDidFail(string placement)
	{
		Relay(OnVideoDidFail, placement);
	}

	public void VideoDidClick(string placement)
	{
		Relay(OnVideoDidClick, placement);
	}

	public void VideoDidComplete(string placement)
	{
		Relay(OnVideoDidComplete, placement);
	}

	public void VideoDidClose(string placement)
	{
		Relay(OnVideoDidClose, placement);
	}

	public void VideoWillLogImpression(string placement)
	{
		Relay(OnVideoWillLogImpression, placement);
	}

	/// <summary>
	/// An unset field simply drops the message, so listeners can be attached at any time without
	/// causing errors.
	/// </summary>
	private static void Relay(Action<string> handler, string placement)
	{
		if (handler != null)
			handler(placement);
	}
}
