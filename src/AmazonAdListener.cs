/*
 * Forwards string messages to static delegates: each public handler method passes its argument
 * unchanged to one matching static Action, which callers subscribe to.
 */
using System;
using UnityEngine;


public class AmazonAdListener : MonoBehaviour
{
	/// <summary>
	/// Static, so all instances share the same subscribers; assigning with = replaces earlier ones,
	/// while += adds to them.
	/// </summary>
	public static Action<string> BannerAdLoaded;
	public static Action<string> BannerFailedToLoadAd;
	public static Action<string> BannerAdExpanded;
	public static Action<string> BannerAdCollapsed;
	public static Action<string> BannerAdDismissed;
	public static Action<string> BannerAdResized;
	public static Action<string> InterstitialFailedToLoadAd;
	public static Action<string> InterstitialAdExpanded;
	public static Action<string> InterstitialAdCollapsed;
	public static Action<string> InterstitialAdDismissed;
	public static Action<string> InterstitialAdLoaded;
	public static Action<string> InterstitialAdResized;
	
	/// <summary>
	/// Invokes the delegate without a null check, so a subscriber must be set first or this throws
	/// NullReferenceException; the same holds for every handler below.
	/// </summary>
	public void onBannerAdLoaded(string message)
	{
		BannerAdLoaded(message);
	}

	/// <summary>
	/// Feeds BannerFailedToLoadAd, whose name breaks the pattern the other handlers follow.
	/// </summary>
	public void onBannerAdFailedToLoad(string message)
	{
		BannerFailedToLoadAd(message);
	}

	public void onInterstitialAdFailedToLoad(string message)
	{
		InterstitialFailedToLoadAd(message);
	}

	public void onBannerAdExpanded(string message)
	{
		BannerAdExpanded(message);
	}

	public void onBannerAdCollapsed(string message)
	{
		BannerAdCollapsed(message);
	}

	public void onBannerAdDismissed(string message)
	{
		BannerAdDismissed(message);
	}

	public void onBannerAdResized(string message)
	{
		BannerAdResized(message);
	}

	public void onInterstitialAdExpanded(string message)
	{
		InterstitialAdExpanded(message);
	}

	public void onInterstitialAdCollapsed(string message)
	{
		InterstitialAdCollapsed(message);
	}

	public void onInterstitialAdLoaded(string message)
	{
		InterstitialAdLoaded(message);
	}

	public void onInterstitialAdDismissed(string message)
	{
		InterstitialAdDismissed(message);
	}

	/// <summary>
	/// Each of the twelve delegate fields has exactly one handler, and this is the last.
	/// </summary>
	public void onInterstitialAdResized(string message)
	{
		InterstitialAdResized(message);
	}
}
