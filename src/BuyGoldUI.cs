/*
 * Runs the gold shop panel as a lazily created singleton. Open asks PanelManager to build the
 * panel, and Awake then wires its buttons. The two buy buttons pass their parent's name to the
 * purchase interface as an index. PurchaseBack later uses that index to add gold from goldnum,
 * save, play a sound and show the amount.
 */
using UnityEngine;

public class BuyGoldUI : UILogicBase
{
    private static BuyGoldUI _instance;

    public static BuyGoldUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyGoldUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BuyGoldUI);
    }

    /// <summary>
    /// Gold per purchase, indexed by the buy button's parent name: index 0 grants 10000 and index 1
    /// grants 50000.
    /// </summary>
    int[] goldnum = { 10000, 50000 };
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, delegate(GameObject go)
        {
            CloseUI();
        });
        mono.AddClick(transform.Find("info/99/ok").gameObject, ShowMovie);
        mono.AddClick(transform.Find("info/0/ok").gameObject, BuyClick);
        mono.AddClick(transform.Find("info/1/ok").gameObject, BuyClick);
    }


    public void ShowMovie(GameObject go)
    {
        CyritecInterface.GetInstance().ShowMovie((int)EGTeCyriTecEventType.ShowValid);
    }

    public void BuyClick(GameObject go)
    {
        // The parent object's name ("0" or "1") is the purchase index, so renaming those nodes
        // changes which product is bought.
        int index = System.Convert.ToInt32(go.transform.parent.name);
        CyritecInterface.GetInstance().Buy(index);
    }

    /// <summary>
    /// Index must be 0 or 1 to stay inside goldnum; the gold is saved before any sound or popup
    /// plays.
    /// </summary>
    public void PurchaseBack(int index)
    {
        Singleton<GameData>.Instance.AddGold(goldnum[index]);
        Singleton<GameData>.Instance.Save();
        AudioTools.PlaySound("jinbi_soundpkg");
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbi) + " +" + goldnum[index], Color.yellow);
    }

}
