/*
 * Skill card: the base constructor builds it, then Att is rolled with ReSetAtt, both number labels
 * are hidden, and the name, description and icon come from the HeroConfig for skillID.
 */
using UnityEngine;

public class CardSkill : CardBase
{
	public int skillID = 0;

	public CardSkill (int id, int _pos) : base (ECardType.ECard_Skill, _pos)
	{
		skillID = id;
		// ReSetAtt sets MaxAtt as well, unlike the subclasses that assign Att directly.
		ReSetAtt (BattleFuncion.GetRandom (5, 8));
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (false);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);

		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (skillID);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		modelTexture = cf.Icon;
		SetTexture ();
	}
}
