/*
 * Shows one hero at a time from the hero config table, letting the player page through heroes,
 * pick an owned one for battle, upgrade it or unlock it. Awake first grants heroes whose unlock
 * conditions are now met, then builds a deduplicated id list and points HeroIndex at the current
 * battle hero. Left, Right and the button handlers move HeroIndex or change data and redraw
 * through SetHero. Upgrades set bsave, which Back checks so it saves once on exit, and AdReward
 * grants hero 10, the one whose unlock goes through a movie.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroInfoUI : UILogicBase
{
    private static HeroInfoUI _instance;
    public static HeroInfoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroInfoUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.HeroInfoUI);
    }

    /// <summary>
    /// Hero ids in config order with repeats dropped, so a hero listed more than once appears once
    /// when paging.
    /// </summary>
    List<int> HeroIDList = new List<int>();
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("AB/Button").gameObject, Back);
        mono.AddClick(transform.Find("info/left").gameObject, Left);
        mono.AddClick(transform.Find("info/right").gameObject, Right);
        // Runs before the list is drawn so that a hero unlocked by progress shows as owned on this
        // opening.
        checkUnlock();

        List<HeroConfig> list = DataManager.Instance.GetHeroConfigList();

        HeroIDList.Clear();

        HeroIndex = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (HeroIDList.Contains(list[i].Id) == false)
            {
                HeroIDList.Add(list[i].Id);
            }
        }
        // HeroIndex stays 0 when no listed id equals BattleHeroID; ids [1,2,5] with battle hero 5
        // give HeroIndex 2.
        for (int i = 0; i < HeroIDList.Count; i++)
        {
            if (HeroIDList[i]== Singleton<GameData>.Instance.BattleHeroID)
            {
                HeroIndex = i;
                break;
            }
        }

        SetHero(HeroIDList[HeroIndex]);

        // Selecting an owned hero saves straight away; an unowned hero 10 requests movie 3, and
        // any other locked hero only shows the weijiesuo text.
        mono.AddClick(transform.Find("info/choice").gameObject, (obj)=> {
            if (GameData.Instance.BHaveHero(HeroIDList[HeroIndex]) == true)
            {
                Singleton<GameData>.Instance.BattleHeroID = HeroIDList[HeroIndex];
                SetHero(HeroIDList[HeroIndex]);
                Singleton<GameData>.Instance.Save();
                bsave = true;
            }
            else
            {
                if (HeroIDList[HeroIndex] == 10)
                {
                    CyritecInterface.GetInstance().ShowMovie(3);
                }
                else
                {
                    PopWordUI.Instance.Pop(Language.GetLanguage(Language.weijiesuo));
                }
            }
        });

        mono.AddClick(transform.Find("info/up").gameObject, (obj_) => {
            int id = HeroIDList[HeroIndex];
            HeroData data = Singleton<GameData>.Instance.GetHeroData(id);

            // Cost is looked up by the current level, so heroLevelUpGold[n] is the price of going
            // from level n to n+1; a shortfall also opens GoldMovieUI.
            if (Singleton<GameData>.Instance.GetGold()< BattleConfig.heroLevelUpGold[data.Level])
            {
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu),Color.red);
                TalkingDataManager.GetInstance().TDOnEvent("hero_levelUp_fail_goldless");
                GoldMovieUI.Instance.Open();
                return;
            }

            // Checked after the gold test, so a max-level hero with too little gold gets the
            // shortage message instead of this one.
            if (data.Level >= BattleConfig.heroMaxLevel)
            {
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.zuigaodengji), Color.green);
                return;
            }
            // This handler does not call Save; it sets bsave so that Back saves.
            Singleton<GameData>.Instance.UseGold(BattleConfig.heroLevelUpGold[data.Level]);

            TalkingDataManager.GetInstance().TDOnEvent("hero_levelUp_success");
            bsave = true;
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.shengjichenggong), Color.green);
            BattleFuncion.ShowEffect("juese_shengji_effectpkg", transform.Find("info/Texture"), Vector3.zero,
                Vector3.zero, false, 2f);

            // The level is clamped to heroMaxLevel. It is written to disk
            // only through bsave when Back is pressed.
            data.Level = data.Level+1;
            if (data.Level > BattleConfig.heroMaxLevel)
            {
                data.Level = BattleConfig.heroMaxLevel;
            }

            SetHero(id);
            AudioTools.PlaySound("shengji_soundpkg");
        });

        // Cleared at the end of each Awake, so only changes made during this opening trigger the
        // save in Back.
        bsave = false;
        MainUI.Instance.ShowAddGold();
    }

    /// <summary>
    /// Redraws hero 10 only when mono is non-null; it does not call Save itself.
    /// </summary>
    public void AdReward()
    {
        Singleton<GameData>.Instance.AddHero(10);
        if (mono != null)
        {
            SetHero(10);
        }
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jiesuochenggong), Color.green);
    }
    
    /// <summary>
    /// Checks only heroes that have no HeroData yet. Locktype 1 needs stage Lockvalue to score at
    /// least Lockvalue1, so Lockvalue 3 with Lockvalue1 500 unlocks once stage 3 scores 500;
    /// Locktype 2 needs GetChengjiuNum to reach Lockvalue. Other lock types are never granted here.
    /// </summary>
    public void checkUnlock()
    {
        List<HeroConfig> list = DataManager.Instance.GetHeroConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            var data = GameData.Instance.GetHeroData(list[i].Id);
            if (data == null)
            {
                if (list[i].Locktype == 1)
                {
                    StageData sdata = GameData.Instance.GetStageData(list[i].Lockvalue);
                    if (sdata != null && sdata.Score >= list[i].Lockvalue1)
                    {
                        GameData.Instance.AddHero(list[i].Id);
                    }
                }
                else if (list[i].Locktype == 2)
                {
                    if (list[i].Lockvalue <= GameData.Instance.GetChengjiuNum())
                    {
                        GameData.Instance.AddHero(list[i].Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Index into HeroIDList of the hero on screen; Left and Right keep it within 0..Count-1.
    /// </summary>
    int HeroIndex =0;
    /// <summary>
    /// Redraws every field for one hero id. A hero without HeroData shows level 1 and base HP
    /// Att_value[0]; next-level HP is current HP plus Level_att[0], so HP 100 with Level_att[0] 20
    /// shows 100 and 120.
    /// </summary>
    void SetHero(int id)
    {
        HeroConfig config = DataManager.Instance.GetHeroConfig(id);

        transform.Find("info/name").gameObject.GetComponent<UILabel>().text = config.Name;
        transform.Find("info/desc").gameObject.GetComponent<UILabel>().text = config.Desc;

        HeroData data = GameData.Instance.GetHeroData(id);
        int level = 1;
        int Hp = config.Att_value[0];
        int record= 0;
        if (data != null)
        {
            level = data.Level;
            Hp = data.GetMaxHp();
            record = data.Score;
        }

        transform.Find("info/up/gold").gameObject.GetComponent<UILabel>().text = BattleConfig.heroLevelUpGold[level].ToString();
        transform.Find("info/up/HP/1").gameObject.GetComponent<UILabel>().text = Hp.ToString();
        transform.Find("info/up/HP/2").gameObject.GetComponent<UILabel>().text = (Hp+config.Level_att[0]).ToString();

        transform.Find("info/level").gameObject.GetComponent<UILabel>().text = "Lv."+ level;
        transform.Find("info/record").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.zuigaojilu) + record;

        UITexture texture = transform.Find("info/Texture").gameObject.GetComponent<UITexture>();
        // Owned heroes show the upgrade block, with a MAX label and hidden cost and next HP at
        // heroMaxLevel; locked heroes are greyed, the block is hidden and the record label takes
        // the unlock description.
        if (data!=null)
        {
            transform.Find("info/choice/Label").gameObject.SetActive(true);
            transform.Find("info/choice/lock").gameObject.SetActive(false);
            transform.Find("info/up").gameObject.SetActive(true);
            texture.color = Color.white;
            if (level < BattleConfig.heroMaxLevel)
            {
                transform.Find("info/up/gold").gameObject.SetActive(true);
                transform.Find("info/up/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.shengji);
                transform.Find("info/up/HP/2").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("info/up/gold").gameObject.SetActive(false);
                transform.Find("info/up/Label").gameObject.GetComponent<UILabel>().text ="MAX";
                transform.Find("info/up/HP/2").gameObject.SetActive(false);
            }

            if (GameData.Instance.BattleHeroID == id)
            {
                transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yixuanze);
            }
            else
            {
                transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.xuanze);
            }
        }
        else
        {
            transform.Find("info/up").gameObject.SetActive(false);
            transform.Find("info/choice/Label").gameObject.SetActive(false);
            transform.Find("info/choice/lock").gameObject.SetActive(true);
            transform.Find("info/record").gameObject.GetComponent<UILabel>().text = config.Lockdesc;
            texture.color = Color.gray;
            // Hero 10 shows the choice label with the guankanyige text in place of the lock icon,
            // matching the movie request in the choice handler.
            if (id == 10)
            {
                transform.Find("info/choice/Label").gameObject.SetActive(true);
                transform.Find("info/choice/lock").gameObject.SetActive(false);
                transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guankanyige);
            }
        }

        mono.SetUITexture(texture, config.Icon);
    }

    void Left(GameObject go)
    {
        // Wraps around: with four heroes, Left from index 0 goes to 3.
        HeroIndex--;
        if (HeroIndex<0)
        {
            HeroIndex = HeroIDList.Count - 1;
        }
        SetHero(HeroIDList[HeroIndex]);
    }

    void Right(GameObject go)
    {
        // Wraps from the last index back to 0.
        HeroIndex++;
        if (HeroIndex > HeroIDList.Count-1)
        {
            HeroIndex = 0;
        }
        SetHero(HeroIDList[HeroIndex]);
    }
    bool bsave = false;

    /// <summary>
    /// Saves only if bsave was set since Awake, then closes and hides the add-gold element that
    /// Awake showed.
    /// </summary>
    void Back(GameObject go)
    {
        if (bsave)
        {
            Singleton<GameData>.Instance.Save();
        }
        CloseUI();
        MainUI.Instance.HideAddGold();
    }

}
