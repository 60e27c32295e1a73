/*
 * Creates a card of type ECard_null: its random Att goes to a hidden label, the hp label and
 * texture are hidden, and its name is fixed. ShowDie only plays the base death effect.
 */
using UnityEngine;

public class NullCald : CardBase
{
    public NullCald(int _pos) : base(ECardType.ECard_null, _pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(false);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = "空";
        cardobj.transform.Find("info/Texture").gameObject.SetActive(false);
    }

    public void ShowDie()
    {
        DieEffect();
    }

}
