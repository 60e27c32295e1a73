/*
 * Models one monster card on the battle grid. Its Att is the health shown on the hp label; it
 * starts at a random value and is then shaped by the monster type read from the hero config in the
 * constructor. Damage arrives through WeaponAttack or PenhuoqiAttack, which apply per-type
 * absorption, weakness and status rules. RoundEffect runs once per round for poison or burn ticks
 * and for per-type actions such as healing or taking from a gold card. RefreshInfo redraws the
 * label and pulses it when Att changed, and Changefinish swaps the finished card at Pos for
 * whatever its type or the killing weapon calls for.
 */
using UnityEngine;

public class Monster : CardBase
{

    /// <summary>
    /// True while the zhizhu overlay is shown. CheckEquip flips it so each fade plays once per
    /// switch between hero Att above 0 and not, and RefreshInfo shows 0 on the label while it is
    /// false.
    /// </summary>
    bool bShowzhizhu = true;
    /// <summary>
    /// Att saved when the zhizhu overlay hides and restored when it shows again.
    /// </summary>
    int zhizhuAtt;
    string huoChixuEffect = "huoyan_chixu_effectpkg";
    public Monster(int id, int _pos)
        : base(ECardType.ECard_monster, _pos)
    {
        ID = id;
        Att = BattleFuncion.GetRandom(5, 10);
        // Id 623 always starts at Att 1 instead of the random value.
        if (id == 623)
        {
            Att = 1;
        }
        cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(false);
        cardobj.transform.Find("info/hp").gameObject.SetActive(true);
        State = EAiState.AState_noraml;
        hpScale = cardobj.transform.Find("info/hp").gameObject.GetComponent<TweenScale>();
        // Starting lastAtt equal to Att means the first RefreshInfo pulses the label only if Att
        // has changed since construction.
        lastAtt = Att;
        tcolor = cardobj.transform.Find("info/Texture").gameObject.GetComponent<TweenColor>();

        // Type, icon, name and description all come from the hero config entry for this id;
        // Skill_type is cast to EMonsterType and drives every per-type branch below.
        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(ID);
        if (herocfg == null)
        {
            Debug.LogError("Monster HeroConfig null id=" + id);
        }
        monsterType = (EMonsterType)herocfg.Skill_type;
        modelTexture = herocfg.Icon;
        SetTexture();

        CardName = herocfg.Name;
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;

        CardDesc = herocfg.Desc;

        if (monsterType == EMonsterType.EMType_zhizhu)
        {
            Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.Equip_change_event, OnEquipChange);
            bShowzhizhu = true;
            // The overlay texture name is the icon name with _iconpkg replaced by a_iconpkg. It is
            // assigned in the load callback, so it appears once loading finishes.
            var newmodelTexture = modelTexture.Replace("_iconpkg", "a_iconpkg");
            Singleton<ResourceManager>.Instance.CreateResource(newmodelTexture, delegate (int resid, object param)
            {
                cardobj.transform.Find("info/zhizhu").gameObject.GetComponent<UITexture>().mainTexture = Singleton<ResourceManager>.Instance.GetResource(newmodelTexture) as Texture;
            });
            cardobj.transform.Find("info/zhizhu").gameObject.GetComponent<UITexture>().alpha = 1;
            cardobj.transform.Find("info/zhizhu").localPosition = Vector3.zero;
            cardobj.transform.Find("info/zhizhu").gameObject.SetActive(true);
            // The timer disposes its own tick when it fires, so this CheckEquip runs once, 0.25 s
            // after construction. Later runs come from the equipment event registered above, which
            // ShowDie removes.
            Singleton<TimerManager>.Instance.Schedule(0.25f, delegate (Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CheckEquip();
            });
        }

        gebulinJinbinum = 0;
        // The bighp_poison type starts poisoned, so it loses Att from its second round on, like
        // any poisoned monster.
        if (monsterType == EMonsterType.EMType_bighp_poison)
        {
            ChangeZhongdu();
        }

    }
    /// <summary>
    /// Counts rounds in which steal_gold took 1 from a neighbouring gold card; Changefinish uses it
    /// to pick the replacement card.
    /// </summary>
    public int gebulinJinbinum;
    TweenColor tcolor;
    public EMonsterType monsterType;
    /// <summary>
    /// Shared by poison and burn: true right after either is applied, so the next RoundEffect skips
    /// the tick and only clears the flag.
    /// </summary>
    bool bfirstPoison;
    public EAiState State;
    public void ChangeZhongdu()
    {
        // An already poisoned card keeps its state and flag, so reapplying poison neither delays
        // the next tick nor restarts the effect.
        if (State == EAiState.AState_poison)
            return;
        State = EAiState.AState_poison;
        ClearEffect();
        bfirstPoison = true;
        BattleFuncion.ShowEffect("zhongdu_chixu_effectpkg", cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
    }

    /// <summary>
    /// With hero Att above 0 the spider drops to 1 and hides its overlay; otherwise it goes back to
    /// the value it had before that and shows it. bShowzhizhu keeps each animation from replaying.
    /// </summary>
    public void CheckEquip()
    {
        // Dead cards (Att 0 or below) and cards without an object are left as they are.
        if (Att <= 0)
        {
            return;
        }
        if (cardobj == null)
        {
            return;
        }
        if (Singleton<BattleLogic>.Instance.hero.Att > 0)
        {
            // zhizhuAtt is saved only on the shown-to-hidden switch; a repeat call while hidden
            // would otherwise overwrite it with 1.
            if (bShowzhizhu)
            {
                zhizhuAtt = Att;
            }
            // Att is forced to 1 on every call while the hero's Att is above 0, even when the
            // overlay is already hidden. Example: Att 8 with hero Att 3 saves 8, sets Att 1, and
            // fades the overlay out while moving it 70 up.
            Att = 1;
            if (bShowzhizhu)
            {
                bShowzhizhu = false;
                var alpha = cardobj.transform.Find("info/zhizhu").GetComponent<TweenAlpha>();
                alpha.from = 1;
                alpha.to = 0;
                alpha.duration = 0.2f;
                alpha.delay = 0.1f;
                alpha.ResetToBeginning();
                alpha.PlayForward();

                var mpos = cardobj.transform.Find("info/zhizhu").GetComponent<TweenPosition>();
                mpos.from = Vector3.zero;
                mpos.to = new Vector3(0, 70, 0);
                mpos.ResetToBeginning();
                mpos.PlayForward();

                // With bShowzhizhu now false, RefreshInfo writes 0 to the label although Att is 1.
                RefreshInfo();
            }
        }
        else
        {
            // A hidden spider gets back the value it had before the drop to 1.
            if (!bShowzhizhu)
            {
                Att = zhizhuAtt;
                bShowzhizhu = true;
                var alpha = cardobj.transform.Find("info/zhizhu").GetComponent<TweenAlpha>();
                alpha.from = 0;
                alpha.to = 1;
                alpha.duration = 0.2f;
                alpha.delay = 0.0f;
                alpha.ResetToBeginning();
                alpha.PlayForward();

                var mpos = cardobj.transform.Find("info/zhizhu").GetComponent<TweenPosition>();
                mpos.to = Vector3.zero;
                mpos.from = new Vector3(0, 70, 0);
                mpos.ResetToBeginning();
                mpos.PlayForward();

                RefreshInfo();
            }
        }
    }
    private void OnEquipChange(object para)
    {
        CheckEquip();
    }
    /// <summary>
    /// A card with bWeaponAttack set, from WeaponAttack or a non-absorbed PenhuoqiAttack hit, goes
    /// through DieChangeCard; otherwise DieEffect runs. Status effects are cleared either way.
    /// </summary>
    public void ShowDie()
    {
        if (!bWeaponAttack)
        {
            DieEffect();
        }
        else
        {
            DieChangeCard();
        }
        ClearEffect();

        // Removes the handler that the constructor registered for zhizhu, so a dead card stops
        // reacting to equipment changes.
        if (monsterType == EMonsterType.EMType_zhizhu)
        {
            Singleton<GameEventMgr>.Instance.UnRegisterEvent(BattleConfig.Equip_change_event, OnEquipChange);
        }
    }
    /// <summary>
    /// Returns how much of this monster's Att a weapon hit counts for. That is 0 for zhizhu, and
    /// half of Att rounded up for huoyuansu hit by magic_blue or bingyuansu hit by magic_red.
    /// Otherwise it is the smaller of Att and the hero's Att.
    /// </summary>
    public int GetWeaponAttackNum(Weapon w)
    {
        int real_Att = Att;
        if (monsterType == EMonsterType.EMType_zhizhu)
        {
            real_Att = 0;
        }
        else
        {
            if (monsterType == EMonsterType.EMType_huoyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_blue)
            {
                // (Att + 1) / 2 is integer division that rounds up: Att 7 gives 4, Att 6 gives 3.
                real_Att = (Att + 1) / 2;
                return real_Att;
            }
            if (monsterType == EMonsterType.EMType_bingyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_red)
            {
                real_Att = (Att + 1) / 2;
                return real_Att;
            }
            // Example: Att 9 against hero Att 4 gives 4; Att 3 against hero Att 4 gives 3.
            if (Att > Singleton<BattleLogic>.Instance.hero.Att)
            {
                real_Att = Singleton<BattleLogic>.Instance.hero.Att;
            }
            else
            {
                real_Att = Att;
            }
        }
        return real_Att;
    }
    /// <summary>
    /// 释放魔法技能
    /// </summary>
    public void PenhuoqiAttack(int attacknum)
    {
        // bingyuansu takes double damage here, huoyuansu absorbs the hit as extra Att, and every
        // other type takes it once.
        if (monsterType == EMonsterType.EMType_bingyuansu)
        {
            Att -= 2 * attacknum;
        }
        else if (monsterType == EMonsterType.EMType_huoyuansu)
        {
            // Returning here skips both the bWeaponAttack flag and the pahuo check, so an absorbed
            // hit does not count as a weapon hit for ShowDie.
            Att += attacknum;
            BattleFuncion.ShowEffect("hong_xishou_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
            return;
        }
        else
        {
            Att -= attacknum;
        }
        bWeaponAttack = true;

        // Only pahuo with more than 1 Att left catches fire. The burn reuses bfirstPoison, so its
        // first tick comes in the second RoundEffect after this.
        if (Att > 1 && monsterType == EMonsterType.EMType_pahuo)
        {
            //点燃
            State = EAiState.AState_huo;
            ClearEffect();
            bfirstPoison = true;
            BattleFuncion.ShowEffect(huoChixuEffect, cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
        }
    }

    /// <summary>
    /// 带有武器的攻击
    /// </summary>
    public bool WeaponAttack(Weapon w, int a)
    {
        // Set before any branch, so even absorbed hits count as weapon hits for ShowDie.
        bWeaponAttack = true;
        bool isDie = true;
        // Matching element hits (huoyuansu by magic_red, bingyuansu by magic_blue) add a to Att
        // and return false, with no further checks.
        if (monsterType == EMonsterType.EMType_huoyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_red)
        {
            //恢复
            Att += a;
            BattleFuncion.ShowEffect("hong_xishou_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
            Singleton<BattleLogic>.Instance.ShakeEffect(this);
            return false;
        }
        // Opposite element hits take 2a here plus a below, 3a in total: Att 10 hit with a 3 ends
        // at 1.
        if (monsterType == EMonsterType.EMType_huoyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_blue)
        {
            Att -= 2 * a;
        }
        if (monsterType == EMonsterType.EMType_bingyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_blue)
        {
            //恢复
            Att += a;
            BattleFuncion.ShowEffect("lan_xishou_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
            Singleton<BattleLogic>.Instance.ShakeEffect(this);
            return false;
        }
        if (monsterType == EMonsterType.EMType_bingyuansu && w.WeaponType == EWeaponType.EWeaponType_magic_red)
        {
            Att -= 2 * a;
        }

        Att -= a;

        // Any weapon hit drops zhizhu to 0, whatever a is.
        if (monsterType == EMonsterType.EMType_zhizhu && w != null)
        {
            Att = 0;
        }

        AttackEffect();

        // A killing hit from a hongbaoshi weapon marks the card, so Changefinish replaces it with
        // a hongbaoshi card ahead of any type-based choice.
        if (w != null && w.WeaponType == EWeaponType.EWeaponType_hongbaoshi && Att <= 0)
        {
            bChangHongbaoshi = true;
        }
        Singleton<BattleLogic>.Instance.ShakeEffect(this);
        // Negative Att is clamped to 0 and the method returns at once, so an overkill hit applies
        // no status; an exact 0 goes on to the status checks.
        if (Att < 0)
        {
            Att = 0;

            return isDie;
        }

        // magic_posion poisons only when more than 1 Att is left, while jian_du poisons on any hit
        // that reaches this point. Poison replaces any burn, and the burn branch below runs only
        // when this one did not.
        if ((Att > 1 && w != null && w.WeaponType == EWeaponType.EWeaponType_magic_posion) || w.WeaponType == EWeaponType.EWeaponType_jian_du)
        {
            //中毒
            State = EAiState.AState_poison;
            ClearEffect();
            bfirstPoison = true;
            BattleFuncion.ShowEffect("zhongdu_chixu_effectpkg", cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
        }
        else if (Att > 1 && w != null && w.WeaponType == EWeaponType.EWeaponType_magic_red && monsterType == EMonsterType.EMType_pahuo)
        {
            //点燃
            State = EAiState.AState_huo;
            ClearEffect();
            bfirstPoison = true;
            BattleFuncion.ShowEffect(huoChixuEffect, cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
        }
        // Every hit that is not absorbed returns true.
        return isDie;
    }

    public override void AttackEffect()
    {
        tcolor.ResetToBeginning();
        tcolor.PlayForward();
    }

    /// <summary>
    /// 回合效果
    /// </summary>
    public override bool RoundEffect()
    {
        // Dead cards do nothing and report false.
        if (Att <= 0)
        {
            return false;
        }
        bool isDo = false;
        if (State == EAiState.AState_poison)
        {
            // Poison ticks 1 per round after a skipped first round. Example: poisoned at Att 3,
            // the rounds leave 3, 2, then 1, and reaching exactly 1 ends the poison.
            if (!bfirstPoison)
            {
                Att -= 1;


                AttackEffect();
                BattleFuncion.ShowEffect("zhongdu_yici_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 1);

                if (Att == 1)
                {
                    //解除中毒
                    ClearEffect();
                    State = EAiState.AState_noraml;
                }
                RefreshInfo();
                isDo = true;
            }
            else
            {
                bfirstPoison = false;
            }

        }
        else if (State == EAiState.AState_huo)
        {
            // Burning follows the same skip-then-tick rule and also ends when Att reaches exactly
            // 1.
            if (!bfirstPoison)
            {
                Att -= 1;
                AttackEffect();
                BattleFuncion.ShowEffect("hong_daji_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 1);

                if (Att == 1)
                {
                    //解除点燃
                    ClearEffect();
                    State = EAiState.AState_noraml;
                }
                RefreshInfo();
                isDo = true;
            }
            else
            {
                bfirstPoison = false;
            }
        }

        // Per-type actions run in addition to any tick in the same round; isDo reports whether
        // anything happened.
        switch (monsterType)
        {
            case EMonsterType.EMType_addselfHp:
                Att += 1;
                RefreshInfo();
                BattleFuncion.ShowEffect("huixue_yici_effectpkg", cardobj.transform, Vector3.zero, Vector3.zero, false, 2);
                isDo = true;
                break;
            case EMonsterType.EMType_addotherHp:
                
                // GetSideMonster picks which neighbour is healed; when it returns null, nothing
                // happens this round.
                CardBase sideMonster = Singleton<BattleLogic>.Instance.GetSideMonster(Pos);
                if (sideMonster != null)
                {
                    sideMonster.Att += 1;
                    sideMonster.RefreshInfo();
                    BattleFuncion.ShowEffect("huixue_yici_effectpkg", sideMonster.cardobj.transform, Vector3.zero, Vector3.zero, false, 2);
                    isDo = true;
                }
                
                break;
            case EMonsterType.EMType_steal_gold:
                CardBase sideGold = Singleton<BattleLogic>.Instance.GetSideGoldCard(Pos);
                if (sideGold != null)
                {
                    sideGold.Att -= 1;
                    sideGold.RefreshInfo();
                    // The effect is picked from where the gold card sits relative to Pos, at
                    // offsets of 1 or 5, and is rotated 180 degrees when the gold card's Pos is
                    // lower. Other offsets show no effect but still take the gold.
                    if (sideGold.Pos + 1 == Pos)
                    {
                        BattleFuncion.ShowEffect("jinkuang_toudao_effectpkg", sideGold.cardobj.transform, Vector3.zero, new Vector3(0, 0, 180), false, 1);
                    }
                    else if (sideGold.Pos - 1 == Pos)
                    {
                        BattleFuncion.ShowEffect("jinkuang_toudao_effectpkg", sideGold.cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
                    }
                    else if (sideGold.Pos + 5 == Pos)
                    {
                        BattleFuncion.ShowEffect("jinkuang_toudao_01_effectpkg", sideGold.cardobj.transform, Vector3.zero, new Vector3(0, 0, 180), false, 1);
                    }
                    else if (sideGold.Pos - 5 == Pos)
                    {
                        BattleFuncion.ShowEffect("jinkuang_toudao_01_effectpkg", sideGold.cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
                    }

                    isDo = true;
                    // Each successful theft adds 1; five or more turn the replacement into a
                    // hongbaoshi card in Changefinish.
                    gebulinJinbinum++;

                }
                break;
        }


        return isDo;
    }

    TweenScale hpScale;
    /// <summary>
    /// Pulses the hp label from slightly enlarged back to normal size.
    /// </summary>
    public override void AttChangeEffect()
    {
        hpScale.from = new Vector3(1.3f, 1.4f, 1.3f);
        hpScale.to = Vector3.one;
        hpScale.ResetToBeginning();
        hpScale.PlayForward();
    }

    int lastAtt;
    public override void ReSetAtt(int num)
    {
        base.ReSetAtt(num);
        // Syncing lastAtt keeps a reset from triggering the change pulse on the next RefreshInfo.
        lastAtt = num;
    }
    public override void RefreshInfo()
    {
        // Negative Att is clamped before display.
        if (Att < 0)
            Att = 0;
        if (monsterType == EMonsterType.EMType_zhizhu)
        {
            if (bShowzhizhu)
            {
                cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = Att.ToString();
            }
            else
            {
                // While the zhizhu overlay is hidden, the label reads 0 whatever Att is.
                cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = 0 + string.Empty;
            }

            // Pulses only when Att differs from the last refresh or reset, then remembers the new
            // value.
            if (lastAtt != Att)
            {
                lastAtt = Att;
                AttChangeEffect();
            }
        }
        else
        {
            base.RefreshInfo();
            if (lastAtt != Att)
            {
                lastAtt = Att;
                AttChangeEffect();
            }
        }

    }

    public override void Changefinish()
    {
        // Picks the replacement card at Pos once this card's change finishes; only a card still of
        // monster type is replaced.
        if (cardType == ECardType.ECard_monster)
        {
            // A hongbaoshi kill wins over every type-based choice.
            if (bChangHongbaoshi)
            {
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_hongbaoshi);
            }
            else if (monsterType == EMonsterType.EMType_callnormal)
            {
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_monster, this, 615);
            }
            else if (monsterType == EMonsterType.EMType_steal_gold)
            {
                // Five or more thefts give a hongbaoshi card; fewer give a gold card created with
                // the theft count (0 to 4).
                if (gebulinJinbinum > 4)
                {
                    Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_hongbaoshi, this);
                }
                else
                {
                    Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_gold, this, gebulinJinbinum);
                }
            }
            else if (monsterType == EMonsterType.EMType_die_boolm)
            {
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_zhadan, this);
            }
            else if (monsterType == EMonsterType.EMType_die_cureHP)
            {
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_cure_addHP, this);
            }
            else if (monsterType == EMonsterType.EMType_fenghuangdan)
            {
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_monster, this, 621);
            }
            else if (monsterType == EMonsterType.EMType_fenghuang)
            {
                // fenghuang and fenghuangdan both become monster 621, but fenghuang's replacement
                // has its Att forced to 1 and redrawn.
                var monster = Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_monster, this, 621);
                monster.Att = 1;
                monster.RefreshInfo();
            }
            else if (monsterType == EMonsterType.EMType_Dun)
            {
                // Dun leaves a weapon card with id 410 and Att 1.
                var weapon = Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_weapon, this, 410);
                weapon.Att = 1;
                weapon.RefreshInfo();
            }
            else
            {
                // Any other type leaves a plain gold card.
                Singleton<BattleLogic>.Instance.ChangeCard(Pos, ECardType.ECard_gold);
            }
        }
        // This card's own object is hidden 0.29 s later by a timer that disposes itself after one
        // tick.
        Singleton<TimerManager>.Instance.Schedule(0.29f, delegate (Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            cardobj.SetActive(false);
        });
    }
}
