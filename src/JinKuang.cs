/*
 * Jinkuang card: it hides its rolled Att and starts with CD 3 shown as dots. Each Kaicai call
 * spends one charge, adds gold through BattleLogic and plays an effect, and the card's Att drops
 * to 0 once the charges run out.
 */
using UnityEngine;

public class JinKuang : CardBase
{

	public JinKuang (int _pos) : base (ECardType.ECard_Jinkuang, _pos)
	{
		Att = BattleFuncion.GetRandom (5, 10);
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (false);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		CD = 3;
		setCDLabel ();
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (512);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		modelTexture = cf.Icon;
		SetTexture ();
	}

	private void setCDLabel ()
	{
		string shuzi = string.Empty;
		// One dot per charge, so CD 3 shows "..." and CD 0 shows an empty label.
		for (int i = 0; i < CD; i++) {
			shuzi += ".";
		}
		cardobj.transform.Find ("info/cd").gameObject.GetComponent<UILabel> ().text = shuzi;
	}

	public void Kaicai ()
	{
		CD--;
		setCDLabel ();
		// The gold amount is rolled fresh on each call, independent of Att.
		Singleton<BattleLogic>.Instance.ADDGold (BattleFuncion.GetRandom (5, 10), false, this);
		if (CD == 0) {
			// After three calls CD reaches 0 and Att becomes 0, so Bdie returns true.
			Att = 0;
		}
		// The effect goes under BattleLogic's EffectParent at the card's local position, so it is
		// not removed by ClearEffect.
		BattleFuncion.ShowEffect ("jinkuang_dianji_effectpkg", Singleton<BattleLogic>.Instance.EffectParent, cardobj.transform.localPosition, Vector3.zero, false, 1f);
	}
}
