/*
 * Hongbaoshi card: it rolls a visible Att and takes its text and icon from HeroConfig 514.
 */
using UnityEngine;

//红宝石卡牌

public class Hongbaoshi : CardBase
{
	public Hongbaoshi (int _pos) : base (ECardType.ECard_hongbaoshi, _pos)
	{
		Att = BattleFuncion.GetRandom (5, 10);
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (true);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (514);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		modelTexture = cf.Icon;
		SetTexture ();
	}
}
