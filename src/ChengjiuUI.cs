/*
 * Builds the achievement list by cloning one template row per achievement into a UIGrid. Each row
 * compares the player's progress with its limit. A finished entry shows a mask and green text, and
 * an unfinished one shows a "current/limit" counter. The Back button closes the panel.
 */
using UnityEngine;

public class ChengjiuUI : UILogicBase
{
    private static ChengjiuUI _instance;

    public static ChengjiuUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChengjiuUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ChengjiuUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("AB/Button").gameObject, Back);

        GameObject item = transform.Find("bg/item").gameObject;
        var grid = transform.Find("bg/Grid");
        // Always builds nine rows, so Chengjiu and ChengjiuLimitNum need at least nine entries.
        for (int i = 0; i < 9; i++)
        {
            GameObject obj = GameObject.Instantiate(item);
            obj.transform.parent = grid;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            // Done once progress reaches the limit: 5 of 5 shows the mask, while 3 of 5 shows
            // "3/5".
            if (Singleton<GameData>.Instance.Chengjiu[i] >= Singleton<GameData>.Instance.ChengjiuLimitNum[i])
            {
                obj.transform.Find("num").gameObject.SetActive(false);
                obj.transform.Find("mask").gameObject.SetActive(true);
                obj.transform.Find("desc").gameObject.GetComponent<UILabel>().color = Color.green;
            }
            else
            {
                obj.transform.Find("num").gameObject.SetActive(true);
                obj.transform.Find("mask").gameObject.SetActive(false);
                obj.transform.Find("num").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.Chengjiu[i] + "/" + Singleton<GameData>.Instance.ChengjiuLimitNum[i];
            }
            obj.transform.Find("desc").gameObject.GetComponent<UILabel>().text = Language.GetChengjiuTip(i);
        }
        // The template is hidden only after cloning, so the clones copy its active state and stay
        // visible.
        item.SetActive(false);
        // Tells the UIGrid to lay out the newly added rows.
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    void Back(GameObject go)
    {
        CloseUI();
    }
}
