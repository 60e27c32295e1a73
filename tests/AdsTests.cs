/*
 * Each test starts a fresh game with TestGame.Start, taps UI paths, advances simulated time with
 * TestGame.Run, and reads gold and saved data through the GameData singleton. Rewards are checked
 * only after one more frame has run. TestGame.Restart then shows that a change was stored and not
 * only held in memory. The last test redirects Console.Out to catch the analytics lines that
 * pause, resume and quit write.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Rewarded ads, the gold shop's purchase, pause and quit. (The revive is in BattleTests.)
public class AdsTests
{
    /// <summary>
    /// Fetched from the singleton on each use, not kept, so a read after TestGame.Restart sees
    /// whichever instance is current then.
    /// </summary>
    static GameData Data { get { return Singleton<GameData>.Instance; } }

    [Fact]
    public void GoldAdAddsAndSavesAThousand()
    {
        TestGame.Start();
        int gold = Data.GetGold();
        GoldMovieUI.Instance.Open();
        TestGame.Tap("GoldMovieUI/info/ok");
        // The SDK reports the reward off the main thread; the game hands it to the next frame.
        Assert.Equal(gold, Data.GetGold());
        TestGame.Run(TestGame.Frame);
        Assert.Equal(gold + 1000, Data.GetGold());
        Assert.False(TestGame.IsShown("GoldMovieUI"));
        TestGame.Restart();
        Assert.Equal(gold + 1000, Data.GetGold());
    }

    [Fact]
    public void TheAdUnlocksHeroTen()
    {
        TestGame.Start();
        TestGame.Tap("LoginUI/Grid/gono");
        // Two taps left from the hero shown first land on hero 10; the name check pins that down
        // before the ad is used.
        TestGame.Tap("HeroInfoUI/info/left");
        TestGame.Tap("HeroInfoUI/info/left");
        Assert.Equal(DataManager.Instance.GetHeroConfig(10).Name, TestGame.Label("HeroInfoUI/info/name"));
        Assert.False(Data.BHaveHero(10));
        TestGame.Tap("HeroInfoUI/info/choice");
        TestGame.Run(TestGame.Frame);
        Assert.True(Data.BHaveHero(10));
        Assert.Equal(Language.GetLanguage(Language.jiesuochenggong), TestGame.LastPop());
        Assert.True(TestGame.IsShown("HeroInfoUI/info/up"));
    }

    [Fact]
    public void GoldShopAdPaysAndPurchasesNeedTheStore()
    {
        TestGame.Start();
        TestGame.Tap("LoginUI/Grid/gono");
        TestGame.Tap("MainUI/gold/add");
        int gold = Data.GetGold();
        // Item 99 is the ad offer and pays 1000 a frame later. Items 0 and 1 are paid packs: they
        // fail with the buyfail message and add nothing until SetPaidForTest lets the store
        // succeed.
        TestGame.Tap("BuyGoldUI/info/99/ok");
        TestGame.Run(TestGame.Frame);
        Assert.Equal(gold + 1000, Data.GetGold());

        TestGame.Tap("BuyGoldUI/info/0/ok");
        Assert.Equal(gold + 1000, Data.GetGold());
        Assert.Equal(Language.GetLanguage(Language.buyfail), TestGame.LastPop());

        AppStore.SetPaidForTest(true);
        TestGame.Tap("BuyGoldUI/info/0/ok");
        TestGame.Tap("BuyGoldUI/info/1/ok");
        // The two packs add 60000 together with no frame run between, and each purchase count is
        // written to keychain.txt under its own buytimes key.
        Assert.Equal(gold + 61000, Data.GetGold());
        string keychain = File.ReadAllText(Path.Combine(Application.persistentDataPath, "keychain.txt"));
        Assert.Contains("buytimes6=1", keychain);
        Assert.Contains("buytimes18=1", keychain);
        TestGame.Restart();
        Assert.Equal(gold + 61000, Data.GetGold());
    }

    [Fact]
    public void AFailedLoadIsAskedAgainAfterFourSeconds()
    {
        TestGame.Start();
        int gold = Data.GetGold();
        // The first tap below still pays, so the failed load is the one after the shown ad; the
        // next tap only gets the loading message.
        RewardedAd.FailNextLoadForTest();
        GoldMovieUI.Instance.Open();
        TestGame.Tap("GoldMovieUI/info/ok");
        TestGame.Run(TestGame.Frame);
        Assert.Equal(gold + 1000, Data.GetGold());

        GoldMovieUI.Instance.Open();
        TestGame.Tap("GoldMovieUI/info/ok");
        Assert.Equal(gold + 1000, Data.GetGold());
        Assert.Equal(Language.GetLanguage(Language.shipinjiazaizhong), TestGame.LastPop());
        // 3.5 s is short of the four-second retry, so the tap finds no ad. One more second passes
        // the retry, and the tap after it pays 1000 a frame later.
        TestGame.Run(3.5f);
        TestGame.Tap("GoldMovieUI/info/ok");
        Assert.Equal(gold + 1000, Data.GetGold());
        TestGame.Run(1f);
        TestGame.Tap("GoldMovieUI/info/ok");
        TestGame.Run(TestGame.Frame);
        Assert.Equal(gold + 2000, Data.GetGold());
    }

    [Fact]
    public void PauseInABattleKeepsTheScore_LifeCycleReachesTheAnalytics()
    {
        // Console.Out is swapped for a writer that captures the analytics lines. It is put back in
        // finally, so a failed step does not leave later tests writing into it.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            TestGame.Start();
            TestGame.Tap("LoginUI/Grid/new");
            TestGame.Run(0.3f);
            TestGame.Tap("StageUI/info/Grid/301");
            TestGame.Run(2f);
            Data.AddGold(25);
            EngineDriver.SendApplicationPause(true);
            EngineDriver.SendApplicationPause(false);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Umeng onKillProcess", log.ToString());
        Assert.Contains("Umeng onPause", log.ToString());
        Assert.Contains("Umeng onResume", log.ToString());
        TestGame.Restart();
        Assert.Equal(25, Data.GetStageData(301).Score);
    }
}
