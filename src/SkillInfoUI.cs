/*
 * Builds and drives a skill panel. On Awake it first unlocks any skills whose conditions are now
 * met, then fills a grid with items for up to ten skill configs, and shows the details of the
 * first one. Clicking an item runs skillClick, which records selectSkillid and the highlighted
 * item and fills the detail area. skillLevelUp and ChoiceSkill act on that selected id. The chosen
 * skills, at most three, live in GameData.Instance.SelectSkillList, and both Back and Close save
 * game data before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class SkillInfoUI : UILogicBase
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static SkillInfoUI _instance;

    /// <summary>
    /// Derived in skillClick from the level and written to labels by initpower.
    /// </summary>
    private int power;

    private int maxcd;

    /// <summary>
    /// Level of the skill shown in the detail area, or 1 when that skill is locked.
    /// </summary>
    private int level;

    /// <summary>
    /// Item whose select2 marker is lit, so skillClick can turn it off before lighting the next
    /// one.
    /// </summary>
    private GameObject lastselectobj;

    /// <summary>
    /// Id of the skill in the detail area. Grid items are named by this id, so Find("info/Grid/" +
    /// id) locates them.
    /// </summary>
    private int selectSkillid;

    public SkillInfoUI()
    {
    }

    public static SkillInfoUI Instance
    {
        get
        {
            if (SkillInfoUI._instance == null)
            {
                SkillInfoUI._instance = new SkillInfoUI();
            }
            return SkillInfoUI._instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.SkillInfoUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        //-----公共-----//
        mono.AddClick(transform.Find("AB/Button").gameObject, Back);
        //---------------技能列表-------------//
        checkUnlock();
        GameObject skillitem = transform.Find("info/item").gameObject;
        Transform grid = transform.Find("info/Grid");
        List<HeroConfig> skilllist = DataManager.Instance.GetSkillConfigList();
        GameObject first = null;
        // Only the first ten configs get items: with 12 configs, items are made for indices 0 to
        // 9.
        for (int i = 0; i < skilllist.Count && i<10; i++)
        {

            // Each item is a clone of the template. Its name is set to the skill id so skillClick
            // can parse it back.
            GameObject temp = GameObject.Instantiate(skillitem);
            temp.transform.parent = grid;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            // select marks a skill chosen for SelectSkillList, and select2 marks the skill
            // currently shown. Both markers start off.
            temp.transform.Find("select").gameObject.SetActive(false);
            temp.transform.Find("select2").gameObject.SetActive(false);
            temp.name = skilllist[i].Id.ToString();
            mono.AddClick(temp, skillClick);
            SkillData data = GameData.Instance.GetSkillData(skilllist[i].Id);
            // A skill with no saved data is locked: its overlay is shown and its icon is greyed.
            if (data != null)
            {
                temp.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {

                temp.transform.Find("lock").gameObject.SetActive(true);
                temp.transform.Find("Texture").gameObject.GetComponent<UITexture>().color = Color.gray;
            }
            if (i == 0)
            {
                first = temp;
            }

            if (GameData.Instance.SelectSkillList.Contains(skilllist[i].Id))
            {
                temp.transform.Find("select").gameObject.SetActive(true);
            }
          mono.SetUITexture(temp.transform.Find("Texture").gameObject.GetComponent<UITexture>(), skilllist[i].Icon);
        }
        // Cleared so skillClick(first) has no previous item to unlight.
        lastselectobj = null;
        grid.gameObject.GetComponent<UIGrid>().repositionNow=true;
        // The template at info/item doubles as the large icon in the detail area, since skillClick
        // sets its texture, so its markers are hidden.
        skillitem.transform.Find("select").gameObject.SetActive(false);
        skillitem.transform.Find("select2").gameObject.SetActive(false);
        skillitem.transform.Find("lock").gameObject.SetActive(false);

        skillClick(first);
        //-----------------------技能详情界面----------------//
        mono.AddClick(transform.Find("info/choice").gameObject, ChoiceSkill);

        // Counter such as "[2/3" followed by the label and "]"; the 3 matches the cap in
        // ChoiceSkill.
        transform.Find("info/choicelabel").gameObject.GetComponent<UILabel>().text = "[" + GameData.Instance.SelectSkillList.Count + "/3" +Language.GetLanguage(Language.yixuanze) + "]";
        mono.AddClick(transform.Find("info/up").gameObject, skillLevelUp);
        MainUI.Instance.ShowAddGold();
    }

    private void initpower()
    {
        // Shows the power and maxcd fields, so it must run after skillClick has computed them.
        transform.Find("info/upinfo/liliang").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.liliang)+":" + power;
        transform.Find("info/upinfo/nengliang").gameObject.GetComponent<UILabel>().text =Language.GetLanguage(Language.nengliang)+":"+ maxcd;
    }
    /// <summary>
    /// 技能解锁
    /// </summary>
    private void checkUnlock()
    {
        List<HeroConfig> skilllist = DataManager.Instance.GetSkillConfigList();
        for (int i = 0; i < skilllist.Count; i++)
        {
            SkillData data = GameData.Instance.GetSkillData(skilllist[i].Id);
            if(data!=null)
            {
                continue;
            }
            // Locktype 1 unlocks once the stage with id Lockvalue has a Score of at least
            // Lockvalue1: with Lockvalue 5 and Lockvalue1 3, a score of 3 on stage 5 unlocks it.
            // Locktype 2 compares Lockvalue with GetChengjiuNum. Any other type is never unlocked
            // here. An unlocked skill starts at level 1.
            if(skilllist[i].Locktype==1)
            {
                StageData temp = GameData.Instance.GetStageData(skilllist[i].Lockvalue);
                if (temp != null && temp.Score >= skilllist[i].Lockvalue1)
                {
                    GameData.Instance.SetSkill(skilllist[i].Id, 1);
                }
            }
            else if(skilllist[i].Locktype==2)
            {
                if(skilllist[i].Lockvalue<= GameData.Instance.GetChengjiuNum())
                {
                    GameData.Instance.SetSkill(skilllist[i].Id, 1);
                }
            }
        }
    }
    private void skillLevelUp(GameObject obj)
    {
        // skillClick only shows the up button for skills with data, so data is expected to be
        // non-null here.
        SkillData data = GameData.Instance.GetSkillData(selectSkillid);

        // The cost is indexed by the current level, so a level 2 skill costs SkillLevelUpGold[2].
        // When gold is short, it shows a message, logs an event and opens the gold panel, and
        // nothing else changes.
        if (GameData.Instance.GetGold() < BattleConfig.SkillLevelUpGold[data.Level])
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
            TalkingDataManager.GetInstance().TDOnEvent("skill_levelUp_fail_goldless");
            GoldMovieUI.Instance.Open();
            return;
        }
        GameData.Instance.UseGold(BattleConfig.SkillLevelUpGold[data.Level]);
        TalkingDataManager.GetInstance().TDOnEvent("skill_levelUp_success");
        AudioTools.PlaySound("shengji_soundpkg", 1f, 1f);
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.shengjichenggong), Color.green);
        // The level is raised first so skillClick redraws with it, showing the next cost or the
        // max label. SetSkill then stores the new level.
        data.Level = data.Level + 1;
        skillClick(transform.Find("info/Grid/" + selectSkillid).gameObject);
        GameData.Instance.SetSkill(selectSkillid, data.Level);
        BattleFuncion.ShowEffect("jineng_shengji_effectpkg", transform.Find("info/effect"), Vector3.zero, Vector3.zero, false, 2f, null);
        
    }
    /// <summary>
    /// 选择技能
    /// </summary>
    /// <param name="obj"></param>
    private void ChoiceSkill(GameObject obj)
    {

        // Toggles the selected skill. It is removed if already chosen, or otherwise added unless
        // three are chosen.
        if (GameData.Instance.SelectSkillList.Contains(selectSkillid))
        {
            GameData.Instance.SelectSkillList.Remove(selectSkillid);
            
        }
        else
        {
            if (GameData.Instance.SelectSkillList.Count >= 3)
            {
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.choiceskilltip));
                return;
            }
            GameData.Instance.SelectSkillList.Add(selectSkillid);
           
        }
        // Membership is checked again after the toggle to set the button label and the grid item's
        // select marker.
        if(GameData.Instance.SelectSkillList.Contains(selectSkillid))
        {
            transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yixuanze);
            transform.Find("info/Grid/" + selectSkillid + "/select").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("info/Grid/" + selectSkillid + "/select").gameObject.SetActive(false);
            transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.xuanze);
        }

        transform.Find("info/choicelabel").gameObject.GetComponent<UILabel>().text = "[" + GameData.Instance.SelectSkillList.Count + "/3" + Language.GetLanguage(Language.yixuanze) + "]";
    }
    private void skillClick(GameObject go)
    {
        // Item names hold the skill id as digits; see Awake.
        int skillid = Convert.ToInt32(go.name);
        selectSkillid = skillid;
        HeroConfig data = DataManager.Instance.GetHeroConfig(skillid);
        if (lastselectobj != null)
        {
            lastselectobj.transform.Find("select2").gameObject.SetActive(false);
        }
        go.transform.Find("select2").gameObject.SetActive(true);
        lastselectobj = go;
        transform.Find("info/name").gameObject.GetComponent<UILabel>().text = data.Name;
        transform.Find("info/desc").gameObject.GetComponent<UILabel>().text = data.Desc;
        mono.SetUITexture(transform.Find("info/item/Texture").gameObject.GetComponent<UITexture>(), data.Icon);
        SkillData temp = GameData.Instance.GetSkillData(skillid);
        // Hidden by default and shown again only when the skill is at max level.
        transform.Find("info/maxLabel").gameObject.SetActive(false);
        if (temp != null)
        {
            // At or above Max_level the up button is hidden. Otherwise it shows the next cost,
            // indexed by the current level.
            if(temp.Level >= data.Max_level)
            {
                transform.Find("info/maxLabel").gameObject.SetActive(true);
                transform.Find("info/up").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("info/up").gameObject.SetActive(true);
                transform.Find("info/up/use").gameObject.GetComponent<UILabel>().text = BattleConfig.SkillLevelUpGold[temp.Level].ToString();
            }
            transform.Find("info/choice").gameObject.SetActive(true);
            if (GameData.Instance.SelectSkillList.Contains(skillid))
            {
                transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yixuanze);
            }
            else
            {
                transform.Find("info/choice/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.xuanze);
            }
            transform.Find("info/name").gameObject.GetComponent<UILabel>().text = data.Name + " [00ff00]Lv." + temp.Level;
            transform.Find("info/upinfo").gameObject.SetActive(true);
            transform.Find("info/lockdes").gameObject.SetActive(false);
            level = temp.Level;
            // Each level above 1 adds 1 to power and takes 1 from maxcd: with Att_value {10, 8} at
            // level 3, power is 12 and maxcd is 6.
            maxcd = data.Att_value[1] - (level - 1);
            power= data.Att_value[0] + (level - 1);
        }
        else
        {
            transform.Find("info/up").gameObject.SetActive(false);
            transform.Find("info/choice").gameObject.SetActive(false);
            transform.Find("info/upinfo").gameObject.SetActive(false);
            transform.Find("info/lockdes").gameObject.SetActive(true);
            transform.Find("info/lockdes").gameObject.GetComponent<UILabel>().text =data.Lockdesc;
            // A locked skill shows its base values as level 1.
            level = 1;
            maxcd = data.Att_value[1];
            power= data.Att_value[0];
        }
        initpower();
        // The DecSkillCD skill has no energy line.
        if (data.Skill_type == (int)EBattleSkillType.EBSkillType_DecSkillCD)
        {
            transform.Find("info/upinfo/nengliang").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("info/upinfo/nengliang").gameObject.SetActive(true);
        }
    }
    public void Close()
    {
        // Does the same as Back: save, close, and hide the gold display that Awake showed.
        GameData.Instance.Save();
        CloseUI();
        MainUI.Instance.HideAddGold();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="go"></param>
    private void Back(GameObject go)
    {
        GameData.Instance.Save();
        CloseUI();
        MainUI.Instance.HideAddGold();
    }
}
