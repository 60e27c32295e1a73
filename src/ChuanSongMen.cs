/*
 * Chuansongmen card: it rolls a hidden Att, uses a fixed texture name, takes its text from
 * HeroConfig 511, and starts an effect under the card's "effect" node.
 */
using UnityEngine;

public class ChuanSongMen : CardBase
{

	public ChuanSongMen (int _pos) : base (ECardType.ECard_chuansongmen, _pos)
	{
		Att = BattleFuncion.GetRandom (5, 10);
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (false);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		// Set before SetTexture because the load reads modelTexture.
		modelTexture = "chuansongmen_iconpkg";
		SetTexture ();
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (511);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		ShowEffect ();
	}

	public void ShowEffect ()
	{
		// The effect is parented to the "effect" child, so ClearEffect removes it when the object
		// is reset.
		BattleFuncion.ShowEffect ("chuansongmen_effectpkg", cardobj.transform.Find ("effect"), Vector3.zero, Vector3.zero, false, -1f);
	}
}
