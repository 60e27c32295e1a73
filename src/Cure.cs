/*
 * Cure card: it rolls Att with ReSetAtt, shows only the att label, and reads its text and icon
 * from HeroConfig 502.
 */
using UnityEngine;

public class Cure : CardBase
{
	public Cure (int _pos) : base (ECardType.ECard_cure_addHP, _pos)
	{
		ReSetAtt (BattleFuncion.GetRandom (5, 8));
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (true);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (502);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		modelTexture = cf.Icon;
		SetTexture ();
	}

	public void ShowCureEffect ()
	{
		// The effect is parented to the hero's object rather than to this card.
		BattleFuncion.ShowEffect ("huixue_yici_effectpkg", Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 1f);
	}
}
