/*
 * Shows the name, description and picture of a single card. Open stores the card and then creates
 * the panel, and Awake reads that stored card. Open must therefore run before the panel awakes.
 * Clicking the background closes the panel.
 */
using UnityEngine;

public class CardInfoUI : UILogicBase
{
    private static CardInfoUI _instance;
    private CardBase card;
    bool bfirstOpen = true;
    public static CardInfoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CardInfoUI();
            }
            return _instance;
        }
    }
    public void Open(CardBase c)
    {
        card = c;
        PanelManager.Instance.CreatePanel(EUILogicType.CardInfoUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        transform.Find("name").gameObject.GetComponent<UILabel>().text = card.CardName;
        transform.Find("desc").gameObject.GetComponent<UILabel>().text = card.CardDesc;
        mono.SetUITexture(transform.Find("Texture").gameObject.GetComponent<UITexture>(), card.modelTexture);
        // Picture width depends on card type: monsters get 350, skills get 169 and every other
        // type gets 300.
        if (card.cardType == ECardType.ECard_monster)
        {
            transform.Find("Texture").gameObject.GetComponent<UITexture>().width = 350;
        }
        else if (card.cardType == ECardType.ECard_Skill)
        {
            transform.Find("Texture").gameObject.GetComponent<UITexture>().width = 169;
        }
        else
        {
            transform.Find("Texture").gameObject.GetComponent<UITexture>().width = 300;
        }

        mono.AddClick(transform.Find("bg").gameObject, (GameObject go) =>
        {
            CloseUI();
        });
    }
}
