/*
 * Wraps the battle panel: Awake starts a new battle in BattleLogic and routes the panel's
 * per-frame update to it, and Close ends the battle before closing the panel.
 */
using UnityEngine;

public class BattleUI : UILogicBase
{
    private static BattleUI _instance;

    public static BattleUI Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance  = new BattleUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BattleUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        Singleton<BattleLogic>.Instance.InitNewBattle();
        // BattleLogic.Update runs only as often as the mono invokes UpdateAction.
        mono.UpdateAction = Update;
    }
    
    private void Update()
    {
        Singleton<BattleLogic>.Instance.Update();
    }

    public void Close()
    {
        Singleton<BattleLogic>.Instance.End();
        CloseUI();
    }

    public void CheckSave()
    {
        // Without an attached mono nothing is forwarded.
        if(mono != null)
        {
            Singleton<BattleLogic>.Instance.CheckSave();
        }
    }

}
