/*
 * Builds a card of type ECard_poison_decHP whose Att, drawn from GetRandom(3, 6), is set through
 * ReSetAtt and shown on the att label; name, description and icon come from config 503.
 * ShowPoisonEffect plays a one-off poison effect on the hero's object.
 */
using UnityEngine;

public class poison : CardBase
{
    public poison(int _pos) : base(ECardType.ECard_poison_decHP, _pos)
    {
        ReSetAtt(BattleFuncion.GetRandom(3, 6));
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(true);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(503);
        CardName = Language.GetLanguage(herocfg.Name);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
        CardDesc = Language.GetLanguage(herocfg.Desc);
        modelTexture = herocfg.Icon;
        SetTexture();
    }
    public void ShowPoisonEffect()
    {
        BattleFuncion.ShowEffect("zhongdu_yici_effectpkg", Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 1);
    }
}
