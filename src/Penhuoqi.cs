/*
 * Builds a rotating penhuo card with a visible random Att, a random starting facing, and a name
 * and description from config 507 passed through Language. Each RoundEffect while Att is above 0
 * advances faceType by one, wrapping from 3 to 0, and tweens the texture a quarter turn.
 */
using UnityEngine;

public class Penhuoqi : CardBase
{
    public Penhuoqi(int _pos) : base(ECardType.ECard_penhuo, _pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(true);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);

        int oT = BattleFuncion.GetRandom(1, 3);
        oT = 2;
        outType = (EOutType)oT;
        if (outType == EOutType.EOut_1)
        {
            modelTexture = "penhuo_1_iconpkg";
        }
        else if (outType == EOutType.EOut_2)
        {
            modelTexture = "penhuo_2_iconpkg";
        }
        else if (outType == EOutType.EOut_3)
        {
            modelTexture = "penhuo_3_iconpkg";
        }

        int face = BattleFuncion.GetRandom(0, 3);
        faceType = (EFaceType)face;
        SetTexture();

        // The starting angle comes from faceangle1, whose last entry is 90 rather than -270, so it
        // matches where the tween for index 3 ends.
        cardobj.transform.Find("info/Texture").localRotation = Quaternion.Euler(new Vector3(0, 0, faceangle1[(int)faceType]));

        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(507);
        CardName = Language.GetLanguage(herocfg.Name);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;

        CardDesc = Language.GetLanguage(herocfg.Desc);
    }
    int[] faceangle = new[] { 0, -90, -180, -270 };
    int[] faceangle1 = new[] { 0, -90, -180, 90 };
    public override bool RoundEffect()
    {
        if (Att <= 0)
        {
            return false;
        }

        int index = (int)faceType;
        int prev = index;
        index = index + 1;
        if (index > 3)
        {
            index = 0;
        }
        faceType = (EFaceType)index;

        var tran = cardobj.transform.Find("info/Texture");
        var tweenr = tran.gameObject.GetComponent<TweenRotation>();

        // Each step turns by -90 degrees: 0 to -90, -90 to -180, then 180 to 90 and 90 to 0. The
        // last two steps use the equal angles 180 and 90, so every step ends on a faceangle1
        // value.
        if (index == 3)
        {
            tweenr.from = new Vector3(0, 0, 180);
            tweenr.to = new Vector3(0, 0, 90);
        }
        else if (index == 0)
        {
            tweenr.from = new Vector3(0, 0, 90);
            tweenr.to = new Vector3(0, 0, 0);
        }
        else
        {
            tweenr.from = new Vector3(0, 0, faceangle[prev]);
            tweenr.to = new Vector3(0, 0, faceangle[(int)faceType]);

        }
        tweenr.duration = 0.3f;
        tweenr.ResetToBeginning();
        tweenr.PlayForward();

        return true;
    }
}
