/*
 * Builds a toggling xianjing card. Each RoundEffect while Att is above 0 flips Bshow, switching
 * between the on texture with Att on the hp label and the off texture with the label showing 0.
 * RefreshInfo clamps negative Att to 0, then redraws for the current Bshow without flipping it.
 */
using UnityEngine;

public class Xianjin : CardBase
{
    /// <summary>
    /// True for the on state; the card starts on.
    /// </summary>
    public bool Bshow;
    public Xianjin(int _pos)
        : base(ECardType.ECard_xianjing, _pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(false);
        cardobj.transform.Find("info/hp").gameObject.SetActive(true);
        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(508);
        CardName = Language.GetLanguage(herocfg.Name);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;

        CardDesc = Language.GetLanguage(herocfg.Desc);
        Bshow = true;
        modelTexture = "xianjing_on_iconpkg";
        SetTexture();
    }
    public override void RefreshInfo()
    {
        if (Att < 0)
            Att = 0;
        if (!Bshow)
        {
            cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = 0 + string.Empty;
            modelTexture = "xianjing_off_iconpkg";
            SetTexture();
        }
        else
        {
            cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = Att.ToString();
            modelTexture = "xianjing_on_iconpkg";
            SetTexture();
        }

    }

    public override bool RoundEffect()
    {
        // With Att 0 or below the card stays in its last state and reports false; otherwise it
        // always reports true.
        if (Att <= 0)
        {
            return false;
        }

        if (Bshow)
        {
            cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = 0 + string.Empty;
            Bshow = false;
            modelTexture = "xianjing_off_iconpkg";
            SetTexture();
        }
        else
        {
            cardobj.transform.Find("info/hp").gameObject.GetComponent<UILabel>().text = Att.ToString();
            Bshow = true;
            modelTexture = "xianjing_on_iconpkg";
            SetTexture();
        }
        return true;

    }
}
