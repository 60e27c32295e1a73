/*
 * Two box cards that hide their attack and health labels and show the name, description and icon
 * of a hero config. Open squeezes the card's width to zero over 0.3 s, and a timer at 0.29 s calls
 * Openfinish just before the tween ends. Openfinish asks BattleLogic to put a new card at the same
 * Pos, then hides the box's own object after another 0.29 s. BoxBad becomes a monster or poison
 * card, and BoxGood becomes gold or a healing card.
 */
using System.Linq;
using UnityEngine;

public class BoxBad : CardBase
{
  public BoxBad(int _pos) : base(ECardType.ECard_badBox, _pos){
    Att = BattleFuncion.GetRandom(5,10);
    cardobj.transform.Find("info/att").gameObject.SetActive(false);
    cardobj.transform.Find("info/hp").gameObject.SetActive(false);
    // Config 501 supplies the bad box's text and icon, while BoxGood reads 500.
    HeroConfig conf = Singleton<DataManager>.Instance.GetHeroConfig(501);
    CardName = Language.GetLanguage(conf.Name);
    cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
    CardDesc = Language.GetLanguage(conf.Desc);
    modelTexture = conf.Icon;
    SetTexture();
  }
  public void Open(){
    cardobj.GetComponent<TweenScale>().from = Vector3.one;
    // Scaling x to 0 while keeping y and z shrinks the card sideways like a flip.
    cardobj.GetComponent<TweenScale>().to =new Vector3(0,1,1);
    cardobj.GetComponent<TweenScale>().duration = 0.3f;
    cardobj.GetComponent<TweenScale>().ResetToBeginning();
    cardobj.GetComponent<TweenScale>().PlayForward();
    Singleton<TimerManager>.Instance.Schedule(0.29f,(timer)=>{
        // The timer removes itself on its first tick, so Openfinish runs once per Open.
        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
        Openfinish();
    },true);
  }
  public void Openfinish (){
    int[] monsterlist = {600,601,602,603};
    // Values below 80 give a monster, and all others give the poison card.
    int rand = BattleFuncion.GetRandom(0,100);
    //判断是否遇怪
    if (rand < 80){
      int randMonster = BattleFuncion.GetRandom(0,3);
      // The id picked from monsterlist goes to ChangeCard, with this box as the card being
      // replaced.
      Singleton<BattleLogic>.Instance.ChangeCard(Pos,ECardType.ECard_monster,this,monsterlist[randMonster]);
    }
    else{
      Singleton<BattleLogic>.Instance.ChangeCard(Pos,ECardType.ECard_poison_decHP,this,0);
    }
    Singleton<TimerManager>.Instance.Schedule(0.29f,(timer)=>{
        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
        // The box object is only deactivated, not destroyed.
        cardobj.SetActive(false);
    },true);
  }
}
public class BoxGood : CardBase
{
  public BoxGood(int _pos) : base(ECardType.ECard_goodBox, _pos){
    Att = BattleFuncion.GetRandom(5,10);
    cardobj.transform.Find("info/att").gameObject.SetActive(false);
    cardobj.transform.Find("info/hp").gameObject.SetActive(false);
    HeroConfig conf = Singleton<DataManager>.Instance.GetHeroConfig(500);
    CardName = Language.GetLanguage(conf.Name);
    cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
    CardDesc = Language.GetLanguage(conf.Desc);
    modelTexture = conf.Icon;
    SetTexture();
  }
  public void Open(){
    cardobj.GetComponent<TweenScale>().from = Vector3.one;
    cardobj.GetComponent<TweenScale>().to =new Vector3(0,1,1);
    cardobj.GetComponent<TweenScale>().duration = 0.3f;
    cardobj.GetComponent<TweenScale>().ResetToBeginning();
    cardobj.GetComponent<TweenScale>().PlayForward();
    Singleton<TimerManager>.Instance.Schedule(0.29f,(timer)=>{
        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
        Openfinish();
    },true);
  }
  public void Openfinish(){
    //判断是金币还是奖励
    int rand = BattleFuncion.GetRandom(0,100);
    // Values below 80 give gold, and the rest give a healing card.
    if (rand < 80){
      Singleton<BattleLogic>.Instance.ChangeCard(Pos,ECardType.ECard_gold,this,0);
    }
    else{
      Singleton<BattleLogic>.Instance.ChangeCard(Pos,ECardType.ECard_cure_addHP,this,0);
    }
    Singleton<TimerManager>.Instance.Schedule(0.29f,(timer)=>{
        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
        cardobj.SetActive(false);
    },true);
  }
}
