/*
 * The top-bar panel singleton showing the gold count. Awake wires the add button to the gold shop
 * and keeps it hidden until ShowAddGold is called. It also subscribes GoldChange to the gold event
 * and paints the current value once. Every later method checks mono, so calls made while the panel
 * is not built do nothing.
 */
using UnityEngine;

/// <summary>
/// 顶栏：金币数随 GoldChange_event 刷新；英雄、技能界面打开时显示加金币按钮，点了打开金币商店。
/// </summary>
public class MainUI : UILogicBase
{
    private static MainUI _instance;

    public static MainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.MainUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("gold/add").gameObject, (obj) => {
            BuyGoldUI.Instance.Open();
        });
        // The add button starts hidden each time the panel is built, whatever state it had before.
        transform.Find("gold/add").gameObject.SetActive(false);

        // 重新打开时先去掉上次的注册，只留一个
        Singleton<GameEventMgr>.Instance.UnRegisterEvent(BattleConfig.GoldChange_event, GoldChange);
        Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.GoldChange_event, GoldChange);
        // This paints the current gold at once instead of waiting for the first event.
        GoldChange(null);
    }

    // 参数可能是 null，金币数总是从 GameData 取
    void GoldChange(object param)
    {
        // The subscription can fire while the panel is not built; the mono check makes such events
        // do nothing.
        if (mono != null)
        {
            transform.Find("gold/num").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.GetGold().ToString();
        }
    }

    public void ShowAddGold()
    {
        if (mono != null)
        {
            transform.Find("gold/add").gameObject.SetActive(true);
        }
    }

    public void HideAddGold()
    {
        if (mono != null)
        {
            transform.Find("gold/add").gameObject.SetActive(false);
        }
    }
}
