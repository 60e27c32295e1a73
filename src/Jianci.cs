/*
 * Jianci card: it picks one of three textures from a random outType and a random starting
 * faceType, which sets the texture's z rotation. Each RoundEffect call then turns the texture 90
 * degrees to the next face while Att is above zero.
 */
using UnityEngine;

//坚刺卡牌

public class Jianci : CardBase
{
	/// <summary>
	/// Tween angles indexed by face; RoundEffect reads only entries 0 to 2 from it.
	/// </summary>
	int[] faceangle = new int[] { 0, -90, -180, -270 };
	/// <summary>
	/// Starting angles; face 3 is 90 here, which matches the end of the tween into face 3.
	/// </summary>
	int[] faceangle1 = new int[] { 0, -90, -180, 90 };

	public Jianci (int _pos) : base (ECardType.ECard_jianci, _pos)
	{
		Att = BattleFuncion.GetRandom (5, 10);
		cardobj.transform.Find ("info/att").gameObject.GetComponent<UILabel> ().text = Att.ToString ();
		cardobj.transform.Find ("info/att").gameObject.SetActive (true);
		cardobj.transform.Find ("info/hp").gameObject.SetActive (false);
		int rand = BattleFuncion.GetRandom (1, 3);
		// The roll maps onto the three outType values, each with its own texture.
		outType = (EOutType)rand;
		if (outType == EOutType.EOut_1) {
			modelTexture = "jianci_1_iconpkg";
		} else if (outType == EOutType.EOut_2) {
			modelTexture = "jianci_2_iconpkg";
		} else if (outType == EOutType.EOut_3) {
			modelTexture = "jianci_3_iconpkg";
		}
		HeroConfig cf = Singleton<DataManager>.Instance.GetHeroConfig (506);
		CardName = Language.GetLanguage (cf.Name);
		cardobj.transform.Find ("info/name").gameObject.GetComponent<UILabel> ().text = CardName;
		CardDesc = Language.GetLanguage (cf.Desc);
		rand = BattleFuncion.GetRandom (0, 3);
		faceType = (EFaceType)rand;
		SetTexture ();
		cardobj.transform.Find ("info/Texture").localRotation = Quaternion.Euler (new Vector3 (0, 0, faceangle1 [(int)faceType]));
	}

	public override bool RoundEffect ()
	{
		// A dead card neither turns nor counts as having a round effect.
		if (Att <= 0) {
			return false;
		}
		int index = (int)faceType;
		int prev = index;
		// Faces cycle 0→1→2→3→0.
		index++;
		if (index > 3) {
			index = 0;
		}
		faceType = (EFaceType)index;

		Transform obj = cardobj.transform.Find ("info/Texture");
		TweenRotation rotaComp = obj.gameObject.GetComponent<TweenRotation> ();
		// Faces 3 and 0 use equivalent positive angles: 180→90 stands for -180→-270, and 90→0
		// closes the loop. So every step turns -90 degrees and ends on the angle that faceangle1
		// gives for that face.
		if (index == 3) {
			rotaComp.from = new Vector3 (0, 0, 180);
			rotaComp.to = new Vector3 (0, 0, 90);
		} else if (index == 0) {
			rotaComp.from = new Vector3 (0, 0, 90);
			rotaComp.to = new Vector3 (0, 0, 0);
		} else {
			rotaComp.from = new Vector3 (0, 0, faceangle [prev]);
			rotaComp.to = new Vector3 (0, 0, faceangle [(int)faceType]);
		}
		rotaComp.duration = 0.3f;
		rotaComp.ResetToBeginning ();
		rotaComp.PlayForward ();
		return true;
	}
}
