/*
 * Stage-select panel logic with its own lazily created Instance. Awake first runs checkUnlock,
 * then builds one clone of info/item per stage config. Stages GameData has data for show their
 * name and best score, and the rest show their lock text. Each clone is named by its stage id,
 * which StageClick parses back to start that stage's battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选关：开着的关卡显示名字和最高分，点了开始战斗；没开的显示解锁条件。
/// </summary>
public class StageUI : UILogicBase
{
    private static StageUI _instance;

    public static StageUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StageUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.StageUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("AB/Button").gameObject, Back);
        // Runs before the list is built, so stages it records now are seen by the GetStageData
        // checks below.
        checkUnlock();

        GameObject item = transform.Find("info/item").gameObject;
        Transform grid = transform.Find("info/Grid");
        List<HeroConfig> list = DataManager.Instance.GetStageConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject temp = GameObject.Instantiate(item);
            temp.transform.parent = grid;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            // StageClick 用名字取关卡 id
            temp.name = list[i].Id.ToString();
            mono.AddClick(temp, StageClick);

            temp.transform.Find("name").gameObject.GetComponent<UILabel>().text = list[i].Name;
            StageData data = GameData.Instance.GetStageData(list[i].Id);
            if (data != null)
            {
                temp.transform.Find("lock").gameObject.SetActive(false);
                temp.transform.Find("desc").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.zuigaojilu) + data.Score;
            }
            else
            {
                temp.transform.Find("lock").gameObject.SetActive(true);
                temp.transform.Find("desc").gameObject.GetComponent<UILabel>().text = list[i].Lockdesc;
            }
        }
        // 模板在复制完后再隐藏
        item.SetActive(false);
        // Clones copy the template's active state, which is why the template is deactivated only
        // after the loop. repositionNow asks UIGrid to lay out the clones.
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Same rules as HeroInfoUI.checkUnlock: Locktype 1 needs a score of Lockvalue1 on stage
    /// Lockvalue, Locktype 2 needs Lockvalue achievements.
    /// </summary>
    void checkUnlock()
    {
        List<HeroConfig> list = DataManager.Instance.GetStageConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            // Stages that already have data are skipped, so an unlock never touches a stored
            // score.
            if (GameData.Instance.GetStageData(list[i].Id) != null)
            {
                continue;
            }
            if (list[i].Locktype == 1)
            {
                // For Locktype 1, Lockvalue is the id of another stage. With Lockvalue 3 and
                // Lockvalue1 500, this stage is stored with 0 once stage 3 has a score of at least
                // 500.
                StageData sdata = GameData.Instance.GetStageData(list[i].Lockvalue);
                if (sdata != null && sdata.Score >= list[i].Lockvalue1)
                {
                    GameData.Instance.SetStageStore(list[i].Id, 0);
                }
            }
            else if (list[i].Locktype == 2)
            {
                // Locktype 2 compares Lockvalue with GetChengjiuNum, and any other Locktype is
                // never unlocked here.
                if (list[i].Lockvalue <= GameData.Instance.GetChengjiuNum())
                {
                    GameData.Instance.SetStageStore(list[i].Id, 0);
                }
            }
        }
    }

    void StageClick(GameObject go)
    {
        int id = Convert.ToInt32(go.name);
        // A locked stage only shows the zanweijiesuo message.
        if (GameData.Instance.GetStageData(id) == null)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zanweijiesuo));
            return;
        }
        Singleton<BattleLogic>.Instance.CurrentStage = id;
        TalkingDataManager.GetInstance().TDOnBegin(id + "");
        // 同结算界面的重新开始
        BattleUI.Instance.Open();
        // CloseUI does nothing on a panel that is not open, so these calls need no check of which
        // panels are showing.
        CloseUI();
        LoginUI.Instance.CloseUI();
        MainUI.Instance.CloseUI();
    }

    void Back(GameObject go)
    {
        CloseUI();
    }
}
