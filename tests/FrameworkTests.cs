/*
 * Checks framework behaviour that sits outside the menus: a GameData save survives
 * TestGame.Restart, MapManager.InitMap lays out its grid, a panel tolerates a repeated open and
 * close, TimerManager repeats and disposes timers during an update, and BattleFuncion.GetRandom
 * treats its bounds inclusively. Each test builds its own state through TestGame.Start,
 * EngineDriver.Reset or a new TimerManager, so no test relies on another having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's framework classes and its save file.
public class FrameworkTests
{
    [Fact]
    public void ProgressIsSavedToTheFileAndLoadedBackAfterARestart()
    {
        TestGame.Start();
        GameData data = Singleton<GameData>.Instance;
        data.AddGold(1234);
        data.AddDiamond(30);
        data.AddHero(5);
        data.GetHeroData(5).Level = 3;
        data.GetHeroData(5).SetScore(88);
        data.BattleHeroID = 5;
        data.SetStageStore(302, 150);
        data.SetSkill(101, 2);
        data.SelectSkillList.Add(101);
        data.Chengjiu[0] = 42;
        data.TeachID = 1;
        data.Level = 7;
        data.Save();

        // The start menu's first opening loads the save.
        TestGame.Restart();
        // The instance is looked up again after Restart, so the asserts read what was loaded
        // rather than the object written to above.
        data = Singleton<GameData>.Instance;
        Assert.Equal(1234, data.GetGold());
        Assert.Equal(30, data.GetDiamond());
        // Hero 1 is expected before the added hero 5, so a started game already owns hero 1; stage
        // 301 and skill 100 below are expected the same way.
        Assert.Equal(new[] { 1, 5 }, data.GetMyHeros().Select(h => h.ID));
        Assert.Equal(3, data.GetHeroData(5).Level);
        Assert.Equal(88, data.GetHeroData(5).Score);
        Assert.Equal(5, data.BattleHeroID);
        Assert.Equal(new[] { 301, 302 }, data.StageDataList.Select(s => s.ID));
        Assert.Equal(150, data.GetStageData(302).Score);
        Assert.Equal(2, data.GetSkillData(101).Level);
        Assert.Equal(new[] { 100, 101 }, data.SelectSkillList);
        Assert.Equal(42, data.Chengjiu[0]);
        // Slot 8 is never set directly, yet it is expected to hold the 150 stored for stage 302.
        Assert.Equal(150, data.Chengjiu[8]);
        Assert.Equal(1, data.TeachID);
        Assert.Equal(7, data.Level);
    }

    [Fact]
    public void InitMapBuildsTheDiamondGridOfCubesNamedByTheirCells()
    {
        EngineDriver.Reset();
        Singleton<MapManager>.Instance.InitMap();

        Transform root = GameObject.Find("0_0").transform.parent;
        Assert.Equal(0.01f, root.localScale.x);
        HashSet<string> names = new HashSet<string>();
        for (int i = 0; i < root.childCount; i++)
        {
            Transform cell = root.GetChild(i);
            string[] g = cell.name.Split('_');
            int gx = int.Parse(g[0]), gy = int.Parse(g[1]);
            // Cells 0 <= gy <= gx <= 10; each a half chip (50, 25) across per step on either axis.
            Assert.InRange(gx, 0, 10);
            Assert.InRange(gy, 0, gx);
            // For cell 3_1 the expected local position is (50 * 2, 0, 25 * 4) = (100, 0, 100).
            Assert.Equal(new Vector3(50 * (gx - gy), 0, 25 * (gx + gy)), cell.localPosition);
            names.Add(cell.name);
        }
        // Rows gx = 0 to 10 hold gx + 1 cells each, so 1 + 2 + ... + 11 = 66, and 66 distinct
        // names show that no cell repeats.
        Assert.Equal(66, root.childCount);
        Assert.Equal(66, names.Count);
    }

    [Fact]
    public void OpeningAnOpenPanelKeepsItAndClosingAClosedOneDoesNothing()
    {
        TestGame.Start();
        GushiUI.Instance.Open();
        GameObject panel = GushiUI.Instance.mono.gameObject;
        // A second Open on a panel that is already open must keep the same object instead of
        // creating another.
        GushiUI.Instance.Open();
        Assert.Same(panel, GushiUI.Instance.mono.gameObject);
        Assert.Same(panel, TestGame.Find("GushiUI"));

        GushiUI.Instance.CloseUI();
        GushiUI.Instance.CloseUI();
        // The panel counts as hidden only after a frame has run, even though it was closed twice.
        TestGame.Run(TestGame.Frame);
        Assert.False(TestGame.IsShown("GushiUI"));
    }

    [Fact]
    public void TimersRepeatUntilDisposedAndDisposingInATickIsSafe()
    {
        TimerManager timers = new TimerManager();
        int a = 0, b = 0;
        TimerTickCallback tickB = t => b++;
        TimerTickCallback tickA = null;
        tickA = t =>
        {
            a++;
            // The second tick removes itself and B, which comes after it in the same update.
            if (a == 2)
            {
                timers.Dispose(tickB);
                timers.Dispose(t.onTimerTick);
            }
        };
        timers.Schedule(1f, tickA);
        timers.Schedule(1f, tickB);

        // 0.6 s is short of the 1 s interval, so nothing fires yet; the next five updates bring
        // the total to 3.6 s.
        timers.Update(0.6f);
        Assert.Equal(0, a);
        for (int i = 0; i < 5; i++)
            timers.Update(0.6f);
        Assert.Equal(2, a);
        // A stops at 2 because it disposes itself; B runs once before A's second tick disposes it
        // in the same update.
        Assert.Equal(1, b);
    }

    [Fact]
    public void GetRandomIncludesBothEndsAndGivesMinWhenMaxIsBelowIt()
    {
        BattleFuncion.SetRandomSeed(7);
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
            seen.Add(BattleFuncion.GetRandom(0, 2));
        Assert.Equal(new[] { 0, 1, 2 }, seen.OrderBy(x => x));
        // With the bounds swapped, the minimum argument 5 comes back.
        Assert.Equal(5, BattleFuncion.GetRandom(5, 3));
    }
}
