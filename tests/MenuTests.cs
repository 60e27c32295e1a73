/*
 * Drives each menu panel the way a player would: it taps named objects through TestGame, then
 * checks labels, shown state, popped words and GameData. Most tests begin with StartMenu, which
 * dismisses the message box that appears at launch, and end a panel by tapping its close button. A
 * closed panel is removed only at the end of a frame, so checks for a panel's absence go through
 * Shown, which runs a frame first. Several tests call TestGame.Restart to show that settings,
 * heroes and skills are saved and read back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The menu panels, driven through their own buttons from the start menu.
public class MenuTests
{
    /// <summary>
    /// Looked up on every use, so after a Restart it returns the reloaded instance rather than the
    /// one from before.
    /// </summary>
    static GameData Data { get { return Singleton<GameData>.Instance; } }

    // Closed panels go at the end of the frame.
    static bool Shown(string path)
    {
        // Without this frame, a panel that was just closed would still count as shown.
        TestGame.Run(TestGame.Frame);
        return TestGame.IsShown(path);
    }

    static void StartMenu()
    {
        TestGame.Start();
        Assert.True(TestGame.IsShown("LoginUI"));
        // The update message of the licence check; its OK only opens the store page.
        TestGame.Tap("MessageBoxUI/info/ok");
        // The check goes through Shown because the box is removed only at the end of a frame.
        Assert.False(Shown("MessageBoxUI"));
    }

    [Fact]
    public void StartMenuButtonsOpenPanelsThatCloseAgain()
    {
        StartMenu();
        Assert.Equal("新游戏", TestGame.Label("LoginUI/Grid/new"));

        TestGame.Tap("LoginUI/Grid/new");
        // The day-change effect comes first; StageUI appears within 0.3 s, and the effect has
        // closed by 0.7 s.
        Assert.True(TestGame.IsShown("ChangeDayEffectUI"));
        Assert.False(TestGame.IsShown("StageUI"));
        TestGame.Run(0.3f);
        Assert.True(TestGame.IsShown("StageUI"));
        TestGame.Run(0.4f);
        Assert.False(TestGame.IsShown("ChangeDayEffectUI"));
        TestGame.Tap("StageUI/AB/Button");
        Assert.False(Shown("StageUI"));

        string[,] panels = {
            { "LoginUI/Grid/gono", "HeroInfoUI", "HeroInfoUI/AB/Button" },
            { "LoginUI/Grid/skill", "SkillInfoUI", "SkillInfoUI/AB/Button" },
            { "LoginUI/Grid/chengjiu", "ChengjiuUI", "ChengjiuUI/AB/Button" },
            { "LoginUI/info/setting", "GameSetUI", "GameSetUI/info/Button" },
            { "LoginUI/info/book", "GushiUI", "GushiUI/bg" },
        };
        // Each row gives the opening button, the panel and that panel's close control; the loop
        // opens and closes each panel in turn and expects LoginUI to stay up throughout.
        for (int i = 0; i < panels.GetLength(0); i++)
        {
            TestGame.Tap(panels[i, 0]);
            Assert.True(Shown(panels[i, 1]), panels[i, 1]);
            if (panels[i, 1] == "GushiUI")
            {
                Assert.Equal(Language.GetLanguage(1999), TestGame.Label("GushiUI/info/ScrollView/desc"));
                // The story text must be non-empty, so that matching the label is not trivially
                // true.
                Assert.NotEqual("", Language.GetLanguage(1999));
            }
            TestGame.Tap(panels[i, 2]);
            Assert.False(Shown(panels[i, 1]), panels[i, 1]);
        }
        Assert.True(TestGame.IsShown("LoginUI"));
    }

    [Fact]
    public void StageSelect_OpenStartsBattle_LockedPops_ScoreUnlocksNext()
    {
        StartMenu();
        List<HeroConfig> stages = DataManager.Instance.GetStageConfigList();
        HeroConfig second = stages[1];
        // The second stage is expected to be lock type 1, which is unlocked by a score on another
        // stage: Lockvalue names that stage and Lockvalue1 is the score needed.
        Assert.Equal(1, second.Locktype);

        StageUI.Instance.Open();
        TestGame.Tap("StageUI/info/Grid/" + second.Id);
        // Tapping a locked stage pops the not-yet-unlocked word instead of starting a battle, and
        // its tile shows Lockdesc with the lock icon.
        Assert.Equal(Language.GetLanguage(Language.zanweijiesuo), TestGame.LastPop());
        Assert.Equal(second.Lockdesc, TestGame.Label("StageUI/info/Grid/" + second.Id + "/desc"));
        Assert.True(TestGame.IsShown("StageUI/info/Grid/" + second.Id + "/lock"));
        TestGame.Tap("StageUI/AB/Button");
        Assert.False(Shown("StageUI"));

        // A score one short of the lock keeps it; meeting it opens the stage.
        Data.SetStageStore(second.Lockvalue, second.Lockvalue1 - 1);
        StageUI.Instance.Open();
        Assert.True(TestGame.IsShown("StageUI/info/Grid/" + second.Id + "/lock"));
        TestGame.Tap("StageUI/AB/Button");
        // Runs a frame so the closed StageUI is gone before it is opened again.
        Shown("StageUI");
        Data.SetStageStore(second.Lockvalue, second.Lockvalue1);
        StageUI.Instance.Open();
        Assert.False(TestGame.IsShown("StageUI/info/Grid/" + second.Id + "/lock"));
        // Once unlocked, the description switches to the best-record word followed by the stage's
        // own score, which is still 0.
        Assert.Equal(Language.GetLanguage(Language.zuigaojilu) + "0", TestGame.Label("StageUI/info/Grid/" + second.Id + "/desc"));

        TestGame.Tap("StageUI/info/Grid/" + second.Id);
        // An open stage starts its battle, and BattleUI replaces every menu panel.
        Assert.Equal(second.Id, Singleton<BattleLogic>.Instance.CurrentStage);
        Assert.True(Shown("BattleUI"));
        Assert.False(TestGame.IsShown("StageUI"));
        Assert.False(TestGame.IsShown("LoginUI"));
        Assert.False(TestGame.IsShown("MainUI"));
    }

    [Fact]
    public void Heroes()
    {
        StartMenu();
        List<HeroConfig> heroes = DataManager.Instance.GetHeroConfigList();
        Data.AddHero(heroes[1].Id);
        TestGame.Tap("LoginUI/Grid/gono");
        Assert.Equal(heroes[0].Name, TestGame.Label("HeroInfoUI/info/name"));
        // Left from the first hero wraps to the last one, and right from the last wraps back to
        // the first.
        TestGame.Tap("HeroInfoUI/info/left");
        Assert.Equal(heroes[heroes.Count - 1].Name, TestGame.Label("HeroInfoUI/info/name"));
        TestGame.Tap("HeroInfoUI/info/right");
        Assert.Equal(heroes[0].Name, TestGame.Label("HeroInfoUI/info/name"));

        // Short of gold: the message and the gold-for-ad offer.
        TestGame.Tap("HeroInfoUI/info/up");
        // With no gold, the upgrade pops the not-enough-gold word and offers the gold-for-ad
        // panel.
        Assert.Equal(Language.GetLanguage(Language.jinbibuzu), TestGame.LastPop());
        Assert.True(Shown("GoldMovieUI"));
        TestGame.Tap("GoldMovieUI/info/Button");

        int cost = BattleConfig.heroLevelUpGold[1];
        Data.AddGold(cost + 5);
        TestGame.Tap("HeroInfoUI/info/up");
        // Adding cost + 5 and upgrading once leaves exactly the 5 extra.
        Assert.Equal(5, Data.GetGold());
        Assert.Equal("Lv.2", TestGame.Label("HeroInfoUI/info/level"));
        // At Lv.2 the first stat shows its base value plus one step of its per-level gain.
        Assert.Equal((heroes[0].Att_value[0] + heroes[0].Level_att[0]).ToString(), TestGame.Label("HeroInfoUI/info/up/HP/1"));

        // A locked hero (not the ad hero 10).
        HeroConfig locked = heroes.Find(h => h.Id != 10 && !Data.BHaveHero(h.Id));
        while (TestGame.Label("HeroInfoUI/info/name") != locked.Name)
            TestGame.Tap("HeroInfoUI/info/right");
        TestGame.Tap("HeroInfoUI/info/choice");
        // Choosing a hero that is not owned pops the not-unlocked word and leaves the selection as
        // it was.
        Assert.Equal(Language.GetLanguage(Language.weijiesuo), TestGame.LastPop());

        while (TestGame.Label("HeroInfoUI/info/name") != heroes[1].Name)
            TestGame.Tap("HeroInfoUI/info/right");
        TestGame.Tap("HeroInfoUI/info/choice");
        // The label changes to the selected word once an owned hero is chosen.
        Assert.Equal(Language.GetLanguage(Language.yixuanze), TestGame.Label("HeroInfoUI/info/choice/Label"));
        TestGame.Tap("HeroInfoUI/AB/Button");

        TestGame.Restart();
        Assert.Equal(heroes[1].Id, Data.BattleHeroID);
        // Both the chosen battle hero and the upgrade are expected to survive a restart.
        Assert.Equal(2, Data.GetHeroData(heroes[0].Id).Level);
    }

    [Fact]
    public void Skills()
    {
        StartMenu();
        List<HeroConfig> skills = DataManager.Instance.GetSkillConfigList();
        for (int i = 1; i <= 3; i++)
            Data.SetSkill(skills[i].Id, 1);
        // Picks the first skill that has no data and lock type 1, to check later how a locked
        // skill is shown.
        HeroConfig locked = skills.Find(s => Data.GetSkillData(s.Id) == null && s.Locktype == 1);
        TestGame.Tap("LoginUI/Grid/skill");
        // The gold bar's add button shows while the skill panel is open.
        Assert.True(TestGame.IsShown("MainUI/gold/add"));
        string grid = "SkillInfoUI/info/Grid/";

        TestGame.Tap(grid + skills[1].Id);
        TestGame.Tap("SkillInfoUI/info/choice");
        TestGame.Tap(grid + skills[2].Id);
        TestGame.Tap("SkillInfoUI/info/choice");
        Assert.True(TestGame.IsShown(grid + skills[2].Id + "/select"));
        TestGame.Tap(grid + skills[3].Id);
        TestGame.Tap("SkillInfoUI/info/choice");
        // Skills 0, 1 and 2 already fill the three slots, so a fourth is refused with the tip and
        // gets no select mark.
        Assert.Equal(Language.GetLanguage(Language.choiceskilltip), TestGame.LastPop());
        Assert.Equal(3, Data.SelectSkillList.Count);
        Assert.False(TestGame.IsShown(grid + skills[3].Id + "/select"));
        // Unselect the first one.
        TestGame.Tap(grid + skills[0].Id);
        TestGame.Tap("SkillInfoUI/info/choice");
        Assert.Equal(Language.GetLanguage(Language.xuanze), TestGame.Label("SkillInfoUI/info/choice/Label"));
        // Unselecting skills[0] leaves the other two in the order they were chosen.
        Assert.Equal(new List<int> { skills[1].Id, skills[2].Id }, Data.SelectSkillList);

        Data.AddGold(BattleConfig.SkillLevelUpGold[1]);
        TestGame.Tap("SkillInfoUI/info/up");
        // The upgrade uses exactly the Lv.1 price and applies to the skill last tapped, skills[0].
        Assert.Equal(0, Data.GetGold());
        Assert.Equal(2, Data.GetSkillData(skills[0].Id).Level);
        Assert.EndsWith("Lv.2", TestGame.Label("SkillInfoUI/info/name"));

        TestGame.Tap(grid + locked.Id);
        Assert.Equal(locked.Lockdesc, TestGame.Label("SkillInfoUI/info/lockdes"));
        // A locked skill shows its unlock description and hides the choose button.
        Assert.False(TestGame.IsShown("SkillInfoUI/info/choice"));

        TestGame.Tap("SkillInfoUI/AB/Button");
        Assert.False(Shown("MainUI/gold/add"));
        TestGame.Restart();
        // The selection and the upgrade are both expected to come back after a restart.
        Assert.Equal(new List<int> { skills[1].Id, skills[2].Id }, Data.SelectSkillList);
        Assert.Equal(2, Data.GetSkillData(skills[0].Id).Level);
    }

    [Fact]
    public void AchievementsNineEntries_ReachedMasked()
    {
        StartMenu();
        // Setting slot 0 to its limit marks it as reached.
        Data.Chengjiu[0] = Data.ChengjiuLimitNum[0];
        TestGame.Tap("LoginUI/Grid/chengjiu");
        Transform grid = TestGame.Find("ChengjiuUI/bg/Grid").transform;
        Assert.Equal(9, grid.childCount);
        // A reached entry shows its mask and hides its count; the other eight show "count/limit"
        // and their tip text.
        Assert.True(grid.GetChild(0).Find("mask").gameObject.activeSelf);
        Assert.False(grid.GetChild(0).Find("num").gameObject.activeSelf);
        for (int i = 1; i < 9; i++)
        {
            Assert.False(grid.GetChild(i).Find("mask").gameObject.activeSelf);
            Assert.Equal(Data.Chengjiu[i] + "/" + Data.ChengjiuLimitNum[i], grid.GetChild(i).Find("num").GetComponent<UILabel>().text);
            Assert.Equal(Language.GetChengjiuTip(i), grid.GetChild(i).Find("desc").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void SettingsSwitchesKept_LanguageRelabels()
    {
        StartMenu();
        TestGame.Tap("LoginUI/info/setting");
        Assert.Equal(Language.GetLanguage(Language.kaiqi), TestGame.Label("GameSetUI/info/music/Label"));
        AudioSource music = GameObject.Find("AudioTools").GetComponent<AudioSource>();
        // Music starts on, so the AudioTools source is already playing when the settings panel
        // opens.
        Assert.True(music.isPlaying);
        TestGame.Tap("GameSetUI/info/music");
        Assert.False(music.isPlaying);
        TestGame.Tap("GameSetUI/info/sound");
        Assert.Equal(Language.GetLanguage(Language.guangbi), TestGame.Label("GameSetUI/info/music/Label"));
        Assert.Equal(Language.GetLanguage(Language.guangbi), TestGame.Label("GameSetUI/info/sound/Label"));

        TestGame.Restart();
        TestGame.Tap("LoginUI/info/setting");
        // Both switches stay off after a restart, and turning music back on resumes playback
        // without changing the sound switch.
        Assert.Equal(Language.GetLanguage(Language.guangbi), TestGame.Label("GameSetUI/info/music/Label"));
        TestGame.Tap("GameSetUI/info/music");
        Assert.True(GameObject.Find("AudioTools").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Language.GetLanguage(Language.kaiqi), TestGame.Label("GameSetUI/info/music/Label"));
        Assert.Equal(Language.GetLanguage(Language.guangbi), TestGame.Label("GameSetUI/info/sound/Label"));

        // Every language in turn, and round to the first again.
        HeroConfig hero = DataManager.Instance.GetHeroConfig(1);
        // The number of language columns on this entry sets how many taps cycle once through every
        // language.
        int count = DataManager.Instance.GetLanguageConfig(Language.youxishezhi).Lang.Count;
        string[] newGame = { "新游戏", "新遊戲", "New Game" };
        for (int i = 1; i <= count; i++)
        {
            TestGame.Tap("GameSetUI/info/language");
            // Each tap moves to the next type and wraps at the end: with 3 languages, taps 1, 2
            // and 3 give types 2, 3 and 1.
            int type = i % count + 1;
            Assert.Equal(type, Language.Type);
            Assert.Equal(Language.lt[type], TestGame.Label("GameSetUI/info/language/Label"));
            Assert.Equal(newGame[type - 1], TestGame.Label("LoginUI/Grid/new"));
            Assert.Equal(Language.GetLanguage(Language.youxishezhi), TestGame.Label("GameSetUI/info/title"));
            // Config names are expected to follow the current language as well.
            Assert.Equal(Language.GetLanguage(hero.Name_lan_id), hero.Name);
        }
        TestGame.Tap("GameSetUI/info/language");
        TestGame.Restart();
        // One more tap moves from type 1 to type 2, and that choice survives the restart.
        Assert.Equal(2, Language.Type);
        Assert.Equal("新遊戲", TestGame.Label("LoginUI/Grid/new"));
    }

    [Fact]
    public void GoldBarFollowsGold_AddGoldOpensShop()
    {
        StartMenu();
        Assert.Equal("0", TestGame.Label("MainUI/gold/num"));
        Assert.False(TestGame.IsShown("MainUI/gold/add"));
        TestGame.Tap("LoginUI/Grid/gono");
        TestGame.Tap("HeroInfoUI/info/up");
        // Accepting the ad offer adds 1000 gold, which the bar shows after 0.1 s.
        TestGame.Tap("GoldMovieUI/info/ok");
        TestGame.Run(0.1f);
        Assert.Equal("1000", TestGame.Label("MainUI/gold/num"));
        TestGame.Tap("HeroInfoUI/info/up");
        // The bar shows 1000 less the Lv.1 upgrade price straight after the tap.
        Assert.Equal((1000 - BattleConfig.heroLevelUpGold[1]).ToString(), TestGame.Label("MainUI/gold/num"));

        TestGame.Tap("MainUI/gold/add");
        Assert.True(Shown("BuyGoldUI"));
        TestGame.Tap("BuyGoldUI/bg");
        Assert.False(Shown("BuyGoldUI"));
        TestGame.Tap("HeroInfoUI/AB/Button");
        // Closing the hero panel hides the add button again.
        Assert.False(Shown("MainUI/gold/add"));
    }

    [Theory]
    [InlineData("zh-CN", 1, "新游戏")]
    [InlineData("zh-TW", 2, "新遊戲")]
    [InlineData("en-US", 3, "New Game")]
    [InlineData("ja-JP", 3, "New Game")] // no column for it: English
    public void LanguageFromSystemWhenNoneKept(string culture, int type, string newGame)
    {
        var old = System.Globalization.CultureInfo.CurrentUICulture;
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(culture);
        try
        {
            TestGame.Start();
            Assert.Equal(type, Language.Type);
            // Only English uses a single space for EnglishTap; the other languages use an empty
            // string.
            Assert.Equal(type == 3 ? " " : "", Language.EnglishTap);
            Assert.Equal(newGame, TestGame.Label("LoginUI/Grid/new"));
        }
        finally
        {
            // Restored here so that the culture set for this case does not leak into other tests.
            System.Globalization.CultureInfo.CurrentUICulture = old;
        }
    }

    [Fact]
    public void PopsFadeTopTipAndMessageBoxBranches()
    {
        StartMenu();
        PopWordUI.Instance.Pop("a");
        TestGame.Run(1f);
        PopWordUI.Instance.Pop("b", Color.red);
        // "a" is 1 s old when "b" pops, so both words are showing, the newer one last and in red.
        Assert.Equal(2, TestGame.Find("PopWordUI/words").transform.childCount);
        Assert.Equal(Color.red, TestGame.Find("PopWordUI/words").transform.GetChild(1).GetComponent<UILabel>().color);
        TestGame.Run(0.7f);
        Assert.Equal("b", TestGame.LastPop());
        // After 0.7 s more, "a" (now 1.7 s old) is gone while "b" (0.7 s old) remains; another
        // second removes "b" as well.
        Assert.Equal(1, TestGame.Find("PopWordUI/words").transform.childCount);
        TestGame.Run(1f);
        Assert.Equal(0, TestGame.Find("PopWordUI/words").transform.childCount);

        PopWordUI.Instance.ShowTopTip("tip");
        TestGame.Run(1.5f);
        PopWordUI.Instance.ShowTopTip("tip2");
        TestGame.Run(1.5f);
        // The second tip restarts the timer, so 1.5 s after it the tip still shows the new text,
        // and 0.6 s later it has gone.
        Assert.Equal("tip2", TestGame.Label("PopWordUI/top/Label"));
        Assert.True(TestGame.IsShown("PopWordUI/top"));
        TestGame.Run(0.6f);
        Assert.False(TestGame.IsShown("PopWordUI/top"));

        var answers = new List<bool>();
        MessageBoxUI.Instance.OpenMassageConfim("?", b => answers.Add(b));
        Assert.True(TestGame.IsShown("MessageBoxUI/info/cancel"));
        TestGame.Tap("MessageBoxUI/info/cancel");
        MessageBoxUI.Instance.OpenMassageConfim("?", b => answers.Add(b));
        TestGame.Tap("MessageBoxUI/info/ok");
        // Cancel answers false and OK answers true, each through the callback given to that
        // opening.
        Assert.Equal(new List<bool> { false, true }, answers);
        Assert.False(Shown("MessageBoxUI"));
        MessageBoxUI.Instance.OpenMassageTip("!", () => answers.Add(true));
        // A plain tip box has no cancel button.
        Assert.False(TestGame.IsShown("MessageBoxUI/info/cancel"));
    }
}
