/*
 * Gold card: it rolls a visible Att and reads its text and icon from HeroConfig 505. It can also
 * turn itself into a hongbaoshi card at the same Pos through a timed shrink.
 */
using UnityEngine;

//金币卡牌

public class Gold : CardBase
{
	public Gold (int _pos) : base (ECardType.ECard_gold, _pos)
	{
		Att = BattleFuncion.GetRandom (3, 7);
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (true);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (505);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		modelTexture = cf.Icon;
		SetTexture ();
	}

	/// <summary>
	/// Same shrink-and-swap timing as DieChangeCard, but it ends in Chang instead of Changefinish.
	/// </summary>
	public void ChangHongbaoshi ()
	{
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.from = Vector3.one;
		scaleComp.to = new Vector3 (0, 1, 1);
		scaleComp.duration = 0.3f;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
		Singleton<TimerManager>.Instance.Schedule (0.29f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			Chang ();
		}, true);
	}

	public void Chang ()
	{
		// Unlike Changefinish, it passes this card to ChangeCard rather than null; the old object
		// is hidden 0.29 s later.
		Singleton<BattleLogic>.Instance.ChangeCard (Pos, ECardType.ECard_hongbaoshi, this, 0);
		Singleton<TimerManager>.Instance.Schedule (0.29f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			cardobj.SetActive (false);
		}, true);
	}
}
