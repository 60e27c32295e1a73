/*
 * Drives battles through the same taps a player makes and checks hero HP, attack, gold, cooldown
 * labels and board contents. Battle starts a fresh game, enters stage 301 and waits for the choice
 * state. EmptyBoard then fills all ten slots with empty cards, and Put swaps single slots, either
 * through BattleLogic.ChangeCard or by editing the private cardList by reflection. Slots 1 to 5
 * are the bottom row, slot n + 5 sits above slot n, and the hero starts on slot 3. The static put
 * set records each card a test placed, so Pick can keep the game's random cards out of a picked
 * column.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Battles reached as the stage select does; boards set up with BattleLogic.ChangeCard
// (cards ChangeCard cannot make are put in the board's list directly).
public class BattleTests
{
    /// <summary>
    /// These are read afresh on each use rather than cached, so after a new Battle they point at
    /// whatever instances are current.
    /// </summary>
    static BattleLogic B { get { return Singleton<BattleLogic>.Instance; } }
    static GameData Data { get { return Singleton<GameData>.Instance; } }
    static BHero Hero { get { return B.hero; } }

    // New game -> stage select -> the open stage 301; choice opens after 1 s (1.5 s with the tutorial).
    static void Battle(int hero = 1, bool teach = false, Action setup = null)
    {
        // put is static and outlives each battle, so it is emptied here to hold only this battle's
        // cards.
        put.Clear();
        TestGame.Start();
        // Closes the message box that opens on each start; the same tap follows TestGame.Restart
        // further down.
        TestGame.Tap("MessageBoxUI/info/ok");
        // TeachID 1 keeps the tutorial out of the battle. With teach, the fresh value is left in
        // place, and the first test sees TeachUI open.
        if (!teach) Data.TeachID = 1;
        Data.AddHero(hero);
        Data.BattleHeroID = hero;
        // setup runs after the hero is chosen and before the stage is entered, so the levels and
        // skill choices it sets are in force when the battle builds the hero and the skill bar.
        if (setup != null) setup();
        TestGame.Tap("LoginUI/Grid/new");
        TestGame.Run(0.3f);
        TestGame.Tap("StageUI/info/Grid/301");
        TestGame.Run(2f);
        Assert.Equal(EBattleState.EBattle_choice, B.battleState);
    }

    // A board of empty cards, so nothing but the cards a test puts acts.
    static void EmptyBoard()
    {
        // Slots 1 to 10 each get an empty card of value 5. Every slot then holds a card the test
        // placed, and Put<T> always finds an old card to remove.
        for (int i = 1; i <= 10; i++) Put(i, ECardType.ECard_null, 5);
    }

    static List<CardBase> Cards
    {
        // Reads BattleLogic's private cardList by reflection and returns the live list, so the
        // Remove and Add in Put<T> change the board itself; renaming the field breaks every test
        // here.
        get { return (List<CardBase>)typeof(BattleLogic).GetField("cardList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(B); }
    }

    /// <summary>
    /// Gives the first card whose Pos is slot, or null when none is there.
    /// </summary>
    static CardBase At(int slot) { return Cards.Find(c => c.Pos == slot); }

    // The cards a test put; the game's own new cards only ever enter at the top of the picked column.
    static HashSet<CardBase> put = new HashSet<CardBase>();

    static CardBase Put(int slot, ECardType kind, int att, int id = 0)
    {
        // Looked up before ChangeCard, since afterwards At(slot) could find the new card instead;
        // the old card is finished only once its replacement exists.
        CardBase old = At(slot);
        CardBase c = B.ChangeCard(slot, kind, null, id);
        if (old != null) old.finish();
        put.Add(c);
        c.ReSetAtt(att);
        c.RefreshInfo();
        return c;
    }

    static T Put<T>(int slot, Func<int, T> make, int att) where T : CardBase
    {
        // Needs a card already at slot, as old.finish() is called on it unchecked; EmptyBoard
        // guarantees one. Unlike the other Put, Att is set directly and the card is added to
        // cardList by hand.
        CardBase old = At(slot);
        Cards.Remove(old);
        old.finish();
        T c = make(slot);
        c.Att = att;
        put.Add(c);
        Cards.Add(c);
        return c;
    }

    /// <summary>
    /// Calls the click delegate at once with no frame run, so what happens on the tap itself can be
    /// checked before the round plays out.
    /// </summary>
    static void Tap(GameObject go) { UIEventListener.Get(go).onClick(go); }

    // Picks the card at slot and lets the board settle back to choice; an empty card is put above a
    // bottom pick unless the test put one there, so only known cards drop in.
    static void Pick(int slot)
    {
        // For example, Pick(3) first checks slot 8: a card the game dropped there becomes an empty
        // card of value 5 before the tap. A top-row pick adds none, since nothing sits above it.
        if (slot <= 5 && !put.Contains(At(slot + 5))) Put(slot + 5, ECardType.ECard_null, 5);
        Tap(At(slot).cardobj);
        // Two seconds cover the move and the round; the assertion fails if the board is still busy
        // or the battle has ended.
        TestGame.Run(2f);
        Assert.Equal(EBattleState.EBattle_choice, B.battleState);
    }

    static void Press(int slot)
    {
        GameObject go = At(slot).cardobj;
        // The press is held across 1.1 s of frames before the release, the hold that the
        // long-press checks below rely on.
        UIEventListener.Get(go).onPress(go, true);
        TestGame.Run(1.1f);
        UIEventListener.Get(go).onPress(go, false);
    }

    /// <summary>
    /// Reads the cooldown label of a skill on the bar; the tests read "" as ready.
    /// </summary>
    static string Cd(int skill) { return TestGame.Label("BattleUI/skill/" + skill + "/cd"); }

    static void TapSkill(string path)
    {
        TestGame.Tap("BattleUI/" + path);
        TestGame.Run(2f);
    }

    [Fact]
    public void BattleStartsWithTenCardsTheHeroTheSkillsAndTheTutorialOnce()
    {
        // Level 3 is two levels over the first, so the hero has 20 + 2 × 2 = 24 HP.
        Battle(1, true, () => Data.GetHeroData(1).Level = 3);
        Assert.Equal(10, Cards.Count);
        for (int i = 1; i <= 10; i++) Assert.True(At(i).cardobj.activeSelf);
        Assert.Equal(3, B.heroPos);
        Assert.Equal(B.GetCardPosition(3).x, TestGame.Find("BattleUI/hero").transform.localPosition.x);
        // 20 HP, 2 more a level.
        Assert.Equal(24, Hero.HP);
        Assert.Equal("24/24", TestGame.Label("BattleUI/hero/info/hp"));
        Assert.True(TestGame.IsShown("BattleUI/skill/100"));
        Assert.False(TestGame.IsShown("BattleUI/skill/item"));

        Assert.True(TestGame.IsShown("TeachUI"));
        // Taps next through every page, checking each title and text against the tutorial tables
        // in order.
        for (int i = 0; i < Language.teachTitle.Length; i++)
        {
            Assert.Equal(Language.GetLanguage(Language.teachTitle[i]), TestGame.Label("TeachUI/title"));
            Assert.Equal(Language.GetLanguage(Language.teachinfo[i]), TestGame.Label("TeachUI/info"));
            TestGame.Tap("TeachUI/next");
        }
        TestGame.Run(0.1f);
        Assert.False(TestGame.IsShown("TeachUI"));

        // The tutorial step is saved: a later start's battle has none.
        TestGame.Restart();
        TestGame.Tap("MessageBoxUI/info/ok");
        TestGame.Tap("LoginUI/Grid/new");
        TestGame.Run(0.3f);
        TestGame.Tap("StageUI/info/Grid/301");
        TestGame.Run(2f);
        Assert.True(TestGame.IsShown("BattleUI"));
        Assert.False(TestGame.IsShown("TeachUI"));
        Assert.Equal(EBattleState.EBattle_choice, B.battleState);
    }

    [Fact]
    public void PickingInReachMovesTheHeroDropsTheColumnRefillsAndRunsTheRound()
    {
        Battle();
        EmptyBoard();
        CardBase far = At(1);
        // Slot 1 is two slots from the hero on 3 and out of reach: the tap shows the tip marking
        // slots 2 and 4 and moves nothing.
        Tap(far.cardobj);
        Assert.True(TestGame.IsShown("BattleUI/tip"));
        Assert.False(TestGame.IsShown("BattleUI/tip/1"));
        Assert.True(TestGame.IsShown("BattleUI/tip/2") && TestGame.IsShown("BattleUI/tip/4"));
        TestGame.Run(1.1f);
        Assert.False(TestGame.IsShown("BattleUI/tip"));
        Assert.Same(far, At(1));
        Assert.Equal(3, B.heroPos);

        Put(4, ECardType.ECard_monster, 2, 605); // killed unarmed, it poisons the hero
        // Slot 9's card, placed by EmptyBoard, is the one that drops into slot 4 when slot 4 is
        // picked.
        CardBase above = At(9);
        Put(6, ECardType.ECard_gold, 3);
        Put(7, ECardType.ECard_gold, 4);
        Put(8, ECardType.ECard_gold, 5);
        Zhadan bomb = (Zhadan)Put(10, ECardType.ECard_zhadan, 5);
        Jianci spikes = Put(1, p => new Jianci(p), 5);
        spikes.faceType = EFaceType.EFace_right;
        Penhuoqi flamer = Put(5, p => new Penhuoqi(p), 5);
        flamer.faceType = EFaceType.EFace_left;

        // The hero steps to 4 and fights the toad unarmed for 2. The empty card from 9 falls into
        // 4, a new card fills 9, and the gold on 6 to 8 merges.
        Pick(4);
        Assert.Equal(4, B.heroPos);
        Assert.Equal(B.GetCardPosition(4).x, TestGame.Find("BattleUI/hero").transform.localPosition.x);
        Assert.Same(above, At(4));
        Assert.Equal("4", above.cardobj.name);
        Assert.NotSame(above, At(9));
        Assert.Equal(10, Cards.Count);
        // Three gold in a row became gems of twice their value.
        Assert.Equal(ECardType.ECard_hongbaoshi, At(6).cardType);
        // Each gem doubles its gold: slot 6 held 3, so 3 × 2 = 6.
        Assert.Equal(6, At(6).Att);
        Assert.Equal(ECardType.ECard_hongbaoshi, At(7).cardType);
        // The round: poison took 1, the spikes and the flamer turned, the bomb counted down.
        Assert.Equal(20 - 2 - 1, Hero.HP);
        Assert.Equal(EFaceType.EFace_down, spikes.faceType);
        Assert.Equal(EFaceType.EFace_up, flamer.faceType);
        // The bomb's label shows one dot per remaining count, so a CD of 4 shows four dots.
        Assert.Equal(4, bomb.CD);
        Assert.Equal("....", bomb.cardobj.transform.Find("info/cd").GetComponent<UILabel>().text);

        Pick(4);
        // 17 - 1 = 16: only the poison hurts, since the card picked is the empty one that dropped
        // from 9.
        Assert.Equal(16, Hero.HP);
    }

    [Fact]
    public void MonstersUnarmedAndArmed_WeaponsTakenOrRefused()
    {
        Battle();
        EmptyBoard();
        int kills = Data.Chengjiu[0];
        // Monster 600 leaves no poison, so HP stays at 20 - 5 = 15 through the picks below.
        Put(3, ECardType.ECard_monster, 5, 600);
        Pick(3);
        Assert.Equal(15, Hero.HP);
        Assert.Equal(kills + 1, Data.Chengjiu[0]);
        Assert.Equal(ECardType.ECard_null, At(3).cardType);

        Put(3, ECardType.ECard_weapon, 6, 400);
        Pick(3);
        Assert.Equal(6, Hero.Att);
        Assert.Equal("6", TestGame.Label("BattleUI/hero/info/att"));
        Assert.True(TestGame.IsShown("BattleUI/hero/info/weapon"));
        Assert.True(TestGame.Find("BattleUI/bottom/sell").GetComponent<UIButton>().isEnabled);

        // A weaker weapon is refused but used up; a stronger one is taken.
        CardBase weak = Put(3, ECardType.ECard_weapon, 4, 401);
        Pick(3);
        // The 4 is below the held 6, so Att stays 6 and the type stays that of weapon 400, yet the
        // card still leaves the board.
        Assert.Equal(6, Hero.Att);
        Assert.Equal(EWeaponType.EWeaponType_jian_normal, Hero.weapon.WeaponType);
        Assert.DoesNotContain(weak, Cards);

        // Armed: the monster's HP comes off the weapon; it leaves gold.
        Put(3, ECardType.ECard_monster, 4, 600);
        Pick(3);
        // The armed hero pays with the weapon: 6 - 4 = 2, and HP is untouched.
        Assert.Equal(2, Hero.Att);
        Assert.Equal(15, Hero.HP);
        Assert.Equal(ECardType.ECard_gold, At(3).cardType);

        // A monster stronger than the weapon takes it all and keeps the rest.
        Put(3, ECardType.ECard_monster, 5, 600);
        Pick(3);
        // Against the 5, the 2 left runs out: the weapon goes, and the monster stays on slot 3
        // with 5 - 2 = 3.
        Assert.Equal(0, Hero.Att);
        Assert.Null(Hero.weapon);
        Assert.Equal(3, At(3).Att);
        Assert.False(TestGame.IsShown("BattleUI/hero/info/weapon"));
        Assert.False(TestGame.Find("BattleUI/bottom/sell").GetComponent<UIButton>().isEnabled);

        Put(3, ECardType.ECard_weapon, 9, 401);
        // With no weapon held, weapon 401 is taken this time, as magic_red with Att 9.
        Pick(3);
        Assert.Equal(9, Hero.Att);
        Assert.Equal(EWeaponType.EWeaponType_magic_red, Hero.weapon.WeaponType);
        // The shield is always taken.
        Put(3, ECardType.ECard_weapon, 1, 410);
        Pick(3);
        Assert.Equal(EWeaponType.EWeaponType_dunpai, Hero.weapon.WeaponType);
    }

    [Fact]
    public void GoldGemsCureAndPoison()
    {
        Battle();
        EmptyBoard();
        int gold = Data.GetGold();
        // Skill 100 starts at 12. Gold takes 1 off it per pick (12 to 11) and a gem takes 3 (11 to
        // 8).
        Assert.Equal("12", Cd(100));
        Put(3, ECardType.ECard_gold, 4);
        Pick(3);
        Assert.Equal(gold + 4, Data.GetGold());
        // The AT label shows the gold gained this battle: 4, then 4 + 7 = 11.
        Assert.Equal("4", TestGame.Label("BattleUI/AT/Label"));
        Assert.Equal("11", Cd(100));
        Put(3, ECardType.ECard_hongbaoshi, 7);
        Pick(3);
        Assert.Equal(gold + 11, Data.GetGold());
        Assert.Equal("11", TestGame.Label("BattleUI/AT/Label"));
        Assert.Equal("8", Cd(100));

        Put(3, ECardType.ECard_poison_decHP, 5);
        Pick(3);
        Assert.Equal(15, Hero.HP);
        // Poison never kills.
        Put(3, ECardType.ECard_poison_decHP, 30);
        // 30 from 15 would go below zero, so the hero is left at 1.
        Pick(3);
        Assert.Equal(1, Hero.HP);
        Put(3, ECardType.ECard_cure_addHP, 6);
        Pick(3);
        Assert.Equal(7, Hero.HP);
        // Cure stops at the maximum: 7 + 30 ends at 20.
        Put(3, ECardType.ECard_cure_addHP, 30);
        Pick(3);
        Assert.Equal(20, Hero.HP);

        // Poisoned by a toad killed unarmed: 1 a round, never the last; a cure ends it.
        Put(3, ECardType.ECard_monster, 17, 605);
        // Unarmed against 17, the hero drops from 20 to 3, and that round's poison takes 1 more:
        // 2.
        Pick(3);
        Assert.Equal(2, Hero.HP);
        // The effect holder has one child while the poison lasts and none once it is cured.
        Assert.Equal(1, TestGame.Find("BattleUI/hero/effect").transform.childCount);
        Pick(3);
        Pick(3);
        // Two more rounds: 2 to 1, then held at 1.
        Assert.Equal(1, Hero.HP);
        Put(3, ECardType.ECard_cure_addHP, 5);
        Pick(3);
        // 1 + 5 = 6, and the next round costs nothing.
        Assert.Equal(6, Hero.HP);
        Assert.Equal(0, TestGame.Find("BattleUI/hero/effect").transform.childCount);
        Pick(3);
        Assert.Equal(6, Hero.HP);
    }

    [Fact]
    public void SpikesTrapAndFlamerHurtByTheirFacing()
    {
        Battle();
        EmptyBoard();
        Jianci j = Put(3, p => new Jianci(p), 4);
        j.outType = EOutType.EOut_1;
        j.faceType = EFaceType.EFace_up;
        // EOut_1 facing up misses the hero; facing down it hits for 4 (20 to 16). EOut_2 facing
        // left still hits: 16 - 3 = 13.
        Pick(3);
        Assert.Equal(20, Hero.HP);
        j = Put(3, p => new Jianci(p), 4);
        j.outType = EOutType.EOut_1;
        j.faceType = EFaceType.EFace_down;
        Pick(3);
        Assert.Equal(16, Hero.HP);
        j = Put(3, p => new Jianci(p), 3);
        j.outType = EOutType.EOut_2;
        j.faceType = EFaceType.EFace_left;
        Pick(3);
        Assert.Equal(13, Hero.HP);

        Xianjin trap = Put(3, p => new Xianjin(p), 3);
        // A trap with Bshow false does nothing; a shown one hits for 3, 13 to 10.
        trap.Bshow = false;
        Pick(3);
        Assert.Equal(13, Hero.HP);
        Put(3, p => new Xianjin(p), 3);
        Pick(3);
        Assert.Equal(10, Hero.HP);

        // Sideways jets miss the hero and hit both neighbours.
        Penhuoqi f = Put(3, p => new Penhuoqi(p), 4);
        f.faceType = EFaceType.EFace_left;
        CardBase left = Put(2, ECardType.ECard_monster, 9, 600);
        CardBase right = Put(4, ECardType.ECard_monster, 9, 600);
        // Each neighbour loses the flamer's 4: 9 - 4 = 5.
        Pick(3);
        Assert.Equal(10, Hero.HP);
        Assert.Equal(5, left.Att);
        Assert.Equal(5, right.Att);
        // Up and down: the hero burns and the card above is hit.
        f = Put(3, p => new Penhuoqi(p), 4);
        f.faceType = EFaceType.EFace_up;
        CardBase up = Put(8, ECardType.ECard_monster, 9, 600);
        // The burn is checked straight after the tap, before any time runs: the hero goes 10 - 4 =
        // 6 and slot 8 goes 9 - 4 = 5.
        Tap(f.cardobj);
        Assert.Equal(6, Hero.HP);
        Assert.Equal(5, up.Att);
        TestGame.Run(2f);
    }

    [Fact]
    public void BombAndDynamiteGoOff_DynamiteHitsOnce()
    {
        Battle();
        EmptyBoard();
        Zhadan bomb = (Zhadan)Put(3, ECardType.ECard_zhadan, 4);
        // CD 1 makes the bomb go off in the round of this pick.
        bomb.CD = 1;
        CardBase[] near = { Put(2, ECardType.ECard_monster, 9, 600), Put(4, ECardType.ECard_monster, 9, 600), Put(8, ECardType.ECard_monster, 9, 600) };
        CardBase across = Put(7, ECardType.ECard_monster, 9, 600);
        // Picking the bomb itself is a turn that leaves it in place.
        Pick(3);
        // The bomb's 4 hits the hero (20 to 16) and the cards beside and above it (9 to 5); slot
        // 7, diagonal to it, stays at 9.
        Assert.Equal(16, Hero.HP);
        foreach (CardBase c in near) Assert.Equal(5, c.Att);
        Assert.Equal(9, across.Att);
        Assert.NotEqual(ECardType.ECard_zhadan, At(3).cardType);

        EmptyBoard();
        Zhayao yao = Put(3, p => new Zhayao(p), 4);
        yao.CD = 1;
        CardBase top = Put(8, ECardType.ECard_monster, 9, 600);
        CardBase side = Put(4, ECardType.ECard_monster, 9, 600);
        // Dynamite hits only along its column: slot 8 goes from 9 to 5, slot 4 keeps 9, and the
        // hero goes from 16 to 12.
        Pick(3);
        Assert.Equal(5, top.Att);
        Assert.Equal(9, side.Att);
        Assert.Equal(12, Hero.HP);

        // From the top row it hits the card below and the hero under that column.
        EmptyBoard();
        Zhadan pass = (Zhadan)Put(3, ECardType.ECard_zhadan, 4); // picking a bomb is a turn
        yao = Put(8, p => new Zhayao(p), 3);
        yao.CD = 1;
        // The dynamite's 3 hits the bomb on 3 once (4 to 1) and the hero once (12 to 9).
        Pick(3);
        Assert.Equal(1, pass.Att);
        Assert.Equal(9, Hero.HP);
    }

    [Fact]
    public void BoxesShufflePortalGoldMine()
    {
        Battle();
        EmptyBoard();
        int boxes = Data.Chengjiu[5];
        // Chengjiu[5] counts opened boxes; what a box leaves is random, so only the set of
        // possible outcomes is checked.
        Put(3, ECardType.ECard_goodBox, 5);
        Pick(3);
        Assert.Contains(At(3).cardType, new[] { ECardType.ECard_gold, ECardType.ECard_cure_addHP });
        Assert.Equal(boxes + 1, Data.Chengjiu[5]);
        Put(3, p => new BoxBad(p), 5);
        Pick(3);
        Assert.Contains(At(3).cardType, new[] { ECardType.ECard_monster, ECardType.ECard_poison_decHP });
        if (At(3).cardType == ECardType.ECard_monster) Assert.InRange(At(3).ID, 600, 603);

        // Shuffle: the nine others change places, the board stays full.
        EmptyBoard();
        Put(3, p => new Xipai(p), 5);
        var before = new Dictionary<CardBase, int>();
        // The positions of the nine other cards are kept, to show that at least one moved yet
        // stayed on the board.
        foreach (CardBase c in Cards) if (c.Pos != 3) before[c] = c.Pos;
        Pick(3);
        Assert.Equal(10, Cards.Count);
        for (int i = 1; i <= 10; i++) Assert.NotNull(At(i));
        Assert.Contains(before, kv => kv.Key.Pos != kv.Value && Cards.Contains(kv.Key));

        // Portal: a new room of good boxes or of one kind of monster.
        Put(3, p => new ChuanSongMen(p), 5);
        Pick(3);
        Assert.Equal(10, Cards.Count);
        // The room is random, so both outcomes pass: all good boxes, or ten monsters sharing one
        // ID from 600, 601 and 617.
        if (At(1).cardType == ECardType.ECard_goodBox)
            Assert.All(Cards, c => Assert.Equal(ECardType.ECard_goodBox, c.cardType));
        else
        {
            Assert.Contains(At(1).ID, new[] { 600, 601, 617 });
            Assert.All(Cards, c => Assert.Equal(At(1).ID, c.ID));
        }

        // Gold mine: three diggings, then gone.
        EmptyBoard();
        JinKuang mine = Put(3, p => new JinKuang(p), 5);
        // Each digging pays 5 to 10 gold; the mine stays on slot 3 after the first two and is gone
        // after the third.
        for (int i = 1; i <= 3; i++)
        {
            int g = Data.GetGold();
            Pick(3);
            Assert.InRange(Data.GetGold() - g, 5, 10);
            Assert.Equal(i < 3, At(3) == mine);
        }
    }

    [Fact]
    public void SkillCardsHeldAndPlayed()
    {
        Battle();
        EmptyBoard();
        Put(3, p => new CardSkill(517, p), 5);
        // Picking the skill card holds it on the bar instead of using it.
        Pick(3);
        Assert.True(TestGame.IsShown("BattleUI/cardskilllist/517"));
        Monster weak = (Monster)Put(1, ECardType.ECard_monster, 1, 600);
        Monster strong = (Monster)Put(2, ECardType.ECard_monster, 8, 600);
        int used = Data.Chengjiu[4];
        // 517 poisons the monster of 8 but not the one of 1, and Chengjiu[4] counts one use.
        TapSkill("cardskilllist/517");
        Assert.Equal(EAiState.AState_poison, strong.State);
        Assert.Equal(EAiState.AState_noraml, weak.State);
        Assert.Equal(used + 1, Data.Chengjiu[4]);
        // 0.1 s lets the used card leave the bar.
        TestGame.Run(0.1f);
        Assert.False(TestGame.IsShown("BattleUI/cardskilllist/517"));

        // 516: the strongest monster becomes a sheep of 1.
        Put(8, ECardType.ECard_monster, 15, 600);
        // AddCardSkill gives the hero a held card without one on the board; the 15 on slot 8 is
        // the strongest monster there.
        B.AddCardSkill(516, null);
        TapSkill("cardskilllist/516");
        Assert.Equal(623, At(8).ID);
        Assert.Equal(1, At(8).Att);

        // 518 heals to full.
        Put(3, ECardType.ECard_poison_decHP, 9);
        // The poison of 9 takes the hero from 20 to 11, and 518 brings it back to 20.
        Pick(3);
        B.AddCardSkill(518, null);
        TapSkill("cardskilllist/518");
        Assert.Equal(20, Hero.HP);

        // 519 strikes two monsters; 520 turns two cards into gold.
        EmptyBoard();
        CardBase[] two = { Put(6, ECardType.ECard_monster, 5, 600), Put(9, ECardType.ECard_monster, 5, 600) };
        B.AddCardSkill(519, null);
        TapSkill("cardskilllist/519");
        Assert.All(two, c => Assert.DoesNotContain(c, Cards));
        EmptyBoard();
        B.AddCardSkill(520, null);
        TapSkill("cardskilllist/520");
        Assert.Equal(2, Cards.FindAll(c => c.cardType == ECardType.ECard_gold).Count);

        // At most three are held.
        for (int i = 0; i < 4; i++) B.AddCardSkill(518, null);
        // One child of the list is not a held card, so childCount - 1 is the count; four adds
        // still leave three held.
        Assert.Equal(3, TestGame.Find("BattleUI/cardskilllist").transform.childCount - 1);
    }

    static int HeroOf(EHeroSkillType kind)
    {
        // Gives the Id of the first hero config whose Skill_type matches kind.
        return DataManager.Instance.GetHeroConfigList().Find(c => c.Skill_type == (int)kind).Id;
    }

    [Fact]
    public void HeroKinds_DaozeiLierenTieJiang()
    {
        // Daozei opens far boxes; the plain hero cannot reach them.
        Battle(HeroOf(EHeroSkillType.EHSkill_Daozei));
        EmptyBoard();
        Put(10, ECardType.ECard_goodBox, 5);
        Pick(10);
        Assert.NotEqual(ECardType.ECard_goodBox, At(10).cardType);
        Battle();
        EmptyBoard();
        CardBase box = Put(10, ECardType.ECard_goodBox, 5);
        Tap(box.cardobj);
        TestGame.Run(2f);
        Assert.Same(box, At(10));

        // lieren counts bows double; any armed bow shoots any monster.
        Battle(HeroOf(EHeroSkillType.EHSkill_lieren));
        EmptyBoard();
        Put(3, ECardType.ECard_weapon, 9, 400);
        // The sword of 9 is held first, yet the bow of 5 still replaces it, as 5 doubled is 10.
        Pick(3);
        Put(3, ECardType.ECard_weapon, 5, 409);
        Pick(3);
        Assert.Equal(EWeaponType.EWeaponType_gongjian, Hero.weapon.WeaponType);
        Put(10, ECardType.ECard_monster, 3, 600);
        // The bow shoots slot 10 from afar: its 5 falls by the monster's 3 to 2, and the hero
        // takes no damage.
        Pick(10);
        Assert.Equal(2, Hero.Att);
        Assert.Equal(ECardType.ECard_gold, At(10).cardType);
        Assert.Equal(20, Hero.HP);

        // TieJiang keeps spare weapons and switches by a tap; a spent weapon gives way to a spare.
        Battle(HeroOf(EHeroSkillType.EHSkill_TieJiang));
        EmptyBoard();
        Put(3, ECardType.ECard_weapon, 6, 400);
        Pick(3);
        // The 4 that comes after the 6 is kept as a spare, not used up, and listed with its value.
        Put(3, ECardType.ECard_weapon, 4, 401);
        Pick(3);
        Assert.Equal(6, Hero.Att);
        Transform spares = TestGame.Find("BattleUI/weaponlist").transform;
        Assert.Equal(1, spares.childCount);
        Assert.Equal("4", spares.GetChild(0).Find("Label").GetComponent<UILabel>().text);
        Tap(spares.GetChild(0).gameObject);
        // The tap swaps them: the 4 becomes the weapon and the spare label shows 6.
        TestGame.Run(0.1f);
        Assert.Equal(4, Hero.Att);
        Assert.Equal(EWeaponType.EWeaponType_magic_red, Hero.weapon.WeaponType);
        Assert.Equal("6", spares.GetChild(0).Find("Label").GetComponent<UILabel>().text);
        Put(3, ECardType.ECard_monster, 4, 600);
        // The monster's 4 spends the 4 to 0, and the spare 6 takes over, emptying the list.
        Pick(3);
        Assert.Equal(6, Hero.Att);
        Assert.Equal(EWeaponType.EWeaponType_jian_normal, Hero.weapon.WeaponType);
        Assert.Equal(0, spares.childCount);
    }

    [Fact]
    public void AMonsterTappedDuringAMoveIsShotOnceWhenChoiceOpens()
    {
        // TieJiang: the spent bow gives way to the spare bow, which must not shoot on its own.
        Battle(HeroOf(EHeroSkillType.EHSkill_TieJiang));
        EmptyBoard();
        // The bow of 5 is held, and the bow of 4 becomes the spare.
        Put(3, ECardType.ECard_weapon, 5, 409);
        Pick(3);
        Put(3, ECardType.ECard_weapon, 4, 409);
        Pick(3);
        CardBase far = Put(10, ECardType.ECard_monster, 9, 600);
        Put(3, ECardType.ECard_gold, 1);
        Put(8, ECardType.ECard_null, 5);
        // The far monster is tapped while the pick of slot 3 is still playing out.
        Tap(At(3).cardobj);
        Tap(far.cardobj);
        TestGame.Run(2f);
        // The 5 bow shoots once: 9 - 5 = 4. The spent bow gives way to the spare 4, hence Hero.Att
        // 4.
        Assert.Equal(4, far.Att);
        Assert.Equal(4, Hero.Att);
        // A further round leaves the monster at 4, so the spare did not fire by itself.
        Pick(3);
        Assert.Equal(4, far.Att);
    }

    [Fact]
    public void HeroKinds_GoldDoubleXixueguiFangshiJianciAndImmunities()
    {
        Battle(HeroOf(EHeroSkillType.EHSkill_GoldDouble));
        // GoldDouble starts with two held skill cards, counted with childCount - 1 as above, and
        // its gold counts double: 4 gives 8.
        Assert.Equal(2, TestGame.Find("BattleUI/cardskilllist").transform.childCount - 1);
        EmptyBoard();
        int gold = Data.GetGold();
        Put(3, ECardType.ECard_gold, 4);
        Pick(3);
        Assert.Equal(gold + 8, Data.GetGold());

        // xixuegui heals 1 on every pick, before the card acts.
        int id = HeroOf(EHeroSkillType.EHSkill_xixuegui);
        Battle(id);
        int max = Hero.MaxHp;
        EmptyBoard();
        Put(3, ECardType.ECard_poison_decHP, 5);
        // The heal comes first and changes nothing at max, then the poison takes 5: max - 5. The
        // empty pick after that heals 1: max - 4.
        Pick(3);
        Assert.Equal(max - 5, Hero.HP);
        Pick(3);
        Assert.Equal(max - 4, Hero.HP);

        // fangshi drinks poison as a cure and starts with two poison clouds.
        Battle(HeroOf(EHeroSkillType.EHSkill_fangshi));
        Assert.True(TestGame.IsShown("BattleUI/cardskilllist/517"));
        EmptyBoard();
        Put(3, ECardType.ECard_monster, 6, 600);
        // Monster 6 unarmed leaves max - 6; the poison's 4 then heals: max - 2.
        Pick(3);
        Put(3, ECardType.ECard_poison_decHP, 4);
        Pick(3);
        Assert.Equal(Hero.MaxHp - 2, Hero.HP);

        // jianci: spikes and traps do not hurt; each round the bottom row monsters lose 1.
        Battle(HeroOf(EHeroSkillType.EHSkill_jianci));
        EmptyBoard();
        CardBase[] row = { Put(1, ECardType.ECard_monster, 5, 600), Put(5, ECardType.ECard_monster, 5, 600) };
        CardBase top = Put(6, ECardType.ECard_monster, 5, 600);
        Jianci j = Put(3, p => new Jianci(p), 4);
        j.faceType = EFaceType.EFace_down;
        // Two rounds pass, so the bottom-row monsters on 1 and 5 fall from 5 to 3 while slot 6 on
        // the top row keeps 5; the spikes and the trap leave HP at max.
        Pick(3);
        Put(3, p => new Xianjin(p), 4);
        Pick(3);
        Assert.Equal(Hero.MaxHp, Hero.HP);
        Assert.All(row, c => Assert.Equal(3, c.Att));
        Assert.Equal(5, top.Att);

        // penghuo does not burn; baozha_jianshe does not feel the bomb under it.
        Battle(HeroOf(EHeroSkillType.EHSkill_penghuo));
        Assert.True(TestGame.IsShown("BattleUI/cardskilllist/516"));
        EmptyBoard();
        Penhuoqi f = Put(3, p => new Penhuoqi(p), 4);
        f.faceType = EFaceType.EFace_up;
        Pick(3);
        Assert.Equal(Hero.MaxHp, Hero.HP);
        Battle(HeroOf(EHeroSkillType.EHSkill_baozha_jianshe));
        EmptyBoard();
        ((Zhadan)Put(3, ECardType.ECard_zhadan, 4)).CD = 1;
        // The bomb of 4 goes off in this round under the hero, and HP stays at max.
        Pick(3);
        Assert.Equal(Hero.MaxHp, Hero.HP);
    }

    [Fact]
    public void SkillsCoolDownWithGoldCastAndRefill_LongPress()
    {
        // Level 5: power +4, energy -4; the cooldown skill 103 takes 1+4 more off the others.
        Battle(1, false, () =>
        {
            foreach (int s in new[] { 100, 103, 105 }) Data.SetSkill(s, 5);
            Data.SelectSkillList.Clear();
            Data.SelectSkillList.AddRange(new[] { 105, 103, 100 });
        });
        // Skill 100's 12, less 4 for energy and 5 for skill 103, gives 3; 105 is cut the same way
        // to 1, and 103 shows no count.
        Assert.Equal("3", Cd(100));
        Assert.Equal("1", Cd(105));
        Assert.Equal("", Cd(103));
        EmptyBoard();
        Put(3, ECardType.ECard_poison_decHP, 12);
        Pick(3);
        // 20 - 12 = 8; tapping skill 100 while it still counts down leaves HP at 8.
        Assert.Equal(8, Hero.HP);
        TapSkill("skill/100");
        Assert.Equal(8, Hero.HP);

        // A gem takes 3 (never below 0), gold 1.
        Put(3, ECardType.ECard_hongbaoshi, 3);
        Pick(3);
        // The gem's 3 takes 100 from 3 to 0 and 105 from 1 to 0, not below zero; 105 then shows
        // its ready effect.
        Assert.Equal("", Cd(100));
        Assert.Equal("", Cd(105));
        Assert.Equal(1, TestGame.Find("BattleUI/skill/105/effect").transform.childCount);
        TapSkill("skill/100");
        // Skill 100 heals 9 (8 to 17), and its cooldown restarts at 3 with the effect gone.
        Assert.Equal(8 + 9, Hero.HP);
        Assert.Equal("3", Cd(100));
        Assert.Equal(0, TestGame.Find("BattleUI/skill/100/effect").transform.childCount);
        Put(3, ECardType.ECard_gold, 3);
        Pick(3);
        // Gold takes 1 off: 3 to 2.
        Assert.Equal("2", Cd(100));
        Assert.Equal(1, TestGame.Find("BattleUI/skill/105/effect").transform.childCount);
        TapSkill("skill/105"); // passive: nothing
        Assert.Equal("", Cd(105));

        // A long press on a potion with the burst ready hits the cards around it by its value.
        CardBase potion = Put(3, ECardType.ECard_cure_addHP, 6);
        CardBase[] around = { Put(2, ECardType.ECard_monster, 9, 600), Put(4, ECardType.ECard_monster, 9, 600), Put(8, ECardType.ECard_monster, 9, 600) };
        CardBase far = Put(1, ECardType.ECard_monster, 9, 600);
        Press(3);
        // With 105 ready, the potion's 6 hits slots 2, 4 and 8 (9 to 3). Slot 1 is not next to
        // slot 3 and keeps 9, and 105 restarts at 1.
        Assert.All(around, c => Assert.Equal(3, c.Att));
        Assert.Equal(9, far.Att);
        Assert.Equal(0, potion.Att);
        Assert.Equal("1", Cd(105));
        TestGame.Run(2f);
        Assert.False(TestGame.IsShown("CardInfoUI"));

        // Elsewhere (or with the burst not ready) it opens the card's info.
        Put(3, ECardType.ECard_cure_addHP, 6);
        // With 105 counting down again, the same press opens the card info instead.
        Press(3);
        Assert.True(TestGame.IsShown("CardInfoUI"));
        Assert.Equal(At(3).CardName, TestGame.Label("CardInfoUI/name"));
        // Tapping the background closes the info before the next press.
        TestGame.Tap("CardInfoUI/bg");
        TestGame.Run(0.1f);
        Press(1);
        Assert.Equal(far.CardName, TestGame.Label("CardInfoUI/name"));
        Assert.Equal(far.CardDesc, TestGame.Label("CardInfoUI/desc"));
    }

    [Fact]
    public void EachActiveSkillCasts()
    {
        Battle(1, false, () =>
        {
            foreach (int s in new[] { 101, 102, 104, 106, 107, 108 }) Data.SetSkill(s, 5);
            Data.SelectSkillList.Clear();
            Data.SelectSkillList.AddRange(new[] { 101, 102, 104 });
        });
        EmptyBoard();
        // Four gems at 3 each take 12 off every cooldown, enough for all three skills to be cast.
        for (int i = 0; i < 4; i++) { Put(3, ECardType.ECard_hongbaoshi, 1); Pick(3); }
        Put(3, ECardType.ECard_weapon, 5, 400);
        Pick(3);
        CardBase m = Put(8, ECardType.ECard_monster, 9, 600);
        CardBase w = Put(7, ECardType.ECard_weapon, 5, 402);
        CardBase cure = Put(9, ECardType.ECard_cure_addHP, 5);
        TapSkill("skill/101");
        // 101 hits the monster for 7, 102 adds 7 to the hero's 5, and 104 adds 6 to the weapon
        // card and to the cure on the board.
        Assert.Equal(9 - 7, m.Att);
        TapSkill("skill/102");
        Assert.Equal(5 + 7, Hero.Att);
        TapSkill("skill/104");
        Assert.Equal(5 + 6, w.Att);
        Assert.Equal(5 + 6, cure.Att);
        Assert.NotEqual("", Cd(101));

        Battle(1, false, () =>
        {
            foreach (int s in new[] { 106, 107, 108 }) Data.SetSkill(s, 5);
            Data.SelectSkillList.Clear();
            Data.SelectSkillList.AddRange(new[] { 106, 107, 108 });
        });
        EmptyBoard();
        // Five gems this time, which take 15 off each cooldown.
        for (int i = 0; i < 5; i++) { Put(3, ECardType.ECard_hongbaoshi, 1); Pick(3); }
        TapSkill("skill/106");
        // 106 and 107 each give the hero a weapon of 9, first a sword and then magic_red; 108 pays
        // 14 gold.
        Assert.Equal(EWeaponType.EWeaponType_jian_normal, Hero.weapon.WeaponType);
        Assert.Equal(9, Hero.Att);
        TapSkill("skill/107");
        Assert.Equal(EWeaponType.EWeaponType_magic_red, Hero.weapon.WeaponType);
        Assert.Equal(9, Hero.Att);
        int gold = Data.GetGold();
        TapSkill("skill/108");
        Assert.Equal(gold + 14, Data.GetGold());
    }

    [Fact]
    public void SellingTheWeaponForGold()
    {
        Battle();
        EmptyBoard();
        Put(3, ECardType.ECard_poison_decHP, 8);
        // The poison of 8 leaves 20 - 8 = 12 before the sale.
        Pick(3);
        Put(3, ECardType.ECard_weapon, 6, 400);
        Pick(3);
        // A spider drops to 1 while the hero is armed and gets its own value back after the sale.
        CardBase spider = Put(7, ECardType.ECard_monster, 7, 617);
        // Half a second after it is placed, the spider of 7 shows 1 against the armed hero.
        TestGame.Run(0.5f);
        Assert.Equal(1, spider.Att);
        int gold = Data.GetGold();
        TestGame.Tap("BattleUI/bottom/sell");
        TestGame.Run(2f);
        Assert.Equal(7, spider.Att);
        // The sale pays the weapon's 6 in gold, heals 6 (12 to 18) and gives the spider its 7
        // back.
        Assert.Equal(gold + 6, Data.GetGold());
        // A plain sword also heals by its power.
        Assert.Equal(12 + 6, Hero.HP);
        Assert.Equal(0, Hero.Att);
        Assert.Null(Hero.weapon);
        Assert.False(TestGame.Find("BattleUI/bottom/sell").GetComponent<UIButton>().isEnabled);
        Assert.True(TestGame.IsShown("BattleUI/bottom/sellweapon/Label/Label"));

        Put(3, ECardType.ECard_weapon, 5, 401);
        Pick(3);
        TestGame.Tap("BattleUI/bottom/sell");
        TestGame.Run(2f);
        // Weapon 401 sells for its 5, making 6 + 5 = 11 in all, but heals nothing, so HP stays 18.
        Assert.Equal(gold + 11, Data.GetGold());
        Assert.Equal(18, Hero.HP);
    }

    static void Die()
    {
        // A monster of 99 kills the unarmed hero. Tap and 2.5 s are used instead of Pick, whose
        // check for the choice state would fail once the battle ends.
        Put(3, ECardType.ECard_monster, 99, 600);
        Tap(At(3).cardobj);
        TestGame.Run(2.5f);
        Assert.True(TestGame.IsShown("BattleEndUI"));
    }

    [Fact]
    public void BackKeepsTheScore()
    {
        Battle();
        EmptyBoard();
        Put(3, ECardType.ECard_gold, 7);
        Pick(3);
        // Cancel on the back prompt keeps the battle going; OK leaves it, and the 7 gold is saved
        // as both the stage's and the hero's score.
        TestGame.Tap("BattleUI/bottom/back");
        TestGame.Tap("MessageBoxUI/info/cancel");
        TestGame.Run(1f);
        Assert.True(TestGame.IsShown("BattleUI"));
        TestGame.Tap("BattleUI/bottom/back");
        TestGame.Tap("MessageBoxUI/info/ok");
        TestGame.Run(1f);
        Assert.False(TestGame.IsShown("BattleUI"));
        Assert.True(TestGame.IsShown("LoginUI"));
        Assert.Equal(7, Data.GetStageData(301).Score);
        Assert.Equal(7, Data.GetHeroData(1).Score);
    }

    [Fact]
    public void DeathShowsTheScoreAgainstTheBest_ReviveThenNewRunThenClose()
    {
        Battle();
        EmptyBoard();
        Put(3, ECardType.ECard_gold, 7);
        Pick(3);
        // A held 518, to show that it survives the revive.
        B.AddCardSkill(518, null);
        Die();
        // Gold and score both show the 7 just earned, with the tip EndTip3.
        Assert.Equal("7", TestGame.Label("BattleEndUI/info/gold"));
        Assert.Equal("7", TestGame.Label("BattleEndUI/info/score"));
        Assert.Equal(Language.GetLanguage(Language.EndTip3), TestGame.Label("BattleEndUI/info/tip"));
        TestGame.Run(0.5f);
        Assert.Equal(7, Data.GetStageData(301).Score);

        // OK shows the ad; its reward revives: a new run that keeps the gold and the held skill card.
        TestGame.Tap("BattleEndUI/info/ok");
        TestGame.Run(1f);
        Assert.Equal(Language.GetLanguage(Language.jixutiaozhan), TestGame.LastPop());
        TestGame.Run(1f);
        Assert.False(TestGame.IsShown("BattleEndUI"));
        Assert.True(TestGame.IsShown("BattleUI"));
        Assert.Equal("7", TestGame.Label("BattleUI/AT/Label"));
        Assert.True(TestGame.IsShown("BattleUI/cardskilllist/518"));
        Assert.Equal(Hero.MaxHp, Hero.HP);

        Die();
        // After the second death, OK has no ad icon and the tip is EndTip5; OK now starts a new
        // run with gold 0 instead of a revive.
        Assert.False(TestGame.IsShown("BattleEndUI/info/ok/movie"));
        Assert.Equal(Language.GetLanguage(Language.EndTip5), TestGame.Label("BattleEndUI/info/tip"));
        TestGame.Tap("BattleEndUI/info/ok");
        TestGame.Run(2f);
        Assert.True(TestGame.IsShown("BattleUI"));
        Assert.False(TestGame.IsShown("LoginUI"));
        Assert.Equal("0", TestGame.Label("BattleUI/AT/Label"));

        // A poorer run shows the best in white; close returns to the menu.
        Die();
        Assert.Equal("0", TestGame.Label("BattleEndUI/info/gold"));
        Assert.Equal("7", TestGame.Label("BattleEndUI/info/score"));
        Assert.Equal(Color.white, TestGame.Find("BattleEndUI/info/score").GetComponent<UILabel>().color);
        // Button closes the end screen and the battle screen, back to the menu.
        TestGame.Tap("BattleEndUI/info/Button");
        TestGame.Run(1f);
        Assert.False(TestGame.IsShown("BattleEndUI"));
        Assert.False(TestGame.IsShown("BattleUI"));
        Assert.True(TestGame.IsShown("LoginUI"));
    }
}
