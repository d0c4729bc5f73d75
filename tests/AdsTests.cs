/*
 * Drives the AmazonAds wrapper and the PMFANBinding rewarded-video calls through their stubbed
 * plugins, and checks the events that come back through the static delegates of AmazonAdListener
 * and FANProvider. Plugin callbacks wait on the MainLoop queue, so each test reads its events only
 * after Host.RunFrames. The delegates are static, and AddToScene skips a name already present, so
 * the scene objects and any delegate a test does not reset carry over into the next test.
 */
using System.Collections.Generic;
using AudienceNetwork;
using Xunit;
using Plugin = com.amazon.unity.AmazonMobileAdsPlugin.AmazonAds;

public class AdsTests
{
    public AdsTests()
    {
        Host.AddToScene<AmazonAdListener>("AmazonAdListener");
        Host.AddToScene<FANProvider>("FANProvider");
    }

    [Fact]
    public void BannerReachesThePluginAndItsEventsReachTheDelegates()
    {
        List<string> events = new List<string>();
        AmazonAdListener.BannerAdLoaded = message => events.Add("loaded " + message);
        AmazonAdListener.BannerFailedToLoadAd = message => events.Add("failed " + message);
        AmazonAdListener.BannerAdDismissed = message => events.Add("dismissed " + message);

        // The first banner is asked for before any app key is set, so it is expected to fail.
        // Initialising again with a key lets the second banner load.
        AmazonAds.init("", false, true, false);
        AmazonAds.showBannerAd(AmazonAds.ADSIZE.SIZE_320x50, AmazonAds.SCREENPOS.BOTTOM_CENTER, 30);
        AmazonAds.init("app-key", true, true, false);
        AmazonAds.showBannerAd(AmazonAds.ADSIZE.SIZE_300x250, AmazonAds.SCREENPOS.CUSTOM, 12.9f, -0.5f, 45);
        // Nothing arrives during the calls themselves: both results wait in the queue until frames
        // are run.
        Assert.Empty(events);
        Host.RunFrames();

        // The failure comes first, in call order, and the plugin reports size and position as
        // numbers. The custom offsets 12.9 and -0.5 come out as x=12 and y=0, whole parts only.
        Assert.Equal(new[] { "failed size=4 position=6 x=0 y=0 error=no app key", "loaded size=2 position=10 x=12 y=0" }, events);
        Assert.True(AmazonAds.isShowing());
        Assert.Equal(45, AmazonAds.getTimeOut());

        AmazonAds.removeAds();
        Host.RunFrames();
        Assert.False(AmazonAds.isShowing());
        Assert.Equal("dismissed banner", events[2]);
    }

    [Fact]
    public void InterstitialLoadsThenShows()
    {
        List<string> events = new List<string>();
        AmazonAdListener.InterstitialAdLoaded = message => events.Add("loaded");
        AmazonAdListener.InterstitialAdExpanded = message => events.Add("expanded");
        AmazonAdListener.InterstitialFailedToLoadAd = message => events.Add("failed");
        AmazonAds.init("app-key", false, false, false);

        AmazonAds.showInterstitialAd();
        AmazonAds.loadInterstitialAd(20);
        Assert.True(AmazonAds.isLoading());
        Host.RunFrames();
        Assert.False(AmazonAds.isLoading());
        AmazonAds.showInterstitialAd();
        Host.RunFrames();

        Assert.Equal(new[] { "failed", "loaded", "expanded" }, events);
        Assert.True(AmazonAds.isShowing());
        Assert.Equal(20, AmazonAds.getTimeOut());
    }

    [Fact]
    public void OptionAndFloorPriceReachThePlugin()
    {
        AmazonAds.init("app-key", false, false, false);
        AmazonAds.setAdvancedOption("ec", "18");
        AmazonAds.setFloorPrice(150L);

        // These are checked straight away without running frames, so the option and the floor
        // price are expected to reach the plugin during the calls.
        Assert.Equal("18", Plugin.Options["ec"]);
        Assert.Equal(150L, Plugin.FloorPrice);
    }

    [Fact]
    public void RewardedVideoCachesShowsAndReportsToFANProvider()
    {
        List<string> events = new List<string>();
        FANProvider.OnVideoDidLoad = placement => events.Add("load " + placement);
        FANProvider.OnVideoWillLogImpression = placement => events.Add("impression " + placement);
        FANProvider.OnVideoDidComplete = placement => events.Add("complete " + placement);
        FANProvider.OnVideoDidClose = placement => events.Add("close " + placement);

        PMFANBinding.CacheVideo("reward_1");
        Assert.False(PMFANBinding.IsVideoReady("reward_1"));
        Host.RunFrames();
        Assert.True(PMFANBinding.IsVideoReady("reward_1"));
        PMFANBinding.ShowVideo("reward_1");
        Host.RunFrames();

        Assert.Equal(new[] { "load reward_1", "impression reward_1", "complete reward_1", "close reward_1" }, events);
        // Showing a video uses it up, so it is no longer ready afterwards.
        Assert.False(PMFANBinding.IsVideoReady("reward_1"));
        Assert.Equal("4.99.3", SdkVersion.Build);
    }

    [Fact]
    public void RewardedVideoFailsForAnEmptyPlacementAndNeverCachedOnesDoNothing()
    {
        List<string> events = new List<string>();
        FANProvider.OnVideoDidFail = placement => events.Add("fail " + placement);
        FANProvider.OnVideoWillLogImpression = placement => events.Add("impression " + placement);

        // An empty placement is expected to fail and is reported with its empty name, hence the
        // lone trailing space in "fail ". Showing a placement that was never cached produces no
        // event at all.
        PMFANBinding.CacheVideo("");
        PMFANBinding.ShowVideo("never_cached");
        Host.RunFrames();

        Assert.Equal(new[] { "fail " }, events);
        Assert.False(PMFANBinding.IsVideoReady(""));
        Assert.False(PMFANBinding.IsVideoReady("never_cached"));
    }
}
