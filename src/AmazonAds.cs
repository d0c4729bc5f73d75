using UnityEngine;

public class AmazonAds : MonoBehaviour {

	/// <summary>
	/// Assigned only by init; every other method calls through plugin, so init must run first.
	/// </summary>
	static AndroidJavaClass plugin;
	static AndroidJavaClass unityPlayer;
	static AndroidJavaObject activity;


	/// <summary>
	/// Sent to native code as its integer value, so the numbers must stay as they are.
	/// </summary>
	public enum SCREENPOS
	{
		/// <summary>
		/// Numbered column by column: left 1-3, center 4-6, right 7-9, each top to bottom.
		/// </summary>
		TOP_LEFT = 1,
		CENTER_LEFT = 2,
		BOTTOM_LEFT = 3,
		TOP_CENTER = 4,
		CENTER = 5,
		BOTTOM_CENTER = 6,
		TOP_RIGHT = 7,
		CENTER_RIGHT = 8,
		BOTTOM_RIGHT = 9,
		CUSTOM = 10
	}

	/// <summary>
	/// Also passed as its integer value; renumbering changes which size the native side receives.
	/// </summary>
	public enum ADSIZE
	{
		SIZE_1024x50 = 1,
		SIZE_300x250 = 2,
		SIZE_300x50 = 3,
		SIZE_320x50 = 4,
		SIZE_600x90 = 5,
		SIZE_728x90 = 6,
		SIZE_AUTO = 7,
	}


	/// <summary>
	/// Initializes the Amazon Ads SDK with the provided app key.
	/// </summary>
	/// <param name="appkey">The application key for the Amazon Ads SDK.</param>
	/// <param name="enableLogging">If set to <c>true</c>, enables logging within the Amazon Ads SDK.</param>
	/// <param name="enableTesting">If set to <c>true</c>, enables testing within the Amazon Ads SDK.</param>
	/// <param name="enableGeoLocation">If set to <c>true</c>, enables geolocation services within the Amazon Ads SDK.</param>
	public static void init(string appkey, bool enableLogging, bool enableTesting, bool enableGeoLocation)
	{	
		plugin = new AndroidJavaClass("com.amazon.unity.AmazonMobileAdsPlugin.AmazonAds");
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The game's current Android activity, handed to the native plugin at initialization.
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("initialize", appkey, "AMAZON_ADS", activity, enableLogging, enableTesting, enableGeoLocation);
	}
		
	/// <summary>
	/// Displays a banner ad using the Amazon Ads SDK.
	/// </summary>
	/// <param name="adsize">The size of the ad to be displayed. This is an enum value representing different banner sizes.</param>
	/// <param name="position">The position on the screen where the ad should be displayed. This is an enum value representing predefined positions.</param>
	/// <param name="x">The x-coordinate for custom positioning of the ad.</param>
	/// <param name="y">The y-coordinate for custom positioning of the ad.</param>
	/// <param name="timeOut">The timeout value.</param>
	public static void showBannerAd(ADSIZE adsize, SCREENPOS position, float x, float y, int timeOut)
	{
		// Casting truncates toward zero, so x = 12.9 sends 12 and -0.5 sends 0. The int casts also
		// pick the Java signature, which CallStatic matches by argument types.
		plugin.CallStatic("showBannerAd", (int)adsize,(int)position,(int)x,(int)y,  timeOut);
	}

	/// <summary>
	/// Displays a banner ad using the Amazon Ads SDK at a predefined position.
	/// </summary>
	/// <param name="adsize">The size of the ad to be displayed. This is an enum value representing different banner sizes.</param>
	/// <param name="position">The position on the screen where the ad should be displayed. This is an enum value representing predefined positions.</param>
	/// <param name="timeOut">The timeout value.</param>
	public static void showBannerAd(ADSIZE adsize, SCREENPOS position, int timeOut)
	{
		// Same native call, with the coordinates fixed at 0, 0.
		plugin.CallStatic("showBannerAd", (int)adsize,(int)position, 0, 0, timeOut);
	}

	/// <summary>
	/// Loads an interstitial ad using the Amazon Ads SDK.
	/// </summary>
	/// <param name="timeOut">The timeout value.</param>
	public static void loadInterstitialAd(int timeOut)
	{
		plugin.CallStatic("loadInterstitialAd", timeOut);
	}

	/// <summary>
	/// Displays an interstitial ad using the Amazon Ads SDK.
	/// </summary>
	public static void showInterstitialAd()
	{
		plugin.CallStatic("showInterstitialAd");
	}

	/// <summary>
	/// Removes ads from the Amazon Ads SDK.
	/// </summary>
	public static void removeAds()
	{
		plugin.CallStatic("removeAds");
	}

	/// <summary>
	/// Sets an advanced option for the Amazon Ads SDK.
	/// </summary>
	/// <param name="Key">The key of the advanced option.</param>
	/// <param name="Value">The value of the advanced option.</param>
	public static void setAdvancedOption(string Key, string Value)
    {
		plugin.CallStatic("setAdvancedOption", Key, Value);
	}

	/// <summary>
	/// Determines whether the Amazon Ads SDK is loading an ad.
	/// </summary>
	/// <returns><c>true</c> if the SDK is loading an ad; otherwise, <c>false</c>.</returns>
	public static bool isLoading()
	{
		// The generic type must match the Java return type for the call to resolve.
		return plugin.CallStatic<bool>("isLoading");
	}

	/// <summary>
	/// Determines whether the Amazon Ads SDK is showing an ad.
	/// </summary>
	/// <returns><c>true</c> if an ad is being shown; otherwise, <c>false</c>.</returns>
	public static bool isShowing()
	{
		return plugin.CallStatic<bool>("isShowing");
	}

	/// <summary>
	/// Gets the timeout value for the Amazon Ads SDK.
	/// </summary>
	/// <returns>The timeout value.</returns>
	public static int getTimeOut()
	{
		return plugin.CallStatic<int>("getTimeOut");
	}

	/// <summary>
	/// Sets the floor price for ads displayed by the Amazon Ads SDK.
	/// </summary>
	/// <param name="floorPrice">The floor price.</param>
	public static void setFloorPrice(long floorPrice)
	{
		// Passed as a Java long; narrowing the parameter would target a different Java signature.
		plugin.CallStatic("setFloorPrice", floorPrice);
	}
}
