/*
 * Base card for the battle board: the constructor takes a card object from BattleLogic, resets its
 * child nodes and moves it to the slot for Pos, and subclass constructors then fill in the labels
 * and call SetTexture. The remaining methods drive NGUI tweens on that one object for birth,
 * death, selection, moving and shuffling. Death has two routes: a plain shrink-and-hide, or a
 * shrink followed by Changefinish asking BattleLogic to put a new card type at the same Pos.
 * Several steps are timed with TimerManager callbacks.
 */
using UnityEngine;
using System;

public class CardBase
{
	public ECardType cardType;//卡牌类型
	/// <summary>
	/// Counted down by JinKuang and drawn as dots on the info/cd label.
	/// </summary>
	public int CD = 0;
	public int ID = 0;//卡牌ID
	/// <summary>
	/// Checked only in Changefinish, where it decides what a dead monster card turns into.
	/// </summary>
	public bool bChangHongbaoshi = false;
	public string CardName;
	public string CardDesc;
	/// <summary>
	/// Board slot index; it feeds GetCardPosition and is also used as the GameObject name.
	/// </summary>
	public int Pos = 0;//位置
	public GameObject cardobj;
	public string modelTexture = string.Empty;
	/// <summary>
	/// Only ReSetAtt writes this; subclasses that assign Att directly leave it at 5.
	/// </summary>
	public int MaxAtt = 5;
	/// <summary>
	/// Serves as both health and attack: RefreshInfo writes it to the hp and att labels, and Bdie
	/// tests it.
	/// </summary>
	public int Att = 1;
	public EOutType outType = EOutType.EOut_1;
	/// <summary>
	/// Filled lazily from the TweenScale on the "info" child the first time a select effect runs.
	/// </summary>
	private TweenScale selectTween;
	public EFaceType faceType = 0;
	/// <summary>
	/// When set, DieEffect replaces the card instead of shrinking it away.
	/// </summary>
	public bool bWeaponAttack = false;//是不是武器攻击

	public CardBase (ECardType type, int pos)
	{
		// Pos has to be set before BaseInstance and InitPos, which use it for the name and the
		// position.
		Pos = pos;
		cardType = type;
		BaseInstance ();
		InitPos ();
	}

	/// <summary>
	/// Leaves cardobj null; HideSelect is the only method here that checks for that.
	/// </summary>
	public CardBase ()
	{
	
	}

	/**
	 * 获取显示
	 * 实例化显示
	 * 
	 * */
	private void BaseInstance ()
	{
		// Starts the card in a known state: the select border, cd text and zhizhu node are cleared
		// and the texture is shown.
		bChangHongbaoshi = false;
		cardobj = Singleton<BattleLogic>.Instance.GetCardItem ();
		cardobj.name = Pos.ToString ();
		cardobj.SetActive (true);
		cardobj.transform.Find ("info/select").gameObject.SetActive (false);
		cardobj.transform.Find ("info/Texture").gameObject.SetActive (true);
		cardobj.transform.Find ("info/cd").gameObject.GetComponent<UILabel> ().text = string.Empty;
		cardobj.transform.Find ("info/zhizhu").gameObject.SetActive (false);
		ClearEffect ();
	}

	public void ClearEffect ()
	{
		Transform effect = cardobj.transform.Find ("effect");
		// Each pass takes child 0 and unparents it, which lowers childCount; without the
		// unparenting the loop would never end. Children are deactivated, not destroyed.
		while (effect.childCount > 0) {
			Transform effectchild = effect.GetChild (0);
			effectchild.parent = null;
			effectchild.gameObject.SetActive (false);
		}
	}

	/**
	 *  初始化位置
	 * */
	private void InitPos ()
	{
		cardobj.transform.localPosition = Singleton<BattleLogic>.Instance.GetCardPosition (Pos);
		cardobj.transform.localScale = Vector3.one;
		cardobj.transform.localRotation = Quaternion.Euler (Vector3.zero);
		// The texture rotation is reset separately because Jianci rotates that child on its own.
		cardobj.transform.Find ("info/Texture").localRotation = Quaternion.Euler (Vector3.zero);
	}

	public void SetTexture ()
	{
		UITexture tex = cardobj.transform.Find ("info/Texture").gameObject.GetComponent<UITexture> ();
		// Monster art is 205 wide at y -15, skill art is 106 wide, and every other type is 190
		// wide; both of the latter sit at y -11.
		if (cardType == ECardType.ECard_monster) {
			tex.transform.localPosition = new Vector3 (0, -15, 0);
			tex.width = 205;
		} else if (cardType == ECardType.ECard_Skill) {
			tex.transform.localPosition = new Vector3 (0, -11, 0);
			tex.width = 106;
		} else {
			tex.transform.localPosition = new Vector3 (0, -11, 0);
			tex.width = 190;
		}

		// The load is asynchronous, so the texture only appears in the callback. modelTexture must
		// already be set, and the callback reads it again when it fires.
		Singleton<ResourceManager>.Instance.CreateResource (modelTexture, (int id, System.Object param) => {
			tex.mainTexture = (Texture)Singleton<ResourceManager>.Instance.GetResource (modelTexture);
		}, null, null);
	}

	/**
	 * 重置血量攻击
	 * 
	 * */

	public virtual void ReSetAtt (int num)
	{
		Att = num;
		MaxAtt = num;
	}

	/**
	 * 刷新显示信息
	 * 
	 * */
	public virtual void RefreshInfo ()
	{
		// A negative value is clamped, so Att -3 shows as 0 and Bdie still reports death.
		if (Att < 0) {
			Att = 0;
		}
		cardobj.transform.Find ("info/hp").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
	}

	/**
	 * 是否死亡
	 * 
	 * */
	public virtual bool Bdie ()
	{
		if (Att <= 0) {
			return true;
		}
		return false;
	}

	/**
	 * 攻击效果
	 * */
	public virtual void AttackEffect ()
	{
		
	}

	/**
	 * 死亡特效
	 * */
	public void DieEffect ()
	{
		if (bWeaponAttack) {
			DieChangeCard ();
			return;
		}
		// Shrinks the whole card to zero, then hides it once a fixed 1.0 s timer fires, whatever
		// the tween duration is.
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.from = Vector3.one;
		scaleComp.to = Vector3.zero;
		scaleComp.duration = BattleConfig.DieCardScaleEffectTime;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
		Singleton<TimerManager>.Instance.Schedule (1.0f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			finish ();
		}, true);

	}

	/**
	 * 出场动作
	 * */
	public void BornEffect (float delaytime = 0f)
	{
		cardobj.transform.localRotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		float time = 0;
		if (delaytime > 0) {
			// A stagger applies only when a delay is passed. With delaytime 0.5 and Pos 7 the
			// stagger is 0.1 + (7-5)*0.15 = 0.4, so the total delay is 0.9; Pos 2 gets the same
			// 0.4.
			time = 0.1f + Pos * 0.15f;
			if (Pos > 5) {
				time = 0.1f + (Pos - 5) * 0.15f;
			}
		}
		TweenRotation rotaComp = cardobj.GetComponent<TweenRotation> ();
		rotaComp.from = new Vector3 (0, 90, 0);
		rotaComp.to = Vector3.zero;
		rotaComp.duration = 0.3f;
		rotaComp.delay = time + delaytime;
		rotaComp.ResetToBeginning ();
		rotaComp.PlayForward ();
	}

	/**
	 * 宝箱打开特效
	 * */

	public void BoxOpenEffect ()
	{
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.to = Vector3.one;
		// Scaling x from 0 to 1 opens the card edge-first.
		scaleComp.from = new Vector3 (0, 1, 1);
		scaleComp.duration = 0.3f;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
	}

	/**
	 * 改变位置
	 * 
	 * */
	public void ChangePos (int newpos)
	{
		Pos = newpos;
		cardobj.name = Pos.ToString ();
		TweenPosition posComp = cardobj.GetComponent<TweenPosition> ();
		// The tween starts from the card's current spot, so a move that is still running carries
		// on smoothly toward the new slot.
		posComp.from = cardobj.transform.localPosition;
		posComp.to = Singleton<BattleLogic>.Instance.GetCardPosition (Pos);
		posComp.ResetToBeginning ();
		posComp.PlayForward ();
	}


	public void finish ()
	{
		cardobj.SetActive (false);
	}

	/**
	 * 显示防守的border
	 **/
	public void ShowSelect (bool bshowEffect = true)
	{
		cardobj.transform.Find ("info/select").gameObject.GetComponent<UISprite> ().color = Color.white;
		cardobj.transform.Find ("info/select").gameObject.SetActive (true);
		// The border hides itself after 0.3 s; ShowSelectBlue has no such timer.
		Singleton<TimerManager>.Instance.Schedule (0.3f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			cardobj.transform.Find ("info/select").gameObject.SetActive (false);
		}, true);
		if (bshowEffect) {
			if (selectTween == null) {
				selectTween = cardobj.transform.Find ("info").gameObject.GetComponent<TweenScale> ();					
			}
			selectTween.ResetToBeginning ();
			selectTween.PlayForward ();
		}
	}

	/**
	 * 战斗先手，蓝色select
	 * */

	public void ShowSelectBlue ()
	{
		// Unlike ShowSelect, the sprite color is not reset and the border stays on until
		// HideSelect.
		cardobj.transform.Find ("info/select").gameObject.SetActive (true);
		if (selectTween == null) {
			selectTween = cardobj.transform.Find ("info").gameObject.GetComponent<TweenScale> ();
		}
		selectTween.ResetToBeginning ();
		selectTween.PlayForward ();
	}

	/**
	 * 隐藏防守的border
	 **/
	public void HideSelect ()
	{

		if (cardobj != null) {
			cardobj.transform.Find ("info/select").gameObject.SetActive (false);
		}

	}

	/**
	 * 坚刺等    每轮 特效
	 * */
	public virtual bool RoundEffect ()
	{
		return false;
	}

	/**
	 * 替换卡牌
	 * */

	public void DieChangeCard ()
	{
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.from = Vector3.one;
		scaleComp.to = new Vector3 (0, 1, 1);
		scaleComp.duration = 0.3f;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
		// Fires at 0.29 s, just before the 0.3 s shrink ends, so the swap happens while the card
		// is edge-on.
		Singleton<TimerManager>.Instance.Schedule (0.29f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			Changefinish ();
		}, true);
	}

	public virtual void Changefinish ()
	{
		// A dead monster becomes hongbaoshi or gold depending on bChangHongbaoshi; any other type
		// becomes ECard_null.
		if (cardType == ECardType.ECard_monster) {
			if (bChangHongbaoshi) {
				Singleton<BattleLogic>.Instance.ChangeCard (Pos, ECardType.ECard_hongbaoshi, null, 0);
			} else {
				Singleton<BattleLogic>.Instance.ChangeCard (Pos, ECardType.ECard_gold, null, 0);
			}
		} else {
			Singleton<BattleLogic>.Instance.ChangeCard (Pos, ECardType.ECard_null, null, 0);
		}
	
		// The old object stays active for another 0.29 s before it is hidden.
		Singleton<TimerManager>.Instance.Schedule (0.29f, (Timer timer) => {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			cardobj.SetActive (false);
		}, true);
	}

	/**
	 * 洗牌
	 * 
	 * */

	public void XipaiEffect1 ()
	{
		// First half of the shuffle: the card collapses to zero width over 0.25 s.
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.from = Vector3.one;
		scaleComp.to = new Vector3 (0, 1, 1);
		scaleComp.duration = 0.25f;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
	}

	public void XipaiEffect2 ()
	{
		// Reads Pos for both the position and the name, so the caller must update Pos between the
		// two halves.
		cardobj.transform.localPosition = Singleton<BattleLogic>.Instance.GetCardPosition (Pos);
		cardobj.name = Pos.ToString ();
		TweenScale scaleComp = cardobj.GetComponent<TweenScale> ();
		scaleComp.to = Vector3.one;
		scaleComp.from = new Vector3 (0, 1, 1);
		scaleComp.duration = 0.25f;
		scaleComp.ResetToBeginning ();
		scaleComp.PlayForward ();
	}

	public virtual void AttChangeEffect ()
	{
	}
}
