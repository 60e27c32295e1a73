/*
 * Runs one battle on a grid of ten cards, positions 1-5 in the bottom row and 6-10 in the top row,
 * with the hero standing on a bottom-row slot given by heroPos. InitNewBattle resets the shared
 * state, deals a card to every slot and schedules the move into EBattle_choice. A click reaches
 * DoHeroChoice through CardClick, which applies the chosen card to the hero and starts a timed
 * effect state. Update then counts effectTime down, and ChangeState runs the card checks: removing
 * dead cards, dropping top cards into bottom gaps, refilling the top row, running round effects
 * and turning gold runs into gems, until play returns to EBattle_choice. The battle ends through
 * DecHeroHp at zero HP or through BackClick, and both paths reach BattleEnd, which stores the
 * result and switches back to the login UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleLogic : Singleton<BattleLogic>
{
		/// <summary>
		/// Selects the scene table in InitSceneData and is compared with unlock Lockvalue entries,
		/// stage tips and the stage thresholds in ChangeCard. Nothing in this class assigns it.
		/// </summary>
		public int CurrentStage=1;
		//Stage num
		
		private Transform transform;

		private HeroData heroData;

	   /// <summary>
	   /// Z rotation in degrees for each EFaceType value, read by penhuoEffect. The index must stay
	   /// within 0-3, and ShowPenhuoqiEffect wraps its computed faces into that range.
	   /// </summary>
	   private int[]  faceangle1={0,-90,-180,90};

	   public Transform EffectParent;

		/// <summary>
		/// Current state of the turn machine. Card actions, selling and card skills act only in
		/// EBattle_choice. Once the state is EBattle_end, ChangeState refuses any further change.
		/// </summary>
		public EBattleState  battleState=EBattleState.EBattle_choice;

		/// <summary>
		/// Counts every gold card that CheckChangeGold turns into a hongbaoshi during this battle.
		/// BattleEnd passes the count to GameData.
		/// </summary>
		private int hongbaoshiNum=0;

		/// <summary>
		/// Sum of Other_pct over the scene entries whose id and weight are both positive,
		/// recomputed by InitSceneData. CreateOtherCard uses it as the upper bound of its weighted
		/// roll. MonsterTotleWight plays the same role for monsters.
		/// </summary>
		private int OtherTotleWight=10;//totle wight num
		private int MonsterTotleWight=10;

		/// <summary>
		/// The live cards on the grid. GetCardBase finds a card by its Pos, so each position should
		/// be held by one card at most. The card-check state removes dead entries and adds new ones
		/// here.
		/// </summary>
		private List<CardBase> cardList=new List<CardBase>();//card list
		/// <summary>
		/// Pool of card GameObjects used by GetCardItem. Clearing it at battle start and in End
		/// drops the references but destroys nothing.
		/// </summary>
		private  List<GameObject>  cardObjList=new  List<GameObject> ();

		/// <summary>
		/// Holds at most one hero, one skill and one stage config that the player lacks and that
		/// unlock at this stage. ChangeGold announces and removes an entry once the battle's gold
		/// reaches its Lockvalue1.
		/// </summary>
		private List<HeroConfig> UnLockList=new List<HeroConfig>();



		/// <summary>
		/// Seconds left before Update moves the current timed state on to the card check.
		/// ChangeState sets it, and so do the actions that write battleState directly.
		/// </summary>
		private float effectTime=1;

		/// <summary>
		/// The hero's slot in the bottom row, 1 to 5. The hero can only step to a slot within one
		/// of it.
		/// </summary>
		public int heroPos=3;

		public BHero hero;

		/// <summary>
		/// Last card resolved by DoHeroChoice. When the battle ends, its shrink tween is delayed to
		/// 1.5 s so it disappears after the others.
		/// </summary>
		private CardBase ClickCard;

		
		//Skill num 
		public int heroSkillCDDecNum=0;// hero  skill  num



		/// <summary>
		/// When true, InitNewBattle keeps the previous gold and card skills instead of resetting
		/// them. This class never sets it.
		/// </summary>
		public bool bMovieRevive=false;


		/// <summary>
		/// Cards created since the last skill card. CreateRandomCard forces a skill card once this
		/// passes 40, and a skill card drawn from the scene table also resets it.
		/// </summary>
		private int CardSkillIndex=0;

		private List<int> CardSkillList=new List<int>();

		/// <summary>
		/// Cards created in this battle. CreateMonster raises the upper attack bound of strong
		/// monsters by one for every 60 cards.
		/// </summary>
		private int CreateCardNum=0;
        //Create card  num


		private int gold=0;

		private UILabel  goldLabel;

		/// <summary>
		/// Reserve weapons kept for the TieJiang hero skill, at most two because AddWeapon refuses
		/// a third. The first reserve is equipped when the current weapon breaks or is sold.
		/// </summary>
		private List<WeaponItem>  weaponitemList=new List<WeaponItem>();






		/// <summary>
		/// Sets up a battle. The order matters: transform must be set before any Find call,
		/// sceneConfig and heroData must exist before cards are dealt, and the timers that enable
		/// input are scheduled near the end.
		/// </summary>
		public void  InitNewBattle()
		{

			transform=BattleUI.Instance.transform;
			// Hides the card template so that only the pooled clones show.
			transform.Find("item").gameObject.SetActive(false);
			cardObjList.Clear();
			cardList.Clear();

			// Flying and burst effects are parented here so they can cross between cards in local
			// coordinates.
			EffectParent=GameObject.Find("UIRoot_uipkg/Camera/EffectObject").transform;

			// Must run before dealing, because CreateRandomCard reads sceneConfig and the weight
			// totals computed here.
			InitSceneData();


			// CreateOtherCard reads heroData.SkillType while the cards are dealt, so heroData must
			// be loaded before the loop.
			heroData=GameData.Instance.GetHeroData(GameData.Instance.BattleHeroID);


			// Deals positions 1 to 10 in order. cardList grows during the loop, so once more than
			// six cards exist the monster balancing in CreateRandomCard starts to shape the later
			// draws.
			for(int i=1;i<=10;i++)
			{
				CardBase card=CreateRandomCard(i);
				card.BornEffect(0.2f);
				cardList.Add(card);
			}
			// The deal advanced this counter. Resetting it makes the forced skill card arrive 40
			// draws into play.
			CardSkillIndex=0;

			heroSkillCDDecNum=0;


			hongbaoshiNum=0;

         hero=new BHero(transform.Find("hero").gameObject);

		   // In EBattle_null, Update does nothing and CardClick only highlights, so input waits
		   // until one of the timers below switches to EBattle_choice.
		   battleState=EBattleState.EBattle_null;



			// For a first-time player (TeachID 0) the tutorial opens at 1 s, starts on the hero at
			// 1.5 s, and only then is choice enabled. Otherwise choice is enabled after 1 s.
			if(GameData.Instance.TeachID==0)
		    {

			   Singleton<TimerManager>.Instance.Schedule(1,delegate(Timer timer) {
						// Every scheduled callback in this class first disposes its own timer tick
						// handler before doing its work.
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                    TeachUI.Instance.Open();

				});
               
			   Singleton<TimerManager>.Instance.Schedule(1.5f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                    TeachUI.Instance.StartTeach(hero.heroobj);
                    ChangeState(EBattleState.EBattle_choice);
				});

			}
			else
			{
					Singleton<TimerManager>.Instance.Schedule(1f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    ChangeState(EBattleState.EBattle_choice);
				});

			}



			// Clears any selection left from the last battle; otherwise entering EBattle_choice
			// would replay a click on a card that no longer exists.
			lastClickCard=null;
            ClickCard=null;


			// Wires the sell and back buttons to SellWeaponClick and BackClick.
			BattleUI.Instance.mono.AddClick(transform.Find("bottom/sell").gameObject,SellWeaponClick);

			BattleUI.Instance.mono.AddClick( transform.Find("bottom/back").gameObject,BackClick);

			//Set weapon icon
			CheckSellWeapon();

		

			// The label shows the battle's own gold total, which only ChangeGold updates.
			goldLabel=transform.Find("AT/Label").gameObject.GetComponent<UILabel>();
			goldLabel.text="0";

			// ChangeGold stays subscribed until End unregisters it.
			GameEventMgr.Instance.RegisterEvent(BattleConfig.GoldChange_event,ChangeGold);


			heroPos=3;

			// Emptied first so that InitSkill holds only this battle's selected skills.
			BattleSkillList.Clear();


			InitSkill();



			// Hides the reserve-weapon template and removes both the reserve icons and the list
			// from the previous battle.
			transform.Find("weaponitem").gameObject.SetActive(false);
			GlobalFunction.ClearChild(transform.Find("weaponlist"));
			weaponitemList.Clear();


			AudioTools.PlayMusic("battle1_soundpkg",0.6f,true);


			transform.Find("cardskilllist/item").gameObject.SetActive(false);

            transform.Find("Paneltip").gameObject.SetActive(false);
            transform.Find("skilleffect").gameObject.SetActive(false);

            // Revive path: gold carries over and its label is restored. The held card skills are
            // rebuilt through AddCardSkill, because that method creates the icon as well as
            // recording the id.
            if (bMovieRevive==true)
            {
                goldLabel.text=gold+"";

                // Copies the ids first and clears the list, because AddCardSkill appends to
                // CardSkillList and refuses once it holds three. For example, with [516, 519]
                // held, the list is emptied and both ids are added back together with their icons.
                List<int> templist=new List<int>();
                for(int i=0;i<CardSkillList.Count;i++)
                {
                    templist.Add(CardSkillList[i]);
                }
                CardSkillList.Clear();
                for(int i=0;i<templist.Count;i++)
                {
                    AddCardSkill(templist[i],null);
                }

                Singleton<TimerManager>.Instance.Schedule(0.5f,delegate(Timer timer) {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    PopWordUI.Instance.Pop(Language.GetLanguage(Language.jixutiaozhan),Color.green);
                                       
                });
            }
            else
            {
                // Fresh-battle path: gold and card skills reset, the level counter advances and
                // the stage unlocks are collected.
                gold=0;

            CardSkillList.Clear();

		TalkingDataManager.GetInstance().TDOnEvent("Battle_start");
		GameData.Instance.Level++;
		TalkingDataManager.GetInstance().TDSetLevel(GameData.Instance.Level);

		            // Zeroed after the deal, so the ten dealt cards do not count toward the
		            // monster range boost in a fresh battle.
		            CreateCardNum=0;

		            // Must follow CurrentStage being set, because unlock matching compares against
		            // it.
		            CheckUnlock();


		            // From stage 307 up, the tip index is the offset from 307; stage 309, for
		            // example, reads tip 2. An empty tip shows nothing.
		            if(CurrentStage>=307 ) {
			            string tip=Language.GetStageTip(CurrentStage-307);
			            if(!string.IsNullOrEmpty(tip)) {
				            PopWordUI.Instance.ShowTopTip(tip);
			            }
		            }

            }




		    // Some hero skill types start with card skills: one 516, or two 517, or two 520.
		    // AddCardSkill's limit of three still applies, so after a revive these may be dropped.
		    if(heroData.SkillType==EHeroSkillType.EHSkill_penghuo)
		    {
		        AddCardSkill(516,null);
		    }
		    else if(heroData.SkillType==EHeroSkillType.EHSkill_fangshi)
		    {
		        AddCardSkill(517,null);
		        AddCardSkill(517,null);
		    }
		    else if(heroData.SkillType==EHeroSkillType.EHSkill_GoldDouble)
		    {
		        AddCardSkill(520,null);
		        AddCardSkill(520,null);
		    }

            // Hides the reach hint that ShowChoiceTip shows.
            transform.Find("tip").gameObject.SetActive(false);


		}

		/// <summary>
		/// Three scans over the hero, skill and stage configs. Each scan stops at its first match,
		/// so at most one entry of each kind is added, and only when the player has no data for
		/// that id and its Locktype is 1 with Lockvalue equal to CurrentStage.
		/// </summary>
		public void CheckUnlock()
		{
			UnLockList.Clear();
			List<HeroConfig> herolist=Singleton<DataManager>.Instance.GetHeroConfigList();
			for(int i=0;i<herolist.Count;i++)
			{
				HeroData d=GameData.Instance.GetHeroData(herolist[i].Id);
				if(d==null&&herolist[i].Locktype==1&&herolist[i].Lockvalue==CurrentStage)
				{
					UnLockList.Add(herolist[i]);
					break;
				}
			}
			List<HeroConfig> skilllist=Singleton<DataManager>.Instance.GetSkillConfigList();
			for(int i=0;i<skilllist.Count;i++)
			{
				SkillData d=GameData.Instance.GetSkillData(skilllist[i].Id);
				if(d==null&&skilllist[i].Locktype==1&&skilllist[i].Lockvalue==CurrentStage)
				{
					UnLockList.Add(skilllist[i]);
					break;
				}
			}
			List<HeroConfig> stagelist=Singleton<DataManager>.Instance.GetStageConfigList();
			for(int i=0;i<stagelist.Count;i++)
			{
				StageData d=GameData.Instance.GetStageData(stagelist[i].Id);
				if(d==null&&stagelist[i].Locktype==1&&stagelist[i].Lockvalue==CurrentStage)
				{
					UnLockList.Add(stagelist[i]);
					break;
				}
			}
		}





		#region skill

		/// <summary>
		/// One entry per selected skill, built by InitSkill. ChangeBattleSkillCD lowers every
		/// cooldown, and LangPress uses up a ready yaoshuiBaozhao skill.
		/// </summary>
		private List<BattleSkill> BattleSkillList=new List<BattleSkill>();


		/// <summary>
		/// Works out the hero skill cooldown reduction, sorts the selected skill ids and creates
		/// one icon and BattleSkill for each. The sort runs before the icons are built so they
		/// appear in ascending id order.
		/// </summary>
		private void InitSkill()
		{

			heroSkillCDDecNum=0;
			for(int i=0;i<GameData.Instance.SelectSkillList.Count;i++)
			{
				HeroConfig skillconfig=Singleton<DataManager>.Instance.GetSkillConfig(GameData.Instance.SelectSkillList[i]);
				// The DecSkillCD skill sets the hero skill CD reduction to Att_value[0] plus level minus
				// 1; e.g. 2 at level 3 gives 4. A later such skill overwrites an earlier one.
				if(skillconfig.Skill_type==(int)EBattleSkillType.EBSkillType_DecSkillCD)
				{
					SkillData skilldata=GameData.Instance.GetSkillData(GameData.Instance.SelectSkillList[i]);//技能升级
					int skillLv=skilldata.Level;	
					heroSkillCDDecNum=skillconfig.Att_value[0]+(skillLv-1);
				}
			}



			// The template is activated while it is cloned so the clones start active, then hidden
			// again at the end.
			GameObject skillobj=transform.Find("skill/item").gameObject;
			Transform grid=transform.Find("skill");
			skillobj.SetActive(true);

            // An in-place ascending bubble sort of GameData's own list, so the new order remains
            // after the battle. For example, [12, 3, 7] becomes [3, 7, 12].
            for (int j = 0; j < GameData.Instance.SelectSkillList.Count; j++ )
            {
                for (int i = 0; i < GameData.Instance.SelectSkillList.Count - j - 1; i++)
                {
                    if (GameData.Instance.SelectSkillList[i] > GameData.Instance.SelectSkillList[i + 1])
                    {
                        int temp = GameData.Instance.SelectSkillList[i];
                        GameData.Instance.SelectSkillList[i] = GameData.Instance.SelectSkillList[i + 1];
                        GameData.Instance.SelectSkillList[i + 1] = temp;

                    }

                }
            }

			for(int i=0;i<GameData.Instance.SelectSkillList.Count;i++)
			{
				GameObject item= GameObject.Instantiate(skillobj);
				item.transform.parent=grid;
				item.transform.localScale=Vector3.one;
				item.transform.localPosition=Vector3.zero;

				// The icon is named after its skill id.
				item.name=GameData.Instance.SelectSkillList[i]+"";

				BattleSkill skill=new BattleSkill(GameData.Instance.SelectSkillList[i],item);
				BattleSkillList.Add(skill);
			}
			skillobj.SetActive(false);
			// Asks the UIGrid to lay out the new icons.
			grid.gameObject.GetComponent<UIGrid>().repositionNow=true;
		}


		/// <summary>
		/// Adds num to GameData's gold. The amount doubles only when bgold is set and the hero has
		/// the GoldDouble skill: a gold card worth 5 then gives 10. Hongbaoshi cards and weapon
		/// sales pass false. With a parent card, a coin or gem effect flies from that card. The
		/// battle's own gold field is not changed here.
		/// </summary>
		public void ADDGold(int num,bool bgold=false, CardBase parent=null)
		{
			if(bgold && heroData.SkillType==EHeroSkillType.EHSkill_GoldDouble)
			{
				num*=2;
			}

			if(parent!=null)
			{
			if(parent.cardType==ECardType.ECard_hongbaoshi)
			{
				CreateJiBiEffect(false,parent.cardobj.transform.localPosition,1);
			}
			else
			{
				
				CreateJiBiEffect(true,parent.cardobj.transform.localPosition,1);
			}
			}

			GameData.Instance.AddGold(num);
		}

		/// <summary>
		/// Creates a coin or gem effect under EffectParent at startpos, moves it with iTween to the
		/// fixed local point (-58, 637, 0) over time seconds, and destroys it when the move ends.
		/// </summary>
		public void CreateJiBiEffect(bool bjinbi, Vector3 startpos,int num,float time=0.4f)
		{
			string resourcepath="jinbi_feixing_effectpkg";
			if(!bjinbi)
			{
				resourcepath="hongbaoshi_feixing_effectpkg";
			}
			

				GameObject obj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(resourcepath)) as GameObject;
				obj.transform.parent=EffectParent;
				obj.transform.localScale=Vector3.one;
				obj.transform.localPosition=startpos;

				Hashtable hashtable = new Hashtable();
				hashtable.Add("easeType", iTween.EaseType.easeInOutQuad);
				hashtable.Add("time", time);
				hashtable.Add("position", new Vector3(-58,637,0));
				hashtable.Add("islocal", true);
				
				
				iTween.MoveTo(obj, hashtable);

				GameObject.Destroy(obj,time);

		}

		/// <summary>
		/// Gold cards lower every skill cooldown by 1 and hongbaoshi cards by 3.
		/// </summary>
		private void ChangeBattleSkillCD(int num)
		{
			for(int i=0;i<BattleSkillList.Count;i++)
			{
				BattleSkillList[i].DecCD(num);
			}
		}
		
		#endregion




		/// <summary>
		/// Handles the gold-change event. A null payload is ignored, and any other payload is
		/// converted to int and added to the battle total. The label updates 0.3 s later, roughly
		/// as the flying effect arrives.
		/// </summary>
		private void ChangeGold(object b)
		{
			if(b==null) return;
			int gin=Convert.ToInt32(b);
			gold+=gin;

			Singleton<TimerManager>.Instance.Schedule(0.3f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
					

			goldLabel.text=gold+"";
			});



	
			// Announces at most one reached unlock per event and removes it so it is shown only
			// once. A second entry reached at the same time waits for the next gold change.
			for(int i=0;i<UnLockList.Count;i++)
			{
				if(UnLockList[i].Lockvalue1<=gold)
				{
					PopWordUI.Instance.ShowTopTip("[00ff00]"+UnLockList[i].Name+"[-] "+Language.GetLanguage(Language.jiesuo));
					UnLockList.RemoveAt(i);
					break;
				}
			}


		}

	

		/// <summary>
		/// Asks for confirmation, then opens the transition effect and calls BattleEnd 0.3 s later.
		/// </summary>
		private void BackClick(GameObject obj)
		{

            MessageBoxUI.Instance.OpenMassageConfim(Language.GetLanguage(Language.BackTip),delegate(bool back) {
            if(back==true){

				TalkingDataManager.GetInstance().TDOnFailed(Singleton<BattleLogic>.Instance.CurrentStage+"","click exit");

            ChangeDayEffectUI.Instance.Open(1f);

            Singleton<TimerManager>.Instance.Schedule(0.3f,delegate(Timer timer) {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
			     BattleEnd();
            });

            }});

		}


		/// <summary>
		/// Stores the gem count, the stage result and the hero score from this battle's gold,
		/// unsubscribes through End, and swaps BattleUI for LoginUI. The swap is repeated 0.2 s
		/// later.
		/// </summary>
		private void BattleEnd()
		{
			Singleton<GameData>.Instance.ChengjiuHongbaoshiNum(hongbaoshiNum);
			Singleton<GameData>.Instance.SetStageStore(CurrentStage,gold);
            heroData.SetScore(gold);
			End();

			BattleUI.Instance.Close();
		    LoginUI.Instance.Open();

			Singleton<TimerManager>.Instance.Schedule(0.2f,delegate(Timer timer) {
				Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

			BattleUI.Instance.Close();
			
			LoginUI.Instance.Open();
			});

		}



		/// <summary>
		/// Stores the stage result and hero score and saves GameData, but only when the battle has
		/// earned some gold.
		/// </summary>
		public void CheckSave()
		{
			if(gold>0)
			{
				
			Singleton<GameData>.Instance.SetStageStore(CurrentStage,gold);
                heroData.SetScore(gold);

				Singleton<GameData>.Instance.Save();
			}
		}

		/// <summary>
		/// Unsubscribes from gold events and forgets the cards. The card GameObjects are left as
		/// they are.
		/// </summary>
		public void End()
		{
			GameEventMgr.Instance.UnRegisterEvent(BattleConfig.GoldChange_event,ChangeGold);
			cardObjList.Clear();
			cardList.Clear();
		}


		/// <summary>
		/// The spawn table for the current stage. Its Other_* and Monster_* lists are parallel and
		/// are read with the same index.
		/// </summary>
		SceneConfig  sceneConfig=null;

		/// <summary>
		/// Loads the stage's table, falling back to stage 1's, and sums the weights. The sums use
		/// the same filter (positive id and positive weight) as the draw loops, so the rolls line
		/// up with them. For example, ids all positive with pct [30, 0, 20] give a total of 50.
		/// </summary>
		private void InitSceneData()
		{

			sceneConfig=Singleton<DataManager>.Instance.GetSceneConfig(CurrentStage);
			if(sceneConfig==null)  sceneConfig=Singleton<DataManager>.Instance.GetSceneConfig(1);



			OtherTotleWight=0;
			for(int i=0;i<sceneConfig.Other_ids.Count;i++)
			{
				if(sceneConfig.Other_ids[i]>0&&sceneConfig.Other_pct[i]>0)
				{
					OtherTotleWight+=sceneConfig.Other_pct[i];
				}

			}


			MonsterTotleWight=0;
			for(int i=0;i<sceneConfig.Monster_ids.Count;i++)
			{
				if(sceneConfig.Monster_ids[i]>0&&sceneConfig.Monster_pct[i]>0)
				{
					MonsterTotleWight+=sceneConfig.Monster_pct[i];
				}
				
			}



		}


		#region card


		/// <summary>
		/// Picks what to create next. After more than 40 draws without a skill card it forces one.
		/// With more than six cards on the grid it counts monsters whose Att is above 1: under four
		/// gives a 60% roll for a monster, six or more a 60% roll for another card. Otherwise a
		/// roll below Monster_totle_pct makes a non-monster card and anything else makes a monster;
		/// with 30, rolls 0-29 give CreateOtherCard.
		/// </summary>
		public CardBase CreateRandomCard(int pos)
		{

			CreateCardNum+=1;
			// Both counters rise for every call, including the rerolls that CreateOtherCard makes
			// when three weapons are already on the grid.
			CardSkillIndex+=1;

			if(CardSkillIndex>40)
			{
				CardSkillIndex=0;
				// The forced skill card gets an id drawn by GetRandom(516, 520).
				return new CardSkill(BattleFuncion.GetRandom(516,520),pos);
			}

			if(cardList.Count>6)
			{
				int monsterNum=0;
				for(int i=0;i<cardList.Count;i++)
				{
					if(cardList[i].cardType==ECardType.ECard_monster&&cardList[i].Att>1)
					{
						monsterNum++;
					}
				}
				if(monsterNum<4)  
				{
				int rand=BattleFuncion.GetRandom(0,100);

				   if(rand<60)
				   {
			          return CreateMonster(pos);
				   }
				}
				else if(monsterNum>=6)
				{
					int rand=BattleFuncion.GetRandom(0,100);
					
					if(rand<60)
					{
						return CreateOtherCard(pos);
					}
				}
			}


		    int randmon=BattleFuncion.GetRandom(0,100);
		    if(randmon<sceneConfig.Monster_totle_pct)
			{
			return CreateOtherCard(pos);
			}

			return CreateMonster(pos);

		}





		/// <summary>
		/// Some hero skills get a chance at a bonus weapon first: Cike makes weapon 406 on a roll
		/// below 6, while Daozei and lieren make weapon 409 on a roll below 5. After that comes a
		/// weighted draw over the scene's other-card entries.
		/// </summary>
		public CardBase CreateOtherCard(int pos)
		{
			if(heroData.SkillType==EHeroSkillType.EHSkill_Cike)
			{
				int rand=BattleFuncion.GetRandom(0,100);
				if(rand<6)
				{
					return new Weapon(406,pos);
				}
			}
			else if(heroData.SkillType==EHeroSkillType.EHSkill_Daozei||heroData.SkillType==EHeroSkillType.EHSkill_lieren)
			{
				int rand=BattleFuncion.GetRandom(0,100);
				if(rand<5)
				{
					return new Weapon(409,pos);
				}
			}

			// Subtracts each eligible weight until the roll reaches zero or below. With weights 30
			// and 20, a roll of 35 becomes 5 and then -15, choosing the second entry; a roll of 0
			// chooses the first.
			int rand1=BattleFuncion.GetRandom(0,OtherTotleWight);
			for(int i=0;i<sceneConfig.Other_ids.Count;i++)
			{
				if(sceneConfig.Other_ids[i]>0&&sceneConfig.Other_pct[i]>0)
				{
				rand1-=sceneConfig.Other_pct[i];
					if( rand1 <= 0)
					{
						return CreateOtherCard(i,pos);
					}
				}

			}
			// If no eligible entry brings the roll to zero or below, an error is logged and a
			// monster is made instead.
			Debug.LogError("CreateOtherCard  null");
			return CreateMonster(pos);

		}

		/// <summary>
		/// Builds the card for one scene entry from its id, then sets its Att to a random value
		/// between Other_min and Other_max and refreshes it. The early returns (the portal swap,
		/// the weapon reroll and the monster fallback) skip that final step.
		/// </summary>
		private CardBase CreateOtherCard(int index,int pos) //创建杂物卡组
		{
			
			CardBase card=null;

			int cardID=sceneConfig.Other_ids[index];
			int attmin=sceneConfig.Other_min[index];
			int attmax=sceneConfig.Other_max[index];

			if(cardID==500)
			{
				card=new BoxGood(pos);
			}
			else if(cardID==501)
			{
				card=new BoxBad(pos);
			}
			else if(cardID==502)
			{
				card=new Cure(pos);
			}	
			else if(cardID==503)
			{
				card=new poison(pos);
			}	
			else if(cardID==504)
			{
				card=new poison(pos);
			}	
			else if(cardID==505)
			{
				card=new Gold(pos);
			}	
			else if(cardID==506)
			{
				card=new Jianci(pos);
			}	
			else if(cardID==507)
			{
				card=new Penhuoqi(pos);
			}	
			else if(cardID==508)
			{
				card=new Xianjin(pos);
			}	
			else if(cardID==509)
			{
				card=new Zhadan(pos);
			}					
			else if(cardID==510)
			{
				card=new Xipai(pos);
			}	
			
			else if(cardID==511)
			{
                // Only one portal may be on the grid; if one already exists, a Cure card is
                // returned instead.
                for(int i=0;i<cardList.Count;i++)
                {
                    if(cardList[i].cardType==ECardType.ECard_chuansongmen)
                    {
                        return new Cure(pos);
                    }
                }

				card=new ChuanSongMen(pos);
			}		
			else if(cardID==512)
			{
				card=new JinKuang(pos);
			}					
			else if(cardID==513)
			{
				card=new Zhayao(pos);
			}	
			else if(cardID>=400&&cardID<499)  // 如果物品卡 400-499  数量为3就刷新
			{
				// Ids 400 to 498 are weapons. With three weapon cards already on the grid, the
				// draw starts over through CreateRandomCard.
				int wnum=0;
				for(int i=0;i<cardList.Count;i++)
				{
					if(cardList[i].cardType==ECardType.ECard_weapon)
					{
						wnum++;
					}
				}
				if(wnum>=3)
				{
					return CreateRandomCard(pos);
				}


				card=new Weapon(cardID,pos);
			}
			else if(cardID>=516&&cardID<=520)
			{
				// A skill card drawn from the table also restarts the 40-card countdown for the
				// forced skill card.
				CardSkillIndex=0;
				
				card=new CardSkill(cardID,pos);
				
			}
			else
			{
				// Unrecognized ids fall back to a monster.
				return CreateMonster(pos);
			}

            card.ReSetAtt(BattleFuncion.GetRandom(attmin,attmax));
			card.RefreshInfo();

			return card;
			
		}

		/// <summary>
		/// Makes a monster. With five or more monsters above Att 1 already on the grid, a 60% roll
		/// diverts to another card. Otherwise it makes a weighted pick over the monster entries,
		/// applies a per-id cap, and rolls the attack, widening the range for long battles.
		/// </summary>
		public CardBase CreateMonster(int pos)
		{
			
			int monsterNum=0;
			for(int i=0;i<cardList.Count;i++)
			{
				if(cardList[i].cardType==ECardType.ECard_monster&&cardList[i].Att>1)
				{
					monsterNum++;
				}
			}
			if(monsterNum>=5)  
			{
				int rand=BattleFuncion.GetRandom(0,100);
				
				if(rand<60)
				{
					return CreateOtherCard(pos);
				}
			}

			// Stays at index 0 if the loop ends without the roll reaching zero.
			int monstersub=0;

			int monrand=BattleFuncion.GetRandom(0,MonsterTotleWight);
			for(int i=0;i<sceneConfig.Monster_ids.Count;i++)
			{
				if(sceneConfig.Monster_ids[i]>0&&sceneConfig.Monster_pct[i]>0)
				{
					monrand-=sceneConfig.Monster_pct[i];
					if( monrand <= 0)
					{
						monstersub=i;
						break;
					}
				}
				
			}

			// When the chosen id has a positive Monster_num_max and that many of it already stand
			// on the grid, the pick is made again from the start, so another id or the 60%
			// diversion must break the repeat.
			if(sceneConfig.Monster_num_max[monstersub]>0&&sceneConfig.Monster_num_max[monstersub]<=GetMonsterNum(sceneConfig.Monster_ids[monstersub]))
			{
				return CreateMonster(pos);
			}




			Monster m=new Monster(sceneConfig.Monster_ids[monstersub],pos);
			
			int spanmin=sceneConfig.Monsteratt_min[monstersub];
			int spanmax=sceneConfig.Monsteratt_max[monstersub];

			// Only ranges that reach 10 grow, by CreateCardNum / 60 capped at 15. After 150 cards
			// a range of 4-10 becomes 4-12; after 1000 cards the boost stops at 15.
			if(spanmax>=10)
			{
				int add=CreateCardNum/60;
				if(add>15*1) add=15*1;
				spanmax+=add;
			}


			
			m.ReSetAtt(BattleFuncion.GetRandom(spanmin,spanmax));
			m.RefreshInfo();
			return m;

		}


		/// <summary>
		/// Counts monsters of the given ID whose Att is above 1, matching the threshold used by the
		/// balancing counts.
		/// </summary>
		private int GetMonsterNum(int id)
		{
			int num=0;
			for(int i=0;i<cardList.Count;i++)
			{
				if(cardList[i].cardType==ECardType.ECard_monster&&cardList[i].Att>1&&cardList[i].ID==id)
				{
					num++;
				}
			}
			return num;

		}






		#endregion



		#region card obj

		//for card obj list
		public GameObject GetCardItem()
		{
			// Reuses an inactive pooled object if one exists. A reused object is returned still
			// inactive, so the caller has to activate it.
			for(int i=0;i<cardObjList.Count;i++)
			{
				if(!cardObjList[i].activeSelf)
				{
					return 	cardObjList[i];
				}
			}

			// A new clone of the "item" template under "info". A click goes to CardClick and a
			// long press to LangPress; both read the card position from the object's name.
			GameObject go= GameObject.Instantiate(transform.Find("item").gameObject);
			go.SetActive(true);
			go.transform.parent=transform.Find("info");
			go.transform.localScale=Vector3.one;
			cardObjList.Add(go);
			
			UIEventListener.Get (go).onClick = delegate (GameObject obj) {
				CardClick(obj);
			};

			LangPressMono langpress=go.GetComponent<LangPressMono>();
			if(langpress==null)
			{
				langpress=go.AddComponent<LangPressMono>();
			}
			langpress.action=LangPress;
			
			return go;
			
		}

		/// <summary>
		/// On a long press, a poison or cure card with a ready yaoshuiBaozhao skill (CD 0) blows
		/// up. The skill resets, the card's Att drops to 0, and each existing neighbour takes the
		/// old Att through baozhao. Any other long press opens CardInfoUI for the card.
		/// </summary>
		void LangPress (GameObject go)
		{
			int posindex=Convert.ToInt32(go.name);
            CardBase card=GetCardBase(posindex);

            if (card.cardType == ECardType.ECard_poison_decHP || card.cardType == ECardType.ECard_cure_addHP)
            {
                for (int i = 0; i < BattleSkillList.Count; i++)
                {
                    if (BattleSkillList[i].SkillType == EBattleSkillType.EBSkillType_yaoshuiBaozhao && BattleSkillList[i].CD == 0)
                    {
                        BattleSkillList[i].ClearEffect();
                        BattleSkillList[i].Reinit();
                        int attack = card.Att;
                        card.Att = 0;
                        card.RefreshInfo();
                        BattleFuncion.ShowEffect("yaoping_baozha_effectpkg", card.cardobj.transform, Vector3.zero, Vector3.zero, false, 2);

                        // Neighbours stay within the card's row horizontally, and the vertical
                        // partner is 5 away. Position 3 hits 4, 2 and 8; position 10 hits 5 and 9.
                        int cardpos = card.Pos;
                        if (cardpos != 5 && cardpos != 10)
                        {
                            CardBase card1 = GetCardBase(cardpos + 1);
                            baozhao(card1, attack);
                        }
                        if (cardpos != 1 && cardpos != 6)
                        {
                            CardBase card1 = GetCardBase(cardpos - 1);
                            baozhao(card1, attack);
                        }
                        if (cardpos <= 5)
                        {
                            CardBase card1 = GetCardBase(cardpos + 5);
                            baozhao(card1, attack);
                        }
                        else if (cardpos >= 6)
                        {
                            CardBase card1 = GetCardBase(cardpos - 5);
                            baozhao(card1, attack);
                        }
                        // Entering the effect state starts the card check that clears anything the
                        // blast killed.
                        ChangeState(EBattleState.EBattle_choice_effect);

                        return;
                    }
                }
            }
            CardInfoUI.Instance.Open(card);
		}

        /// <summary>
        /// Lowers the Att of a neighbouring monster or hazard card that still has Att above 0.
        /// Gold, boxes, weapons and the other card types are not affected.
        /// </summary>
        void baozhao(CardBase card1, int attack)
        {
            if (card1.cardType == ECardType.ECard_monster || card1.cardType == ECardType.ECard_jianci
                || card1.cardType == ECardType.ECard_penhuo || card1.cardType == ECardType.ECard_xianjing
                || card1.cardType == ECardType.ECard_poison_decHP || card1.cardType == ECardType.ECard_zhadan || card1.cardType == ECardType.ECard_zhayao)
            {
                if (card1.Att > 0)
                {
                    card1.Att -= attack;
                    card1.AttackEffect();
                    card1.RefreshInfo();
                    BattleFuncion.ShowEffect("yaoping_shouji_effectpkg", card1.cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
                }
            }

        }

		/// <summary>
		/// Handles a card click. In EBattle_choice with the hero alive, bottom-row cards within one
		/// slot of the hero are taken directly, moving the hero if needed. A bow with Att above 0
		/// reaches monsters anywhere, and Daozei reaches boxes and several hazard types anywhere.
		/// Any other card shows the reach hint and stays selected.
		/// </summary>
		void CardClick(GameObject go)
		{
			choiceIndex=Convert.ToInt32(go.name);
            if (lastClickCard != null)
            {
                lastClickCard.HideSelect();
                lastClickCard = null;
            }



			if(battleState==EBattleState.EBattle_choice)
			{

				if(hero.HP<=0) return;

                // With heroPos 3, slots 2, 3 and 4 can be taken; with heroPos 1, slots 1 and 2.
                if (choiceIndex <= 5 && choiceIndex >= heroPos - 1 && choiceIndex <= heroPos + 1)
                    {
						 if(heroPos!=choiceIndex)
						 {
						    heroPos=choiceIndex;
						    hero.MoveTo(choiceIndex);
						 }

						DoHeroChoice(choiceIndex);
					
					}
				else
				{
                

					if(hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_gongjian&&hero.Att>0)
					{
						CardBase card=GetCardBase(choiceIndex);
						if(card.cardType==ECardType.ECard_monster)
						{
							DoHeroChoice(choiceIndex);
							return;
						}
					}
					
					if(heroData.SkillType==EHeroSkillType.EHSkill_Daozei)
					{
						CardBase card=GetCardBase(choiceIndex);
						if(card.cardType==ECardType.ECard_badBox||card.cardType==ECardType.ECard_goodBox||card.cardType==ECardType.ECard_penhuo||card.cardType==ECardType.ECard_Jinkuang||card.cardType==ECardType.ECard_zhadan||card.cardType==ECardType.ECard_zhayao)
						{
							DoHeroChoice(choiceIndex);
							return;
						}
					}
					
					ShowChoiceTip();

					// The remembered card is replayed by ChangeState when the state next returns
					// to EBattle_choice.
					lastClickCard=GetCardBase(choiceIndex);
					lastClickCard.ShowSelect(true);

				}



			}
			else
			{
				// A click outside EBattle_choice is queued: the card is remembered with a blue
				// highlight and is acted on when EBattle_choice begins.
				lastClickCard=GetCardBase(choiceIndex);
				lastClickCard.ShowSelectBlue();
			}

		}

		private CardBase lastClickCard=null;

		#endregion



		/// <summary>
		/// Maps a grid slot to a local UI position 133 apart horizontally. Slot 1 gives (-265, 58,
		/// 0) and slot 7 gives (-132, 310, 0).
		/// </summary>
		public Vector3 GetCardPosition(int pos)
		{
			float ty=0;
			if(pos<=5)
			{
				ty=58;
			}
			else if(pos<=10)
			{
				pos-=5;
				ty=310;
			}

			float tx=-265;
			tx+=(pos-1)*133;

			return new Vector3(tx,ty,0);

		}



		/// <summary>
		/// Each timed state counts effectTime down and then moves to EBattle_card_check.
		/// EBattle_choice and the other states wait for input or timers instead.
		/// </summary>
		public void Update()
		{
			switch(battleState)
			{
                case EBattleState.EBattle_choice:

                    break;
                case EBattleState.EBattle_choice_effect:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;
                case EBattleState.EBattle_card_check:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        // Entering card_check again reruns the whole check pass, which resets the
                        // timer. The pass itself decides when to leave for a round check or for
                        // choice.
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;
                case EBattleState.EBattle_Box_open:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;
                case EBattleState.EBattle_card_round_check:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;
                case EBattleState.EBattle_penhuoqi_effect_check:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;
                case EBattleState.EBattle_Xipai:
                    effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        ChangeState(EBattleState.EBattle_card_check);
                    }
                    break;

			}
		}

		/// <summary>
		/// Set by PenhuoqiCheckPos when a card it hit is dead, which lengthens the flamethrower
		/// wait from 0.2 s to 0.5 s.
		/// </summary>
		private bool penhuoqiHaveChangCard=false;

		/// <summary>
		/// Switches state and runs the entry work for the new state. Nested calls inside the switch
		/// overwrite battleState again. Every call refreshes the low-HP panel, shown below 30% of
		/// max HP: 2/10 shows it, 3/10 hides it.
		/// </summary>
		private void ChangeState(EBattleState state)
		{
			if(battleState==EBattleState.EBattle_end)
			{
				return;
			}
            if (hero.HP * 1.0f / hero.MaxHp < 0.3f)
            {
                transform.Find("Paneltip").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Paneltip").gameObject.SetActive(false);
            }

            battleState = state;

			switch(battleState)
			{
			// Each card flattens over 0.3 s after a random delay of a few tenths of a second, and
			// the last clicked card waits 1.5 s.
			case EBattleState.EBattle_end:

				for(int i=0;i<cardList.Count;i++)
				{
					TweenScale ts=cardList[i].cardobj.GetComponent<TweenScale>();
					ts.from=Vector3.one;
					ts.to=new Vector3(0,1,1);
                    ts.delay = BattleFuncion.GetRandom(0, 5) * 0.1f;
					ts.duration=0.3f;
					if(ClickCard==cardList[i])
					{
						ts.delay=1.5f;
					}
					ts.ResetToBeginning();
					ts.PlayForward();
				}
				break;
			case EBattleState.EBattle_choice:

                    hero.RefreshInfo();
					// Arms one round check for the coming turn.
					broundCheck=true;
                   if (lastClickCard != null && lastClickCard.Bdie()==false)
                   {
                       lastClickCard.HideSelect();

                       // Uses the card's position now, since it may have dropped since the click:
                       // a card clicked at 8 that fell to 3 is judged at 3, with the same reach
                       // rules as CardClick.
                       choiceIndex = lastClickCard.Pos;

                       if (choiceIndex <= 5 && choiceIndex >= heroPos - 1 && choiceIndex <= heroPos + 1 && hero.HP>0 )
                       {
                            if(heroPos!=choiceIndex)
						    {
                           	   heroPos=choiceIndex;
                               hero.MoveTo(choiceIndex);
						    }
                               DoHeroChoice(choiceIndex);
                           
                       }
                       else if (hero.weapon != null && hero.weapon.WeaponType == EWeaponType.EWeaponType_gongjian && hero.Att > 0)
                       {
                           CardBase card = GetCardBase(choiceIndex);
                           if (card.cardType == ECardType.ECard_monster)
                           {
                               lastClickCard = null;
                               DoHeroChoice(choiceIndex);
                               return;
                           }
                       }
                       else if (heroData.SkillType == EHeroSkillType.EHSkill_Daozei)
                       {
                           CardBase card = GetCardBase(choiceIndex);
                           if (card.cardType == ECardType.ECard_badBox || card.cardType == ECardType.ECard_goodBox || card.cardType == ECardType.ECard_penhuo || card.cardType == ECardType.ECard_Jinkuang || card.cardType == ECardType.ECard_zhadan || card.cardType == ECardType.ECard_zhayao)
                           {
                               DoHeroChoice(choiceIndex);
                           }
                       }
                       lastClickCard = null;
                   }
					break;
			case EBattleState.EBattle_choice_effect:

				// The 0.25 s pause after a non-monster action. Monster fights set 0.3 s directly
				// in DoHeroChoice.
				effectTime=0.25f;
				hero.RefreshInfo();

				break;
			case EBattleState.EBattle_penhuoqi_effect_check:
                    if (penhuoqiHaveChangCard==true)
                    {
                        effectTime = 0.5f;
                    }
                    else
                    {
                        effectTime = 0.2f;
                    }

				for(int i=0;i<cardList.Count;i++)
				{
					cardList[i].RefreshInfo();
				}
				break;
			case EBattleState.EBattle_Box_open:
				effectTime=0.5f;
				break;
			case EBattleState.EBattle_card_check:

				// First pass: cards killed by weapons or area hits play their death effect and the
				// check waits 0.5 s. Their removal and any drops happen on a later pass.
				effectTime=0.25f;

                bool bweapondie = false;
                for (int i = 0; i < cardList.Count; i++)
                {
                    cardList[i].RefreshInfo();

                    if (cardList[i].Bdie() == true && cardList[i].bWeaponAttack == true)
                    {
                        cardList[i].DieEffect();
                        bweapondie = true;
                    }
                }
                if (bweapondie == true)
                {
                    effectTime = 0.5f;
                    break;
                }

                bool changcard=false;


				// A dead bottom card is replaced by the live card above it, which moves down 5
				// slots. If the card at 2 dies and the card at 7 lives, 7 moves to 2 and slot 7
				// empties. The i-- step keeps the element shifted into index i from being skipped.
				// With nothing alive above, the dead card stays for now.
				for(int i=0;i<cardList.Count;i++)
				{
					if(cardList[i].Pos<=5&&cardList[i].Bdie())
					{
						cardList[i].DieEffect();
						
						CardBase card=GetCardBase(cardList[i].Pos+5);
                        if (card != null && card.Bdie() == false)
						{
							card.ChangePos(card.Pos-5);
							cardList.RemoveAt(i);
							changcard=true;
							i--;
						}
						
					}
				}
				// Dead top-row cards are simply removed, leaving their slots empty for the refill.
				for(int i=0;i<cardList.Count;i++)
				{
					if(cardList[i].Pos>5&&cardList[i].Bdie())
					{
						cardList[i].DieEffect();
						
						cardList.RemoveAt(i);
						changcard=true;
					}
				}

				// The top row is refilled only on a pass that moved nothing, so all drops settle
				// first. Every empty slot from 6 to 10 gets a new card.
				if(changcard==false)
				{
					bool createcard=false;
					for(int i=6;i<=10;i++)
					{
						CardBase card=GetCardBase(i);
						if(card==null)
						{
							CardBase newcard=CreateRandomCard(i);
							newcard.BornEffect(0);
							cardList.Add(newcard);
							createcard=true;
						}
					}

					if(createcard==false)
					{
                        // Once the grid is full, the turn's single round check runs if still
                        // armed. Otherwise a gold merge adds a 0.5 s wait followed by another
                        // check, and with no merge play returns to choice.
                        if (broundCheck == true)
						{
							ChangeState(EBattleState.EBattle_card_round_check);
						}
                        else
                        {
                            if (CheckChangeGold())
                            {
                                effectTime = 0.5f;
                            }
                            else
                            {
                                ChangeState(EBattleState.EBattle_choice);
                            }

                        }

					}
					
				}

				break;

			// Runs each card's and the hero's RoundEffect once per turn. A gold merge waits 0.5 s
			// and any other change 0.3 s, after which Update returns to card_check. With no change
			// at all, play goes straight back to choice.
			case EBattleState.EBattle_card_round_check:
				broundCheck=false;



				bool havechang=false;

				for(int i=0;i<cardList.Count;i++)
				{
					if(cardList[i].RoundEffect())
					{
						havechang=true;
					}
				}

				bool bc=CheckChangeGold();
				if(hero.RoundEffect())
				{
					havechang=true;
				}

				if(bc)
				{
					effectTime=0.5f;
				}
				else if(havechang)
				{
					effectTime=0.3f;
				}
				else
				{
					ChangeState(EBattleState.EBattle_choice);
				}
				break;
			case EBattleState.EBattle_Xipai:
				effectTime=0.5f;
				break;
			}

		}

		/// <summary>
		/// Scans each row from left to right and turns every run of three or more adjacent gold
		/// cards into hongbaoshi, counting each one. A run ends at a non-gold card or at slot 5 or
		/// 10, so gold at 4, 5 and 6 does not join. In a row of gold, gold, gold, cure, gold, only
		/// the first three change.
		/// </summary>
		private bool CheckChangeGold()
		{
			bool bchangegold=false;
			
			List<CardBase> goldList=new List<CardBase>();

			for(int i=1;i<=10;i++)
			{
				CardBase card=GetCardBase(i);
				if(card.cardType==ECardType.ECard_gold)
				{
					goldList.Add(card);
				}
				else
				{
					if(goldList.Count>=3)
					{
						bchangegold=true;
						for(int j=0;j<goldList.Count;j++)
						{
							Gold g=goldList[j] as Gold;
							hongbaoshiNum++;
							g.ChangHongbaoshi();
						}
					}
					goldList.Clear();
				}

				if(i==5||i==10)
				{
					if(goldList.Count>=3)
					{
						bchangegold=true;
						for(int j=0;j<goldList.Count;j++)
						{
							Gold g=goldList[j] as Gold;
							hongbaoshiNum++;
							g.ChangHongbaoshi();
						}
					}
					goldList.Clear();
				}
				
			}
			return bchangegold;
		}


		/// <summary>
		/// True from each entry into EBattle_choice until the next round check runs.
		/// </summary>
		private bool broundCheck=false;

		/// <summary>
		/// Returns the first card whose Pos matches, or null for an empty slot or a position off
		/// the grid such as 0 or 11.
		/// </summary>
		private CardBase GetCardBase(int pos)
		{

			for(int i=0;i<cardList.Count;i++)
			{
				if(cardList[i].Pos==pos)
				{
					return cardList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first neighbour that is a monster with Att above 0, checking right, then
		/// left, then the vertical partner; for slot 7 that is 8, 6, then 2. Returns null if none
		/// matches.
		/// </summary>
		public CardBase GetSideMonster(int pos)
		{
			CardBase card=null;

			if(pos!=5&&pos!=10)
			{
				card=GetCardBase(pos+1);
				if(card.cardType==ECardType.ECard_monster&&card.Att>0)
				{
					return card;
				}
			}
			if(pos!=1&&pos!=6)
			{

				card=GetCardBase(pos-1);
				if(card.cardType==ECardType.ECard_monster&&card.Att>0)
				{
					return card;
				}

			}
			if(pos<6)
			{

				card=GetCardBase(pos+5);
				if(card.cardType==ECardType.ECard_monster&&card.Att>0)
				{
					return card;
				}

			}
			else
			{

				card=GetCardBase(pos-5);
				if(card.cardType==ECardType.ECard_monster&&card.Att>0)
				{
					return card;
				}

			}
			return null;
		}

		/// <summary>
		/// The same neighbour search as GetSideMonster, matching gold cards with Att above 0.
		/// </summary>
		public CardBase GetSideGoldCard(int pos)
		{
			CardBase card=null;
			
			if(pos!=5&&pos!=10)
			{
				card=GetCardBase(pos+1);
				if(card.cardType==ECardType.ECard_gold&&card.Att>0)
				{
					return card;
				}
			}
			if(pos!=1&&pos!=6)
			{
				
				card=GetCardBase(pos-1);
				if(card.cardType==ECardType.ECard_gold&&card.Att>0)
				{
					return card;
				}
				
			}
			if(pos<6)
			{
				
				card=GetCardBase(pos+5);
				if(card.cardType==ECardType.ECard_gold&&card.Att>0)
				{
					return card;
				}
				
			}
			else
			{
				
				card=GetCardBase(pos-5);
				if(card.cardType==ECardType.ECard_gold&&card.Att>0)
				{
					return card;
				}
				
			}
			return null;
		}

		/// <summary>
		/// Replaces the card at pos with a new card of the given type, shaped by the parent card
		/// that caused it. The parent's Att is zeroed, and the new card is refreshed, animated and
		/// added.
		/// </summary>
		public CardBase  ChangeCard(int pos,ECardType type,CardBase parent=null,int id=0)
		{
			// When the slot is empty, Remove finds nothing and the list is unchanged.
			cardList.Remove(GetCardBase(pos));

			CardBase card=null;
			if(type==ECardType.ECard_gold)
			{
				card=new Gold(pos);
				// Gold dropped by a monster gains half the monster's MaxAtt (truncated) plus
				// gebulinJinbinum, added to the Gold card's starting Att; MaxAtt 7 adds 3.
				if(parent!=null&&parent.cardType==ECardType.ECard_monster)
				{
					Monster m=parent as Monster;
					card.Att+=(int) (m.MaxAtt*0.5f);
					card.Att+=m.gebulinJinbinum;
				}
			}
			else if(type==ECardType.ECard_monster)
			{

				card=new Monster(id,pos);
				if(parent!=null&&parent.cardType==ECardType.ECard_badBox)
				{
					// A monster from a bad box rolls GetRandom(3, 5 + CurrentStage - 300), so
					// stage 305 rolls between 3 and 10. A result above 16 is rolled again between
					// 5 and 11.
					int rand=BattleFuncion.GetRandom(3,5+CurrentStage-300);
					if(rand>16)
					{
						rand=BattleFuncion.GetRandom(5,11);
					}
		            card.ReSetAtt(rand);
				}
			}
			else if(type== ECardType.ECard_null)
			{
				card=new NullCald(pos);
			}
			else if(type== ECardType.ECard_hongbaoshi)
			{
				card=new Hongbaoshi(pos);
				// A gem made from gold is worth double the gold's Att. A gem made from a monster
				// rolls from 5 up to MaxAtt, plus 2 to 4. In both cases the parent is removed from
				// the grid.
				if(parent!=null&&parent.cardType==ECardType.ECard_gold)
				{
                    card.Att = parent.Att * 2;
					cardList.Remove(parent);
				}
				if(parent!=null&&parent.cardType==ECardType.ECard_monster)
				{
                    card.ReSetAtt(BattleFuncion.GetRandom(5, parent.MaxAtt)+ BattleFuncion.GetRandom(2,4));
					cardList.Remove(parent);
				}
				
			}
			else if(type== ECardType.ECard_goodBox)
			{
				card=new BoxGood(pos);
			}
			else if(type== ECardType.ECard_zhadan)
			{
				card=new Zhadan(pos);
			}
			else if(type== ECardType.ECard_cure_addHP)
			{
				card=new Cure(pos);
				
			}
			else if(type== ECardType.ECard_weapon)
			{
				card=new Weapon(id,pos);
			}
			else if(type== ECardType.ECard_poison_decHP)
			{
				card=new poison(pos);
				// Below stage 303, poison from this path is one point weaker.
				if(CurrentStage<303)
				{
					card.Att--;
				}
			}
			if(parent!=null)  parent.Att=0;

			card.RefreshInfo();
			
			card.BoxOpenEffect();

			cardList.Add(card);
			return card;
		}



		/// <summary>
		/// DoHeroChoice looks up the card by this field, not by its own argument, so CardClick and
		/// the choice-state replay set it before calling.
		/// </summary>
		private int choiceIndex=0;
		
		/// <summary>
		/// Applies the chosen card to the hero. Most cases zero the card's Att, update the hero,
		/// and end in the choice-effect state so the card check follows. Boxes, flamethrowers,
		/// shuffles and portals return early after setting their own state.
		/// </summary>
		void  DoHeroChoice(int choiceindex)
		{
			HideChoiceTip();

			CardBase card=GetCardBase (choiceIndex);
			if(card==null)
			{
				Debug.LogError(" DoHeroChoice not find card pos="+choiceindex);
				return;
			}
			ClickCard=card;
			card.ShowSelect(false);

			card.bWeaponAttack=false;

			// A xixuegui hero heals 1 for each action while alive.
			if(hero.HP>0&&heroData.SkillType==EHeroSkillType.EHSkill_xixuegui)
			{
				AddHeroHp(1);
            }

			switch(card.cardType)
			{
			case ECardType.ECard_monster:
				Monster m=card as Monster;

				// Unarmed, the hero trades HP with the monster. With HP 8 against Att 5, the hero
				// drops to 3 and the monster to 0. With HP 4 against Att 6, the hero loses 4, and
				// only if DecHeroHp still reports the hero alive does the monster drop to 2. A
				// true result means the battle ended, so the method returns.
				if(hero.Att==0)//if don,t  have weapon
				{
					if(hero.HP>=m.Att)
					{
						if(DecHeroHp(m.Att))
						{
							return ;
						}
						else
						{
							m.Att=0;
						}
					}
					else
					{
						int decValue=hero.HP;
                        if (DecHeroHp(decValue))
						{
							return ;
						}
						else
						{
							m.Att-=decValue;
						}
					}
					m.AttackEffect();
					if(m.Att<=0)
					{
						if(m.monsterType==EMonsterType.EMType_kill_poison)
						{
							hero.ChangeZhongdu();
						}
						
						GameData.Instance.AddKillMonster();
				   }
                    AudioTools.PlaySound("h" + heroData.ID + "_soundpkg", 1, 1);
				}
				else
				{
					WeaponAttack(m);
				}
				m.RefreshInfo();

				CheckSellWeapon();

				break;
			// Gold follows ADDGold's doubling rule and shortens every skill cooldown by 1.
			case ECardType.ECard_gold:
				Gold gold=card as Gold;
                ADDGold(gold.Att, true, gold);
				ChangeBattleSkillCD(1);
				gold.Att=0;
                AudioTools.PlaySound("jinbi_soundpkg", 1, 1);
				break;
			case ECardType.ECard_Jinkuang:
				JinKuang jk=card as JinKuang;
				jk.Kaicai();
                AudioTools.PlaySound("jinbi_soundpkg", 1, 1);
				break;
			// Opening a box waits 0.5 s in EBattle_Box_open before the card check.
			case ECardType.ECard_goodBox:
				BoxGood box=card as BoxGood;
				box.Open();
				ChangeState(EBattleState.EBattle_Box_open);

				GameData.Instance.AddOpenBox(1);
                AudioTools.PlaySound("jinbi_soundpkg", 1, 1);
				return;
			case ECardType.ECard_badBox:
				BoxBad box1=card as BoxBad;
				box1.Open();
				ChangeState(EBattleState.EBattle_Box_open);
                AudioTools.PlaySound("kaixiangzi2_soundpkg", 1, 1);       
				return;
			case ECardType.ECard_cure_addHP:
				Cure cure=card as Cure;
				AddHeroHp(cure.Att);
				cure.ShowCureEffect();
				cure.Att=0;

				hero.ChangeStateNormal();

                AudioTools.PlaySound("yaoshui_soundpkg", 1, 1);
				break;
			case ECardType.ECard_poison_decHP:
				poison p=card as poison;

				// Cike with a sword-type weapon turns poison into weapon attack, and fangshi heals
				// by the poison amount. Any other hero takes the damage with bpoison set, which
				// stops HP at 1.
				if(heroData.SkillType==EHeroSkillType.EHSkill_Cike)
				{
					if(hero.weapon!=null&&
					   (hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_normal
					||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_bing
					||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_du
					||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_huo
					||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_xixue))
					{
						hero.AddWeaponAtt(p.Att);
					}
				}
				else if(heroData.SkillType==EHeroSkillType.EHSkill_fangshi)
				{
					AddHeroHp(p.Att);
					BattleFuncion.ShowEffect("huixue_yici_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 1);
				}
				else
				{
					DecHeroHp(p.Att,true);
                    p.ShowPoisonEffect();
				}
                AudioTools.PlaySound("yaoshui_soundpkg", 1, 1);
                p.Att=0;
				break;
			case ECardType.ECard_weapon:
				Weapon weapon=card as Weapon;
				AddHeroWeapon(weapon);
				weapon.Att=0;
				CheckSellWeapon();
				break;
			case ECardType.ECard_jianci:
				Jianci jianci=card as Jianci;

				// Whether the spikes hurt depends on outType and face: EOut_1 only when facing
				// down, EOut_2 when facing down or left, EOut_3 unless facing up.
				bool checkdec=false;
				if(jianci.outType==EOutType.EOut_1&&jianci.faceType==EFaceType.EFace_down)
				{
					checkdec=true;
				}
				else if(jianci.outType==EOutType.EOut_2)
				{
					if(jianci.faceType==EFaceType.EFace_down||jianci.faceType==EFaceType.EFace_left)
					{
						checkdec=true;
					}
				}
				else if(jianci.outType==EOutType.EOut_3)
				{
					if(jianci.faceType!=EFaceType.EFace_up)
					{
						checkdec=true;
					}
				}

				// A shield blocks the spikes but is used up, and tiejiangWeaponCheck may equip a
				// reserve.
				if(hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
				{
					hero.Att=0;
					tiejiangWeaponCheck();
					checkdec=false;
				}

				if(checkdec&&heroData.SkillType!=EHeroSkillType.EHSkill_jianci)
				{
					DecHeroHp(jianci.Att);
				}

				jianci.Att=0;
				
				break;
			case ECardType.ECard_penhuo:
				Penhuoqi huo=card as Penhuoqi;
				PenHuoqiCheck(huo);
                AudioTools.PlaySound("penhuo_soundpkg", 1, 1);
				// Flamethrower resolution happens in PenHuoqiCheck, and its own wait state covers
				// the effect.
				ChangeState (EBattleState.EBattle_penhuoqi_effect_check);

				return;
			case ECardType.ECard_null:
				card.Att=0;
				break;
			// Selecting these cards only runs the common steps after the switch.
			case ECardType.ECard_zhadan:
			case ECardType.ECard_zhayao:
				break;
			case ECardType.ECard_hongbaoshi:

                ADDGold(card.Att, false, card);
				// Gems give gold without doubling and shorten every cooldown by 3.
				ChangeBattleSkillCD(3);
				card.Att=0;
                AudioTools.PlaySound("hongbaoshi_soundpkg", 1, 1);
				break;
			case ECardType.ECard_xipai :
                AudioTools.PlaySound("xipai_soundpkg", 1, 1);
				card.Att=0;
				Xipai(card);
				return;
			case ECardType.ECard_xianjing :
                Xianjin xianjing=card as Xianjin;
                // Traps hurt only while Bshow is set, and never a jianci hero.
                if (xianjing.Bshow&&heroData.SkillType!=EHeroSkillType.EHSkill_jianci)
				{
					DecHeroHp(xianjing.Att);
				}
				xianjing.Att=0;
				break;
			case ECardType.ECard_chuansongmen :
				card.Att=0;
				NewRoom(card);
				return;
			case ECardType.ECard_Skill:
				CardSkill skill=card as CardSkill;
				card.Att=0;
				// The card is used up even when AddCardSkill refuses it because three skills are
				// held.
				AddCardSkill(skill.skillID,skill);
				break;



			}



			hero.RefreshInfo();
			
			// ChangeState ignores changes once the battle has ended, so a hit here that killed the
			// hero does not restart the turn. Monster fights write the state directly with a 0.3 s
			// wait.
			if(card.cardType==ECardType.ECard_monster)
			{
				effectTime=0.3f;
				battleState=EBattleState.EBattle_choice_effect;
			}
			else
			{
				ChangeState(EBattleState.EBattle_choice_effect);
			}
		}

		/// <summary>
		/// Decides whether a picked-up weapon is equipped. A TieJiang hero already holding a weapon
		/// sends a new non-shield weapon to the reserve while there are fewer than two. A shield
		/// always equips. Otherwise a weaker weapon is refused with an effect, and DoHeroChoice
		/// still uses up the card.
		/// </summary>
		public void AddHeroWeapon(Weapon w)
		{

			
			if(heroData.SkillType==EHeroSkillType.EHSkill_TieJiang
			   &&weaponitemList.Count<2
			   &&w.WeaponType!=EWeaponType.EWeaponType_dunpai
			   &&hero.weapon!=null
			   &&hero.Att>0)
			{
				AddWeapon(w);
				ChangeState(EBattleState.EBattle_choice_effect);
				return;
			}

			if(w.WeaponType==EWeaponType.EWeaponType_dunpai)
			{
				hero.ShowWeapon(w);
				CheckSellWeapon();
				return;
			}

			// A lieren bow counts double in the comparison: bow Att 4 against a held 7 equips (8 ≥
			// 7), while bow Att 3 is refused (6 < 7). Other weapons equip when their Att equals or
			// exceeds the held Att.
			if(heroData.SkillType==EHeroSkillType.EHSkill_lieren && w.WeaponType==EWeaponType.EWeaponType_gongjian)
			{
				if(hero.Att>0&&(w.Att*2)<hero.Att)
				{
					hero.ShowAttEffect();
					return;
				}
			}
			else
			{
				if(hero.Att>0&&w.Att<hero.Att)
				{
					hero.ShowAttEffect();
					return;
				}
			}


			hero.ShowWeapon(w);
			CheckSellWeapon();
		}



		/// <summary>
		/// Resolves an armed attack. A shield kills the monster outright and breaks. Other weapons
		/// lose the Att the monster reports, with extra effects by weapon type: xixue heals, magic
		/// also hits the card above, and a baozha_jianshe sword splashes sideways. It ends by
		/// checking whether the weapon broke.
		/// </summary>
		private void WeaponAttack(Monster m)
		{
			if(hero.weapon==null) { hero.Att=0;return; }

			if(hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
			{
				m.Att=0;
				hero.Att=0;

				tiejiangWeaponCheck();
				return;
			}

			int att=m.GetWeaponAttackNum(hero.weapon);

			hero.DecWeaponAtt(att);
			// A xixue sword heals by the damage dealt.
			if(hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_xixue&&att>0)
			{
				hero.ChangeHp(att);

				BattleFuncion.ShowEffect("huixue_yici_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 2);
			}

			if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_blue)
			{
				BattleFuncion.ShowEffect("lan_guiji_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 2);
			}
			else if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_red)
			{
				BattleFuncion.ShowEffect("hong_guiji_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 2);
			}
			else if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_posion)
			{
				BattleFuncion.ShowEffect("lv_guiji_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 2);
			}

			bool checkeffect=m.WeaponAttack(hero.weapon,att);

			if(checkeffect)
			{
				hero.weapon.ShowAttackEffect(m);
			}

			if(m.Att<=0)
			{
				GameData.Instance.AddKillMonster();
			}

			if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_blue||hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_red
			   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_posion)
			{
                AudioTools.PlaySound("fazhang_soundpkg", 1, 1);
			}
			else if(hero.weapon.WeaponType==EWeaponType.EWeaponType_hongbaoshi)
			{
                AudioTools.PlaySound("chuizi_soundpkg", 1, 1);
			}
			else if(hero.weapon.WeaponType==EWeaponType.EWeaponType_gongjian)
			{
                AudioTools.PlaySound("gongjian_soundpkg", 1, 1);
			}
			else
			{
                AudioTools.PlaySound("jian_soundpkg", 1, 1);
			}

			// With no damage dealt, the follow-up hits and the break check are skipped.
			if(att==0)
			{
				return;
			}

			if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_blue||hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_red
			   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_posion)
			{
				// Magic also strikes the card directly above, so a monster at 3 makes the card at
				// 8 take the same amount.
				CardBase card=GetCardBase(m.Pos+5);
				if(card.cardType==ECardType.ECard_monster)
				{
					Monster m1=card as Monster;
					m1.WeaponAttack(hero.weapon,att);
					hero.weapon.ShowAttackEffect(m1);
					if(m1.Att==0)
					{
						GameData.Instance.AddKillMonster();
					}
				}
				else if(card.cardType==ECardType.ECard_gold
				        ||card.cardType==ECardType.ECard_cure_addHP
				        ||card.cardType==ECardType.ECard_poison_decHP
				        ||card.cardType==ECardType.ECard_jianci
				        ||card.cardType==ECardType.ECard_penhuo
				        ||card.cardType==ECardType.ECard_xianjing
				        ||card.cardType==ECardType.ECard_zhadan
				        ||card.cardType==ECardType.ECard_hongbaoshi
				        ||card.cardType==ECardType.ECard_zhayao
				        )
				{
					bool checkatt=true;

					// A penghuo hero's magic spares gold, cure and hongbaoshi cards, and it
					// damages no weapon cards; only the matching weapon types below still gain
					// Att.
					if(heroData.SkillType==EHeroSkillType.EHSkill_penghuo)
					{
						if(card.cardType==ECardType.ECard_gold
						   ||card.cardType==ECardType.ECard_cure_addHP
						   ||card.cardType==ECardType.ECard_hongbaoshi
						   )
						{
							checkatt=false;
						}
					}
					if(checkatt==true)
					{
						card.Att-=att;
						card.bWeaponAttack=true;
						hero.weapon.ShowAttackEffect(card);
					}
				}
				else if(card.cardType==ECardType.ECard_weapon)
				{
					Weapon w=card as Weapon;
					// A red staff feeds fire weapons instead of hurting them; att 4 onto a
					// jian_huo card with Att 6 makes 10. A blue staff does the same for ice
					// weapons.
					if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_red)
					{
						if(w.WeaponType==EWeaponType.EWeaponType_jian_huo
						   ||w.WeaponType==EWeaponType.EWeaponType_magic_red
						   )
						{
							w.Att+=att;
							w.RefreshInfo();
							BattleFuncion.ShowEffect("hong_xishou_effectpkg",w.cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, 1);
						}
						else if(heroData.SkillType!=EHeroSkillType.EHSkill_penghuo)
						{
							w.Att-=att;
							w.RefreshInfo();
							hero.weapon.ShowAttackEffect(card);
						}
					}
					else if(hero.weapon.WeaponType==EWeaponType.EWeaponType_magic_blue)
					{
						if(w.WeaponType==EWeaponType.EWeaponType_jian_bing||w.WeaponType==EWeaponType.EWeaponType_magic_blue)
						{
							w.Att+=att;
							w.RefreshInfo();
							BattleFuncion.ShowEffect("lan_xishou_effectpkg",w.cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, 1);
						}
						else if(heroData.SkillType!=EHeroSkillType.EHSkill_penghuo)
						{
							w.Att-=att;
							w.RefreshInfo();
							hero.weapon.ShowAttackEffect(card);
						}						
					}
					else
					{
						if(heroData.SkillType!=EHeroSkillType.EHSkill_penghuo)
						{
							w.Att-=att;
							w.RefreshInfo();
							hero.weapon.ShowAttackEffect(card);
						}
					}
				}
				
			}

			if(heroData.SkillType==EHeroSkillType.EHSkill_baozha_jianshe)
			{
				if(hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_normal
				   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_bing
				   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_du
				   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_huo
				   ||hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_xixue
				   )
				{
					// The splash hits the bottom-row neighbours of the target: a monster at 3 also
					// hits 4 and 2, and one at 5 hits only 4.
					if(m.Pos<5)
					{
						CardBase card=GetCardBase(m.Pos+1);
						if(card.cardType==ECardType.ECard_monster)
						{
							Monster m1=card as Monster;
							m1.WeaponAttack(hero.weapon,att);
							hero.weapon.ShowAttackEffect(m1);
							if(m1.Att==0)
							{
								GameData.Instance.AddKillMonster();
							}
						}
					}

					if(m.Pos>1)
					{
						CardBase card=GetCardBase(m.Pos-1);
						if(card.cardType==ECardType.ECard_monster)
						{
							Monster m1=card as Monster;
							m1.WeaponAttack(hero.weapon,att);
							hero.weapon.ShowAttackEffect(m1);
							if(m1.Att==0)
							{
								GameData.Instance.AddKillMonster();
							}
						}
					}
				}
			}
			tiejiangWeaponCheck();
		}

		/// <summary>
		/// Drops the weapon once the hero's Att reaches 0 or below, and a TieJiang hero then equips
		/// the first reserve.
		/// </summary>
		private void tiejiangWeaponCheck()
		{
			if(hero.Att<=0)
			{
				hero.weapon=null;
				if(heroData.SkillType==EHeroSkillType.EHSkill_TieJiang
				   &&weaponitemList.Count>0)
				{
					ChangeWeapon(weaponitemList[0]);
				}
			}
		}

		/// <summary>
		/// Shuffles the grid. The first effect plays on every card, EBattle_Xipai gives a 0.5 s
		/// wait, and 0.25 s in, 15 random pairs of list entries swap their Pos values before the
		/// second effect plays. Only positions are swapped, so every slot stays held by exactly one
		/// card.
		/// </summary>
		private void Xipai(CardBase card)
		{

				for(int i=0;i<cardList.Count;i++)
				{
					cardList[i].XipaiEffect1();
				}

			
			ChangeState(EBattleState.EBattle_Xipai);

			Singleton<TimerManager>.Instance.Schedule(0.25f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

			for(int j=0;j<15;j++)
			{
				int random1=BattleFuncion.GetRandom(0,9);
				int random2=BattleFuncion.GetRandom(0,9);
				if(random1!=random2)
				{
					int temppos=cardList[random1].Pos;
					cardList[random1].Pos=cardList[random2].Pos;
					cardList[random2].Pos=temppos;
				}
			}
			
			for(int i=0;i<cardList.Count;i++)
			{
				cardList[i].XipaiEffect2();
			}
			});
		}


		/// <summary>
		/// Replaces the whole grid. After 0.25 s every card is zeroed, finished and cleared.
		/// GetRandom(0, 4) then picks a room: 0 or 4 fills all ten slots with BoxGood, while 1, 2
		/// and 3 fill them with monsters 600, 617 or 601 at Att 2 to 6. The room name is popped up.
		/// </summary>
		private void NewRoom(CardBase card)
		{
			for(int j=0;j<cardList.Count;j++)
			{
				cardList[j].XipaiEffect1();
			}
			
			
			ChangeState(EBattleState.EBattle_Xipai);
			

			Singleton<TimerManager>.Instance.Schedule(0.25f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
			
			for(int j=0;j<cardList.Count;j++)
			{
				cardList[j].Att=0;
				cardList[j].finish();
			}
			cardList.Clear();
			
			int newRoomType=BattleFuncion.GetRandom(0,4);
			if(newRoomType==0||newRoomType==4)
			{
			for(int i=0;i<10;i++)
			{

					CardBase newcard=new BoxGood(i+1);
					newcard.BornEffect(0.01f);
					cardList.Add(newcard);
			}
			      PopWordUI.Instance.Pop("宝藏房",Color.green);
			}
			else if(newRoomType==1)
			{
				for(int j=0;j<10;j++)
				{
					Monster m=new Monster(600,j+1);
					m.ReSetAtt(BattleFuncion.GetRandom(2,6));
					m.BornEffect(0.01f);
					cardList.Add(m);
			}
			       PopWordUI.Instance.Pop("蝙蝠洞",Color.green);

			}

			else if(newRoomType==2)
			{
				for(int j=0;j<10;j++)
				{
					Monster m=new Monster(617,j+1);
					m.ReSetAtt(BattleFuncion.GetRandom(2,6));
					m.BornEffect(0.01f);
					cardList.Add(m);
				}
			       PopWordUI.Instance.Pop("蜘蛛洞",Color.green);
			}
			else if(newRoomType==3)
			{
				for(int j=0;j<10;j++)
				{
					Monster m=new Monster(601,j+1);
					m.ReSetAtt(BattleFuncion.GetRandom(2,6));
					m.BornEffect(0.01f);
					cardList.Add(m);
				}
			       PopWordUI.Instance.Pop("野猪洞",Color.green);
			}
			
			for(int i=0;i<cardList.Count;i++)
			{
				cardList[i].XipaiEffect2();
			}
			});
		}


		/// <summary>
		/// Fires a flamethrower. The hero on the same slot burns exactly when the flame directions
		/// include down; a shield absorbs the flame, and a penghuo hero is immune. Then each flame
		/// direction hits the neighbour that way: right is +1, left -1, up +5, down -5. EOut_1 uses
		/// the facing, EOut_2 adds the opposite, and EOut_3 adds both sides of the facing.
		/// Directions off the grid are dropped.
		/// </summary>
		public void PenHuoqiCheck(Penhuoqi huo)
		{
			penhuoqiHaveChangCard=false;
			ShowPenhuoqiEffect(huo);

			int pos=huo.Pos;
			EFaceType face=huo.faceType;

			if(pos==heroPos)
			{
				bool burn=false;
				if(huo.outType==EOutType.EOut_1)
				{
					burn=face==EFaceType.EFace_down;
				}
				else if(huo.outType==EOutType.EOut_2)
				{
					burn=face==EFaceType.EFace_down||face==EFaceType.EFace_up;
				}
				else if(huo.outType==EOutType.EOut_3)
				{
					burn=face!=EFaceType.EFace_up;
				}

				if(hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
				{
					burn=false;
					hero.Att=0;
					tiejiangWeaponCheck();
				}

				if(burn&&heroData.SkillType!=EHeroSkillType.EHSkill_penghuo)
				{
					DecHeroHp(huo.Att);
					HeroShakeEffect();
				}
			}

			if(huo.outType==EOutType.EOut_1)
			{
				if(face==EFaceType.EFace_right)
				{
					if(pos!=5&&pos!=10) PenhuoqiCheckPos(huo,pos+1,true);
				}
				else if(face==EFaceType.EFace_down)
				{
					if(pos>5) PenhuoqiCheckPos(huo,pos-5,true);
				}
				else if(face==EFaceType.EFace_left)
				{
					if(pos!=1&&pos!=6) PenhuoqiCheckPos(huo,pos-1,true);
				}
				else if(face==EFaceType.EFace_up)
				{
					if(pos<6) PenhuoqiCheckPos(huo,pos+5,true);
				}
			}
			else if(huo.outType==EOutType.EOut_2)
			{
				if(face==EFaceType.EFace_right||face==EFaceType.EFace_left)
				{
					// The right of slot 5 and the left of slot 6 would wrap into the other row, so
					// they are skipped. Slots 0 and 11 find no card and are ignored by
					// PenhuoqiCheckPos.
					if(pos!=5) PenhuoqiCheckPos(huo,pos+1,true);
					if(pos!=6) PenhuoqiCheckPos(huo,pos-1,true);
				}
				else if(face==EFaceType.EFace_down||face==EFaceType.EFace_up)
				{
					if(pos<=5) PenhuoqiCheckPos(huo,pos+5,true);
					else PenhuoqiCheckPos(huo,pos-5,true);
				}
			}
			else if(huo.outType==EOutType.EOut_3)
			{
				if(face==EFaceType.EFace_right)
				{
					// EOut_3 facing right covers right, up and down: slot 3 hits 4 and 8, slot 5
					// only 10, slot 7 hits 8 and 2.
					if(pos<5)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
						PenhuoqiCheckPos(huo,pos+5,true);
					}
					else if(pos==5)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
					}
					else if(pos<10)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
						PenhuoqiCheckPos(huo,pos-5,true);
					}
					else if(pos==10)
					{
						PenhuoqiCheckPos(huo,pos-5,true);
					}
				}
				else if(face==EFaceType.EFace_down)
				{
					if(pos==1)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
					}
					else if(pos<5)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
					else if(pos==5)
					{
						PenhuoqiCheckPos(huo,pos-1,true);
					}
					else if(pos==6)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
						PenhuoqiCheckPos(huo,pos-5,true);
					}
					else if(pos<10)
					{
						PenhuoqiCheckPos(huo,pos-5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
						PenhuoqiCheckPos(huo,pos+1,true);
					}
					else if(pos==10)
					{
						PenhuoqiCheckPos(huo,pos-5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
				}
				else if(face==EFaceType.EFace_left)
				{
					if(pos==1)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
					}
					else if(pos<=5)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
					else if(pos==6)
					{
						PenhuoqiCheckPos(huo,pos-5,true);
					}
					else if(pos<=10)
					{
						PenhuoqiCheckPos(huo,pos-5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
				}
				else if(face==EFaceType.EFace_up)
				{
					if(pos==1)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
						PenhuoqiCheckPos(huo,pos+1,true);
					}
					else if(pos<5)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
						PenhuoqiCheckPos(huo,pos+1,true);
					}
					else if(pos==5)
					{
						PenhuoqiCheckPos(huo,pos+5,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
					else if(pos==6)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
					}
					else if(pos<10)
					{
						PenhuoqiCheckPos(huo,pos+1,true);
						PenhuoqiCheckPos(huo,pos-1,true);
					}
					else if(pos==10)
					{
						PenhuoqiCheckPos(huo,pos-1,true);
					}
				}
			}

			huo.Att=0;
		}


		/// <summary>
		/// Draws one flame per direction, with the same direction sets as PenHuoqiCheck. Face
		/// indices wrap within 0-3: face 3 with EOut_3 also draws faces 0 and 2.
		/// </summary>
		private void ShowPenhuoqiEffect(Penhuoqi huo)
		{

			if(huo.outType==EOutType.EOut_1)
			{
				penhuoEffect(huo,huo.faceType);
			}
			else if(huo.outType==EOutType.EOut_2)
			{
				penhuoEffect(huo,huo.faceType);
				int index=(int)huo.faceType+2;
				if(index>3)
				{
					index-=4;
				}
				penhuoEffect(huo,(EFaceType)index);
			}
			else if(huo.outType==EOutType.EOut_3)
			{
				penhuoEffect(huo,huo.faceType);
				
				int index=(int)huo.faceType+1;
				if(index>3)
				{
					index=0;
				}
				penhuoEffect(huo,(EFaceType)index);
				
				index=(int)huo.faceType-1;
				if(index<0)
				{
					index=3;
				}
				penhuoEffect(huo,(EFaceType)index);
			}
		}
		private void penhuoEffect(Penhuoqi huo,EFaceType face)
		{

			// The flame is rotated by faceangle1; face 1, for example, turns it -90 degrees.
			BattleFuncion.ShowEffect("penhuo_effectpkg",Singleton<BattleLogic>.Instance.EffectParent,huo.cardobj.transform.localPosition, new Vector3(0,0,faceangle1[(int)face]), false, 1);
				
		}

        /// <summary>
        /// A bomb hurts the hero on its own slot unless the hero has baozha_jianshe; a shield
        /// absorbs the hit. It then hits its row neighbours and vertical partner with direct
        /// subtraction, so slot 7 hits 2, 8 and 6.
        /// </summary>
        public void ZhaDanCheck(Zhadan zha)
        {
            AudioTools.PlaySound("baozha_soundpkg", 1, 1);
            if (zha.Pos == heroPos&&heroData.SkillType!=EHeroSkillType.EHSkill_baozha_jianshe)
            {
                if (hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
                {
                    hero.Att=0;
                    tiejiangWeaponCheck();
                }
                else
                {
                    DecHeroHp(zha.Att);
                    HeroShakeEffect();
                }
            }
            if (zha.Pos == 1)
            {
                PenhuoqiCheckPos(zha, zha.Pos + 1);
                PenhuoqiCheckPos(zha, zha.Pos + 5);
            }
            else if (zha.Pos < 5)
            {
                PenhuoqiCheckPos(zha, zha.Pos + 1);
                PenhuoqiCheckPos(zha, zha.Pos + 5);
                PenhuoqiCheckPos(zha, zha.Pos - 1);
            }
            else if (zha.Pos == 5)
            {
                PenhuoqiCheckPos(zha, zha.Pos + 5);
                PenhuoqiCheckPos(zha, zha.Pos - 1);
            }
            else if (zha.Pos == 6)
            {
                PenhuoqiCheckPos(zha, zha.Pos - 5);
                PenhuoqiCheckPos(zha, zha.Pos + 1);
            }
            else if (zha.Pos < 10)
            {
                PenhuoqiCheckPos(zha, zha.Pos - 5);
                PenhuoqiCheckPos(zha, zha.Pos + 1);
                PenhuoqiCheckPos(zha, zha.Pos - 1);
            }
            else if (zha.Pos == 10)
            {
                PenhuoqiCheckPos(zha, zha.Pos - 5);
                PenhuoqiCheckPos(zha, zha.Pos - 1);
            }
            zha.Att = 0;
        }

        /// <summary>
        /// Explosives hit only the vertical partner. The hero is hurt when standing on the card's
        /// slot or directly below it (a card at 8 with heroPos 3), and the hero shakes even when a
        /// shield absorbs it.
        /// </summary>
        public void ZhaYaoCheck(Zhayao yao)
        {
            AudioTools.PlaySound("baozha_soundpkg", 1, 1);
            if (yao.Pos < 6)
            {
                PenhuoqiCheckPos(yao, yao.Pos + 5);
                if (yao.Pos == heroPos&&heroData.SkillType!=EHeroSkillType.EHSkill_baozha_jianshe)
                {
                    if (hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
                    {
                        hero.Att=0;
                        tiejiangWeaponCheck();
                    }
                    else
                    {
                        DecHeroHp(yao.Att);
                    }
                    HeroShakeEffect();
                }
            }
            else
            {
                PenhuoqiCheckPos(yao, yao.Pos - 5);
                if (yao.Pos - 5 == heroPos && heroData.SkillType != EHeroSkillType.EHSkill_baozha_jianshe)
                {
                    if (hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai)
                    {
                        hero.Att=0;
                       tiejiangWeaponCheck();
                    }
                    else
                    {
                        DecHeroHp(yao.Att);
                    }
                    HeroShakeEffect();
                }
            }

            yao.Att = 0;
        }
		
		
		
		/// <summary>
		/// Shared hit routine for flames (bpenhuoqi true) and blasts. Struck cards are marked
		/// bWeaponAttack so the next card check plays their death first. Flames reach monsters
		/// through PenhuoqiAttack and strengthen fire weapons, while blasts subtract directly.
		/// Boxes, portals and the other card types are unaffected. Any dead card sets
		/// penhuoqiHaveChangCard.
		/// </summary>
		private void PenhuoqiCheckPos(CardBase huo,int checkpos,bool bpenhuoqi=false)
		{
			
			CardBase card=GetCardBase(checkpos);
			if( card==null) return;
			
			if(card.cardType==ECardType.ECard_monster)
			{
				
				Monster m=card as Monster;
				if(bpenhuoqi)
				{
					m.PenhuoqiAttack(huo.Att);
					
				}
				else
				{
					card.Att-=huo.Att;
				}
				card.bWeaponAttack=true;

				if(card.Bdie())
				{
					GameData.Instance.AddKillMonster();
				}

				ShakeEffect(card);
				card.AttackEffect();
			}
            else if (card.cardType == ECardType.ECard_gold
                  || card.cardType == ECardType.ECard_cure_addHP|| card.cardType == ECardType.ECard_poison_decHP
                || card.cardType == ECardType.ECard_jianci || card.cardType == ECardType.ECard_penhuo
                || card.cardType == ECardType.ECard_xianjing || card.cardType == ECardType.ECard_zhadan
                || card.cardType == ECardType.ECard_hongbaoshi || card.cardType == ECardType.ECard_zhayao)
			{
				card.Att-=huo.Att;
				card.bWeaponAttack=true;
				ShakeEffect(card);
			}
			else if(card.cardType == ECardType.ECard_weapon)
			{
				ShakeEffect(card);
				if(bpenhuoqi)
				{
					Weapon w=card as Weapon;
					if(w.WeaponType==EWeaponType.EWeaponType_magic_red
					   ||w.WeaponType==EWeaponType.EWeaponType_jian_huo
					   )
					{
						card.Att+=huo.Att;
						card.bWeaponAttack=true;
						BattleFuncion.ShowEffect("hong_xishou_effectpkg",w.cardobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, 1);
					}
					else
					{
						card.Att-=huo.Att;
						card.bWeaponAttack=true;
					}
				}
				else
				{
					card.Att-=huo.Att;
					card.bWeaponAttack=true;
				}
			}
			
			if(card.Bdie())
			{
				penhuoqiHaveChangCard=true;
			}
			
		}



		public void AddHeroHp(int num)
		{
			hero.ChangeHp(num);
		}

		/// <summary>
		/// Every monster loses skill.power and is marked for the death pass. A strike effect flies
		/// from the skill icon to the card, and a hit effect plays on the card 0.15 s later.
		/// </summary>
		public void DecAllMonsterHP(BattleSkill skill)
		{
			for(int i=0;i<cardList.Count;i++)
			{
				if(cardList[i].cardType==ECardType.ECard_monster)
				{
					cardList[i].Att-=skill.power;
					cardList[i].bWeaponAttack=true;

					Transform cardTrans=cardList[i].cardobj.transform;
					BattleFuncion.ShowEffect("jineng_daji_effectpkg",Singleton<BattleLogic>.Instance.EffectParent, Vector3.zero, Vector3.zero, false, 2,delegate(GameObject go) {
					go.transform.localPosition=new Vector3(skill.obj.transform.localPosition.x,skill.obj.transform.parent.localPosition.y,0) ;
						MoveToTarget mtt=go.GetComponent<MoveToTarget>();
						if(mtt==null)
						{
							mtt=go.AddComponent<MoveToTarget>();
						}
						mtt.StartMove(cardTrans,0.2f);
					});

					// A copy of i, because a C# for-loop variable is shared by every callback that
					// captures it.
					int index=i;

					Singleton<TimerManager>.Instance.Schedule(0.15f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

						if(cardList[index]!=null&&cardList[index].cardobj!=null)
						{
				      BattleFuncion.ShowEffect("jineng_daji_shouji_effectpkg",cardList[index].cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
		                }	
				    });
					if(cardList[i].Bdie())
					{
						GameData.Instance.AddKillMonster();
					}		
				}
			}
		}


		/// <summary>
		/// Cure cards gain num. Weapon cards gain num but stop at twice the hero's MaxHp: with
		/// MaxHp 10, a weapon at 18 plus 5 becomes 20.
		/// </summary>
		public void AddGoodItemAtt(int num)
		{
			for(int i=0;i<cardList.Count;i++)
			{
				if(cardList[i].cardType==ECardType.ECard_cure_addHP)
				{
					cardList[i].Att+=num;
                    BattleFuncion.ShowEffect("jineng_zengyi_effectpkg", cardList[i].cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
				}
				else if(cardList[i].cardType==ECardType.ECard_weapon)
				{
					cardList[i].Att+=num;
					if(cardList[i].Att>hero.MaxHp*2)
					{
						cardList[i].Att=hero.MaxHp*2;
					}
					BattleFuncion.ShowEffect("jineng_zengyi_effectpkg",cardList[i].cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
				}

			}
		}

        /// <summary>
        /// Lowers the hero's HP, where poison cannot take it below 1. At 0 or below, the battle
        /// enters EBattle_end, the end screen opens 1.8 s later and BattleEnd runs 0.3 s after
        /// that. Returns true when the hero is at 0 or below, so callers can stop.
        /// </summary>
        public bool DecHeroHp(int num ,bool bpoison=false)
		{
			hero.ChangeHp(-num);

            if (bpoison==true && hero.HP < 1)
            {
                hero.HP = 1;
                hero.RefreshInfo();
            }

			if(hero.HP<=0)
			{
				ChangeState(EBattleState.EBattle_end);
				Singleton<TimerManager>.Instance.Schedule(1.8f,delegate(Timer timer) {
					Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);


			
			BattleEndUI.Instance.Open(gold);

				Singleton<TimerManager>.Instance.Schedule(0.3f,delegate(Timer endTimer) {
						Singleton<TimerManager>.Instance.Dispose(endTimer.onTimerTick);

			   BattleEnd();
				});


			});
			}
			if(hero.HP<=0)
			{
				return true;
			}
			
			return false;

		}






		public void CheckSellWeapon()
		{




			// The sell button and weapon picture follow hero.Att, and listeners get
			// Equip_change_event with 1 when armed and 0 when not.
			if(hero.Att>0)
			{
                 BattleUI.Instance.mono.SetUITexture (transform.Find ("bottom/sellweapon/w").gameObject.GetComponent<UITexture> (),hero.weaponmodel);

				transform.Find("bottom/sell").gameObject.GetComponent<UIButton>().isEnabled=true;
				GameEventMgr.Instance.ExecuteEvent(BattleConfig.Equip_change_event,1);

				transform.Find("bottom/sellweapon/w").gameObject.SetActive(true);
				transform.Find("bottom/sellweapon/g").gameObject.SetActive(true);
				transform.Find("bottom/sellweapon/Label/Label").gameObject.SetActive(false);
			}
			else
			{
				GameEventMgr.Instance.ExecuteEvent(BattleConfig.Equip_change_event,0);
				transform.Find("bottom/sell").gameObject.GetComponent<UIButton>().isEnabled=false;
				transform.Find("bottom/sellweapon/Label/Label").gameObject.SetActive(true);
				transform.Find("bottom/sellweapon/w").gameObject.SetActive(false);
				transform.Find("bottom/sellweapon/g").gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Sells the weapon, only in EBattle_choice, for gold equal to its Att, with no doubling. A
		/// jian_normal sword also heals by that much, so Att 6 gives 6 gold and 6 HP. The Att is
		/// read before ShowWeapon(null) clears it. A 0.25 s effect state then runs the card check.
		/// </summary>
		private void SellWeaponClick(GameObject go)
		{
            if (battleState != EBattleState.EBattle_choice)
            {
                return;
            }

			ADDGold(hero.Att);
			if(hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_jian_normal)
			{
				hero.ChangeHp(hero.Att);

				BattleFuncion.ShowEffect("huixue_yici_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 2);
			}

			AudioTools.PlaySound("jinbi_soundpkg",1,1);

			CreateJiBiEffect(true,transform.Find("sellweaponeffect").localPosition,1,0.6f);

			hero.ShowWeapon(null);
			CheckSellWeapon();


			if(heroData.SkillType==EHeroSkillType.EHSkill_TieJiang
			   &&weaponitemList.Count>0)
			{
				ChangeWeapon(weaponitemList[0]);
			}
			effectTime=0.25f;
			battleState=EBattleState.EBattle_choice_effect;
		}

		/// <summary>
		/// Adds a reserve weapon icon, and does nothing when two are already held.
		/// </summary>
		private void AddWeapon(Weapon w)
		{

			       if(weaponitemList.Count>=2)
			      {
				      return;
			      }
			
			GameObject weaponitemobj=transform.Find("weaponitem").gameObject;
			Transform weaponlistobj=transform.Find("weaponlist");
			
			GameObject go= GameObject.Instantiate(weaponitemobj);
			go.transform.parent=weaponlistobj;
			go.transform.localScale=Vector3.one;	

			WeaponItem weaponitem=new WeaponItem(w,go);
			weaponitemList.Add(weaponitem);

			ResetWeaponList();
		}

		private void ResetWeaponList()
		{
			for(int i=0;i<weaponitemList.Count;i++)
			{
				// Icons are spaced 90 apart: 0, then 90.
				weaponitemList[i].wobj.transform.localPosition=new Vector3(i*90,0,0);
			}
		}


		/// <summary>
		/// Equips a reserve weapon. If the hero is unarmed or holds a shield, the reserve simply
		/// replaces it; otherwise the two are swapped. The reserve is removed first, so a full
		/// reserve still has room for the weapon coming back.
		/// </summary>
		public void ChangeWeapon(WeaponItem wi)
		{
			weaponitemList.Remove(wi);
			GameObject.Destroy(wi.wobj);
			   
			// The saved Att is copied back because DoHeroChoice zeroes a weapon card's Att after
			// pickup.
			wi.weapon.Att=wi.Att;

			if(hero.Att==0||(hero.weapon!=null&&hero.weapon.WeaponType==EWeaponType.EWeaponType_dunpai))
			{
				hero.ShowWeapon(wi.weapon);
			}
			else
			{
			Weapon temp=hero.weapon;
			// The outgoing weapon carries its remaining Att into the reserve.
			temp.Att=hero.Att;
			AddWeapon(temp);
			hero.ShowWeapon(wi.weapon);
			}

			CheckSellWeapon();
		}



		#region effect

        /// <summary>
        /// Adds the shake component the first time and reuses it after that.
        /// </summary>
        public void ShakeEffect(CardBase card, float time = 0.25f)
        {
            UIShakeMono mshake = card.cardobj.GetComponent<UIShakeMono>();
            if (mshake == null)
            {
                mshake = card.cardobj.AddComponent<UIShakeMono>();
            }
            mshake.StartShake(time);
        }

        public void HeroShakeEffect()
		{
			float time=0.25f;
			UIShakeMono mshake=hero.heroobj.transform.Find("info").gameObject.GetComponent<UIShakeMono>();
            if (mshake == null)
            {
                mshake = hero.heroobj.transform.Find("info").gameObject.AddComponent<UIShakeMono>();
            }
            mshake.StartShake(time);
		}

        /// <summary>
        /// Every bottom-row monster with Att above 0 loses 1 and is marked for the death pass.
        /// </summary>
        public void JingjiKuangbao()
        {
            for(int i=1;i<=5;i++)
            {
                CardBase c=GetCardBase(i);
                if (c.cardType == ECardType.ECard_monster && c.Att > 0)
                {
                    c.Att -= 1;
                    c.bWeaponAttack=true;
                    c.AttackEffect();
                    BattleFuncion.ShowEffect("jianci_effectpkg", c.cardobj.transform, Vector3.zero, Vector3.zero, false, 1);
                }
            }
        }
		#endregion

        #region CardSkill

        /// <summary>
        /// Adds a card-skill icon, refusing when three are held. The icon is named by id so
        /// PlayCardSkill can read it, and it scales up from zero. With a source card, an effect
        /// flies from that card to the list and is hidden 0.3 s later.
        /// </summary>
        public void AddCardSkill(int id, CardBase skillcard)
        {
            if (CardSkillList.Count >= 3)
            {
                return;
            }

            GameObject cardSkillobj = transform.Find("cardskilllist/item").gameObject;
            Transform cardSkillgrid = transform.Find("cardskilllist");

            GameObject item = GameObject.Instantiate(cardSkillobj);
            item.transform.parent = cardSkillgrid;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.zero;

            item.name=id+"";

            item.SetActive(true);
            cardSkillgrid.gameObject.GetComponent<UIGrid>().repositionNow = true;

            CardSkillList.Add(id);

            BattleUI.Instance.mono.AddClick(item, PlayCardSkill);




            HeroConfig config = Singleton<DataManager>.Instance.GetHeroConfig(id);
            BattleUI.Instance.mono.SetUITexture(item.transform.Find("Texture").GetComponent<UITexture>(), config.Icon);
            TweenScale ts1 = item.GetComponent<TweenScale>();
            ts1.from = Vector3.zero;
            ts1.to =Vector3.one;
            ts1.ResetToBeginning();
            ts1.PlayForward();

            if (skillcard!=null)
            {
                transform.Find("skilleffect").gameObject.SetActive(true);
                TweenPosition tp=transform.Find("skilleffect").gameObject.GetComponent<TweenPosition>();
                tp.from = skillcard.cardobj.transform.localPosition;
                tp.to = cardSkillgrid.localPosition;
                tp.ResetToBeginning();
                tp.PlayForward();

         Singleton<TimerManager>.Instance.Schedule(0.3f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
               transform.Find("skilleffect").gameObject.SetActive(false);
            });
            }


        }

        /// <summary>
        /// Uses a held card skill, only in EBattle_choice. List.Remove drops one matching id and
        /// the icon is destroyed. Each skill then sets an effect state and wait so the card check
        /// follows.
        /// </summary>
        public void PlayCardSkill(GameObject go)
        {
            if (battleState != EBattleState.EBattle_choice)
            {
                return;
            }
            int  id= Convert.ToInt32(go.name);

            CardSkillList.Remove(id);
            GameObject.Destroy(go);
            transform.Find("cardskilllist").gameObject.GetComponent<UIGrid>().repositionNow = true;

            Singleton<GameData>.Instance.AddChengjiuCardSkill();

            // Skill 516 finds the strongest live monster and replaces it with monster 623 after
            // 0.25 s.
            if (id == 516)
            {
                CardBase maxmonster = null;
                for (int i = 0; i < cardList.Count; i++)
                {
                    if (cardList[i].cardType == ECardType.ECard_monster&&cardList[i].Att>0)
                    {
                       if(maxmonster==null)
                        {
                            maxmonster = cardList[i];
                        }
                        else
                        {
                            // The strict comparison keeps the earlier card on a tie.
                            if (maxmonster.Att < cardList[i].Att)
                            {
                                maxmonster = cardList[i];
                            }
                        }
                    }

                }


                if (maxmonster != null)
                {
                    effectTime=0.5f;
                battleState=EBattleState.EBattle_choice_effect;

                    maxmonster.XipaiEffect1();
                    maxmonster.Att = 0;
                    cardList.Remove(maxmonster);
                    
                    // The slot is captured for the delayed callback, since the old card has
                    // already left the list.
                    int pos=maxmonster.Pos;
                    BattleFuncion.ShowEffect("daoju_bianyang_effectpkg",EffectParent, maxmonster.cardobj.transform.localPosition, Vector3.zero, false, 1);
                    maxmonster = null;



                    Singleton<TimerManager>.Instance.Schedule(0.25f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                        CardBase newcard = new Monster(623, pos);
                        newcard.RefreshInfo();
                        newcard.BoxOpenEffect();
                        cardList.Add(newcard);
                    });

                    AudioTools.PlaySound("bianyang_soundpkg",1,1);
                }
            }

            else if (id == 517)
            {
                // Skill 517 applies ChangeZhongdu to live monsters whose Att is above 1, though
                // the effect shows on every live monster.
                for (int i = 0; i < cardList.Count; i++)
                {
                    if (cardList[i].cardType == ECardType.ECard_monster&&cardList[i].Att>0)
                    {
                        Monster m = cardList[i] as Monster;
                        if (cardList[i].Att > 1)
                        {
                            m.ChangeZhongdu();
                        }
                        BattleFuncion.ShowEffect("zhongdu_yici_effectpkg",EffectParent, m.cardobj.transform.localPosition, Vector3.zero, false, 1);
                    }
                }
                effectTime = 0.3f;
                battleState = EBattleState.EBattle_choice_effect;
            }
            else if (id == 518)
            {
                // Skill 518 heals by the hero's MaxHp.
                AddHeroHp(hero.MaxHp);
                BattleFuncion.ShowEffect("huixue_yici_effectpkg",Singleton<BattleLogic>.Instance.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 1);
                effectTime = 0.25f;
                battleState = EBattleState.EBattle_choice_effect;
              AudioTools.PlaySound("yaoshui_soundpkg", 1, 1);
}
            else if (id == 519)
            {
                // Skill 519 hits up to two different live monsters.
                List<CardBase> tempList=new List<CardBase>();
                for(int i=0;i<cardList.Count;i++)
                {
                    if (cardList[i].cardType==ECardType.ECard_monster&&cardList[i].Att>0)
                    {
                        tempList.Add(cardList[i]);
                    }
                }
                for (int i = 0; i < 2; i++) 
                {
                    if(tempList.Count>0)
                    {
                    int rand=BattleFuncion.GetRandom(0,tempList.Count-1);
                           Monster  clickcard = tempList[rand] as Monster;
                    int damage=5;
                    // Damage is 5 at least: a monster at Att 4 takes 5, and one at 9 takes
                    // GetRandom(5, 9).
                    if(clickcard.Att>5)
                    {
                        damage=BattleFuncion.GetRandom(5,clickcard.Att);
                    }
                    clickcard.bWeaponAttack=true;

                    clickcard.Att-=damage;

                    clickcard.AttChangeEffect();
                           clickcard.AttackEffect();
                        ShakeEffect(clickcard);
                           // The struck monster is removed from the candidates so the second hit
                           // goes elsewhere.
                           tempList.RemoveAt(rand);

                           BattleFuncion.ShowEffect("daoju_yunshishu_effectpkg",EffectParent, clickcard.cardobj.transform.localPosition, Vector3.zero, false, 1);
                    }
                }
                AudioTools.PlaySound("huoqiu_soundpkg",1,1);
                effectTime = 0.6f;
                battleState = EBattleState.EBattle_choice_effect;
            }

            else if (id == 520)
            {

                // Skill 520 turns up to two cards with Att above 0 into new Gold cards after 0.25
                // s. Good boxes, gold and hongbaoshi cards are not chosen.
                List<CardBase> tempList=new List<CardBase>();
                for(int i=0;i<cardList.Count;i++)
                {
                    if (cardList[i].cardType!=ECardType.ECard_goodBox&&cardList[i].cardType!=ECardType.ECard_gold&&cardList[i].cardType!=ECardType.ECard_hongbaoshi&&cardList[i].Att>0)
                    {
                        tempList.Add(cardList[i]);
                    }
                }
                for (int i = 0; i < 2; i++) 
                {
                    if(tempList.Count>0)
                    {
                    int rand=BattleFuncion.GetRandom(0,tempList.Count-1);
                           CardBase  clickcard = tempList[rand] ;
                clickcard.Att=0;

                clickcard.XipaiEffect1();

                           cardList.Remove(clickcard);
                   ShakeEffect(clickcard);

                    int pos=clickcard.Pos;

                        Singleton<TimerManager>.Instance.Schedule(0.25f,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                    Gold newcard = new Gold(pos);
                    newcard.RefreshInfo();

                    newcard.BoxOpenEffect();
                    cardList.Add(newcard);
                    });

                           tempList.RemoveAt(rand);

                    BattleFuncion.ShowEffect("daoju_dianjin_effectpkg",EffectParent, clickcard.cardobj.transform.localPosition, Vector3.zero, false, 1);
                    }
                }
                
                AudioTools.PlaySound("hongbaoshi_soundpkg",1,1);
                effectTime = 0.5f;
                battleState = EBattleState.EBattle_choice_effect;
            }

        }






        /// <summary>
        /// Lights the reach hint on bottom slots within one of heroPos for 1 s; heroPos 1 lights 1
        /// and 2.
        /// </summary>
        public  void ShowChoiceTip()
        {

            for(int i=1;i<=5;i++)
            {
            if(i>=heroPos - 1 && i<= heroPos + 1)
                {
                    transform.Find("tip/"+i).gameObject.SetActive(true);
            }
                else
                {
                transform.Find("tip/"+i).gameObject.SetActive(false);
                }
            }

            transform.Find("tip").gameObject.SetActive(true);

           Singleton<TimerManager>.Instance.Schedule(1,delegate(Timer timer) {
						Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
              
            transform.Find("tip").gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// DoHeroChoice calls this so the hint goes away once a card is taken.
        /// </summary>
        public void HideChoiceTip()
        {
            transform.Find("tip").gameObject.SetActive(false);

        }
        #endregion


}
