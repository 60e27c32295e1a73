/*
 * Builds a card of type ECard_xipai with a random Att that neither label shows. Its name and
 * description come from config 510 through Language, and its icon from the same entry.
 */
using UnityEngine;

public class Xipai : CardBase
{
    public Xipai(int _pos) : base(ECardType.ECard_xipai, _pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(false);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(510);
        CardName = Language.GetLanguage(herocfg.Name);

        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;

        CardDesc = Language.GetLanguage(herocfg.Desc);
        modelTexture = herocfg.Icon;
        SetTexture();
    }
}
