/*
 * Runs one endless-runner session as a scene-wide singleton. It builds three scene segments and
 * the hero, advances a distance counter each frame, and turns that distance into sprite and rune
 * items, boss fights and level checkpoints. Other components report kills, power changes, death
 * and revive through Instance, which forwards them to the hero, UI panels, item, enemy and sound
 * managers. Shared run state sits mostly in GlobalVariable: isGameOver and isBossFight gate
 * Update, and reward bases there grow and are saved at each level-up. GameStart must run before
 * any hero-dependent call, because hero stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class GameManage : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; Instance returns null before that, and the last GameManage to wake
	/// replaces any earlier one.
	/// </summary>
	private static GameManage _instance;

	[Header ("GameScene")]
	public GameObject[] scensObject;

	[Header ("UI")]
	public Power power;
	public Meter meter;
	public Menu menu;
	public UpGrade upGrade;

	[Header ("GameUIObject")]
	public GameObject settlement;
	public GameObject saveMe;

	[Header ("Hero")]
	public GameObject[] heroObject;

	[Header ("Pool")]
	public PathologicalGames.SpawnPool messagePool;
	public PathologicalGames.SpawnPool itemPool;
	public PathologicalGames.SpawnPool enemyPool;

	[Header("GameMessage")]
	public RectTransform gameMessage;
	public Text gameStatusTips;
    public RectTransform gameEvent;
    public RectTransform gameTips;
	/// <summary>
	/// Fixed set of reusable markers handed out by BindMonsterTips; it needs at least one entry,
	/// because index 0 is the fallback and the parent source.
	/// </summary>
	public List<RectTransform> monsterTips;

	[Header("UICamera")]
	public Camera uiCamera;

	[Header("Fog Color")]
	public Color defaultFog;
	public Color bossFightFog;

	[Header("Halo Color")]
	public Color[] halo;
	public Color[] rune;
	public Color[] light;
	public Color[] lightTexture;

	[Header("Halo Texture")]
	public  Texture[] light_textures;

	[Header("Scene Texture")]
	public  Texture[] alien_color_textures;
	public  Texture[] glow_map_textures;
	public  Texture[] tree_color_textures;

	[Header("Scene Road Color")]
	public  Color[] road_colors;
	public  Color[] road_block_colors;
	public  Color[] road_yy_colors;

	[Header("Scene Material")]
	public  Material alien_material;
	public  Material glow_material;
	public  Material tree_material;
	public  Material road_material;
	public  Material road_block_material;
	public  Material road_shadow_material;

	[Header("HeroShow Light Rotation")]
	public Vector3[] light_rotation;

	[Header("Main Light")]
	public Light mainLight;

	[Header("Effect Object")]
	public  GameObject reviveEffect;

	/// <summary>
	/// Three segments placed scene_distance apart along z, created once on the first GameStart and
	/// kept for later runs.
	/// </summary>
	private GameObject[] currentScene=new GameObject[3];

	private HeroController hero;

	private int scene_distance=GlobalVariable.SCENE_OUT_DISTANCE;

	/// <summary>
	/// Distance of the current run; it starts at the beginning of the player's current level, not
	/// at zero.
	/// </summary>
	private float scene_meter;

	/// <summary>
	/// These flags keep Update from spawning a second sprite or rune, or repeating a checkpoint,
	/// until the matching reset clears them.
	/// </summary>
	private bool itemSpriteIsShow=false;
	private bool itemRuneIsShow=false;
	private bool isCheckPoint=false;

	/// <summary>
	/// Set after the first GameStart so segments and hero are only instantiated once.
	/// </summary>
	private bool sceneIsLoad=false;
	/// <summary>
	/// Limits the save-me offer to one per run; GameStart clears it.
	/// </summary>
	private bool isSaveMe=false;

	/// <summary>
	/// Parsed copies of the saved '#'-separated owned hero and gem strings, rebuilt by
	/// RoloadHeroAndGems.
	/// </summary>
	private List<int> heroArray=new List<int>();
	private List<int> gemArray=new List<int>(); 
	/// <summary>
	/// Entries are appended by CheckUnlockHeroAndGem and read through GetUnlockMessage; nothing in
	/// this class removes them.
	/// </summary>
	private List<UnlockSkin> unlockList=new List<UnlockSkin>();

	/// <summary>
	/// bossFightMeter is the distance that starts the next boss; bossIndex also shifts the rune
	/// spawn point by 100 per boss.
	/// </summary>
	private int bossFightMeter=0;
	private float roundMeter=0;
	private int bossIndex=0;

	///<summary>
	///雪花和神秘球出玩家生成的部分
	///最小值为3
	///最大值为6
	///</summary>
	private float spriteCreateTime=0;

	private int lastHero=0;

	private int scene_color_index=0;
	/// <summary>
	/// Seconds counted every frame, menus included, while the first-exit flag is unset; GetGameTime
	/// formats it.
	/// </summary>
	private float firstGameTime=0;
	private bool isFristExit=false;

	public float fogChangeTime=1.5f;

	public static GameManage Instance{
		get{
			return _instance;
		}
	}
		
	void Awake(){
		_instance=this;
	}

	// Use this for initialization
	void Start () {
		SoundManage.Instance.PlayMenuBGM();
		// Both values come from saved data, so they must be read before any run starts.
		isFristExit=GameDataManger.GetFirstExitStatus();
		RoloadHeroAndGems();
	}

	/// <summary>
	/// Clears both lists and rebuilds them, so it can be called again after the saved strings
	/// change. Example: "0#3#" gives [0,3]. A string without '#' leaves the list empty, and a
	/// non-numeric entry makes int.Parse throw.
	/// </summary>
	public void RoloadHeroAndGems(){
		heroArray.Clear();
		gemArray.Clear();

		if(GlobalVariable.player.playerHeroArray.Contains("#")){
			string[] heroStr=GlobalVariable.player.playerHeroArray.Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < heroStr.Length; i++) {
				heroArray.Add(int.Parse(heroStr[i]));
			}
		}

		if(GlobalVariable.player.playerJewelArray.Contains("#")){
			string[] gemStr=GlobalVariable.player.playerJewelArray.Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < gemStr.Length; i++) {
				gemArray.Add(int.Parse(gemStr[i]));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
        
        if (!GlobalVariable.isGameOver && !GlobalVariable.isBossFight){
            // Distance grows by frame time × SCENE_MOVE_SPEED × 4 and freezes during boss fights
            // and after game over.
            scene_meter += Time.deltaTime*GlobalVariable.SCENE_MOVE_SPEED*4;
			// The meter achievement value only follows the run once it passes the stored best
			// distance.
			if (scene_meter > GlobalVariable.player.gameMeter) {
				GlobalVariable.achievement.achievement_meter = (int)scene_meter;
			}
        }

        if (!GlobalVariable.isGameOver && !GlobalVariable.isBossFight){

            spriteCreateTime-=Time.deltaTime;

			// One sprite per countdown; ResetItemSpriteStatus rearms both the flag and the timer.
			if(spriteCreateTime <= 0 && !itemSpriteIsShow){
				ItemManage.Instance.CreateSprite();
				itemSpriteIsShow=true;
			}

			if(!itemRuneIsShow){
				// The rune threshold moves with bossIndex. Example: with bossIndex 3 it is
				// RUNE_REFRESH_POINT+300.
				if(scene_meter >= GlobalVariable.RUNE_REFRESH_POINT+(bossIndex*100)){
					ItemManage.Instance.CreateRuneItem();
					itemRuneIsShow=true;
				}
			}

            // Monsters are cleared before the boss sequence starts, and setting isBossFight
            // freezes the distance until BossFightOver.
            if(scene_meter >= bossFightMeter){
				if(!GlobalVariable.isBossFight){
					EnemyManage.Instance.ClearAllMonster(false);	
					BossFight();
					GlobalVariable.isBossFight=true;
				}	
			}

			// The checkpoint is the end of the current level, for example 2×LEVEL_SINGLE_DISTANCE
			// on level 2; LevelUp raises the level, which moves this threshold.
			if (scene_meter >= GlobalVariable.LEVEL_SINGLE_DISTANCE*GlobalVariable.currentGameLevel && !isCheckPoint) {
				isCheckPoint=true;
				LevelUp();
			}
        }

		if(!isFristExit){
			firstGameTime+=Time.deltaTime;
		}
    }

    /// <summary>
    /// Order matters here: the hero must exist before the light rotation, light range and movement
    /// calls, and the level must be set before scene_meter and bossFightMeter are derived from it.
    /// </summary>
    public void GameStart(){
		SceneChangeEffect();
		SwitchSceneColor();
		menu.CheckHelpToNewbie("0");
		if(!sceneIsLoad){
			for (int i = 0; i < 3; i++) {
				currentScene[i]=Instantiate(scensObject[0]);
				currentScene[i].transform.position=new Vector3(0,0,scene_distance*i);
			}

			sceneIsLoad=true;

			// A positive trial index overrides the player's chosen hero, so a trial index of 0
			// means no trial.
			hero=Instantiate(heroObject[GlobalVariable.trial.heroTrialIndex>0?GlobalVariable.trial.heroTrialIndex:GlobalVariable.player.playerHeroIndex]).GetComponent<HeroController>();
			lastHero=GlobalVariable.trial.heroTrialIndex>0?GlobalVariable.trial.heroTrialIndex:GlobalVariable.player.playerHeroIndex;
		}else{
			// The same hero is reset in place; a different hero replaces the old instance.
			if(lastHero==(GlobalVariable.trial.heroTrialIndex>0?GlobalVariable.trial.heroTrialIndex:GlobalVariable.player.playerHeroIndex)){
				hero.ReSet();
			}else{
				Destroy(hero.gameObject);
				hero=null;
				hero=Instantiate(heroObject[GlobalVariable.trial.heroTrialIndex>0?GlobalVariable.trial.heroTrialIndex:GlobalVariable.player.playerHeroIndex]).GetComponent<HeroController>();
				lastHero=GlobalVariable.trial.heroTrialIndex>0?GlobalVariable.trial.heroTrialIndex:GlobalVariable.player.playerHeroIndex;
			}
		}
		GetHeroLightRotation(lastHero);
		hero.InitLightRange();
		hero.ContiuneMove();

		SwitchPauseBtnStatus(true);

		// Integer division resumes at the level holding the best distance. Example: best 250 with
		// LEVEL_SINGLE_DISTANCE 100 gives level 3, and the run starts at 200.
		GlobalVariable.currentGameLevel=(GlobalVariable.player.gameMeter/GlobalVariable.LEVEL_SINGLE_DISTANCE)+1;
        GlobalVariable.isGameOver=false;
		GlobalVariable.isBossFight=false;
		NativeInterface.TrackEvent(TrackEventID.GameStartTimes);

		isSaveMe=false;
		scene_meter=(GlobalVariable.currentGameLevel-1)*GlobalVariable.LEVEL_SINGLE_DISTANCE;

		roundMeter=scene_meter;
		// The boss point is offset by the level start. Example: level 3 with level distance 100
		// gives BOSS_FIRST_POINT+200, and bossIndex is that value divided by 100.
		bossFightMeter=GlobalVariable.BOSS_FIRST_POINT+((GlobalVariable.currentGameLevel-1)*GlobalVariable.LEVEL_SINGLE_DISTANCE);
		bossIndex=(bossFightMeter/100);

		EnemyManage.Instance.StartGame();
		ResetItemRuneStatus();

		power.LoadPowerTime();
		meter.Init();
		upGrade.Hide();

		// Random.Range with int arguments excludes the maximum, so the delay is 3, 4 or 5 seconds.
		spriteCreateTime=UnityEngine.Random.Range(3,6);

		if(GlobalVariable.player.gameMeter>0){
			// Places the best-record marker at the record's offset within its level, divided by 4.
			// Example: best 250, level distance 100 gives 50/4 = 12.5 units ahead of the hero.
			ItemManage.Instance.CreateBestLine(hero.transform.position.z+(GlobalVariable.player.gameMeter%GlobalVariable.LEVEL_SINGLE_DISTANCE/4f));
		}
		ItemManage.Instance.CreateCheckPoint(hero.transform.position.z+50);

		SoundManage.Instance.PlayGameBGM();

		RenderSettings.fog = true;
    }

    public  void StartPower(){
        power.StartAttack();

	}

	public void StopPower() {
        power.StopAttack();
    }

    /// <summary>
    /// Paired with UnActiveSuperLight, which ends the super damage and restores the normal light
    /// range via LoadLightRange; the coins reward pair below works the same way.
    /// </summary>
    public  void ActiveSuperLight(){
		power.ActiveLight();
		hero.ActiveSuperDamage();
		hero.ActiveFullRange(true);
    }

	public void UnActiveSuperLight() {
		hero.StopSuperDamage();
		hero.LoadLightRange();
        power.StopLight();
    }

    public void ActiveCoinsReward(){
        power.ActiveCoins();
		hero.ActiveGoldChest();
		hero.ActiveFullRange(false);
    }

	public void UnActiveCoinsReward() {
		hero.StopGoldChest();
		hero.LoadLightRange();
        power.StopCoins();
    }

    public void Overload(){
		hero.AttackCD();
    }

    public void RecoveryPower(){
		hero.Recovery ();
    }

    public void LowPowerActive(){
		menu.CheckHelpToNewbie("2");
		hero.LowPower();
    }

    /// <summary>
    /// At full recovery the attack is stopped and the hero gets an attack cooldown, as with
    /// Overload.
    /// </summary>
    public void PowerRecoveryFull(){
        power.StopAttack();
        power.PowerFull ();
		hero.AttackCD();
    }

    public void HighPowerActive(){
		hero.HighPower();
    }

    public void HeroDead(){
		hero.Dead();
		GameOver();
    }

	public void RefreshMeterCoins(){
		meter.RefreshUI();
	}

    public void HideUpGrade(){
        upGrade.Hide();
    }

	public bool GetUpGradeHideStatus(){
		return upGrade.GetHideStatus();
	}

	public void InGameUpGrade(){
		power.InGamePowerUpGrade();
	}

    /// <summary>
    /// Ends the run without GameOver's camera, save-me and settlement sequence; this path passes
    /// true to ClearAllMonster, the others pass false.
    /// </summary>
    public void PauseToMenu(){
		hero.Dead();
        GlobalVariable.isGameOver=true;
		EnemyManage.Instance.ClearAllMonster(true);
        GameInit();
		RenderSettings.fog = false;
    }

    public void SceneChangeEffect(){
		menu.SceneIn();
    }

	public Vector3 GetHeroPostion(){
		return hero.transform.position;
	}

	/// <summary>
	/// A crit always pays coins with a title. Without a crit, coins are paid only during a coins
	/// feast; otherwise just a plain death tip is shown.
	/// </summary>
	public void MonsterDead(Vector3 postion,bool isCrit){
		if(isCrit){
			SoundManage.Instance.Crit();
			CoinsAdd(postion,10,GlobalVariable.enemy_dead_reward,1.9f,true);
		}else{
			if(GlobalVariable.coinsFeastStatus){
				SoundManage.Instance.Crit();
				CoinsAdd(postion,7,GlobalVariable.gold_fest_reward,1.9f,false);
			}else{
				messagePool.Spawn("DeadTipsNormal",postion+new Vector3(0,0.5f,0),Quaternion.Euler(new Vector3(45,0,0))).GetComponent<AutoDespawn>().AutoHide(messagePool);
			}
		}
		
	}

	public void ItemDead(Vector3 postion,bool isCoins,bool isBox){
		if(isCoins){
			// Boxes pay 100 at level 1 and gold_box_reward ×2 later; spirits pay 20 at level 1 and
			// gold_spirit_reward ×1.9 later.
			CoinsAdd(postion,isBox?100:20,isBox?GlobalVariable.gold_box_reward:GlobalVariable.gold_spirit_reward,isBox?2f:1.9f,false);
		}
	}

	public void BossDead(Vector3 postion){
		// Level 1 pays a flat 250, level 2 pays boss_dead_reward, and level 3 and up pay double.
		double coins=GlobalVariable.currentGameLevel>1?GlobalVariable.currentGameLevel==2?GlobalVariable.boss_dead_reward:GlobalVariable.boss_dead_reward*2:250;

		messagePool.Spawn("BossDeadTipsCoins",postion+new Vector3(0,1.75f,-1),Quaternion.Euler(new Vector3(0,0,0))).GetComponent<AutoDespawn>().AutoHideMove(messagePool,"+"+MathTools.FormatNumber(coins),false);

		GlobalVariable.player.playerCoins+=coins;
		meter.RefreshUI();
		upGrade.Refresh();
	}

	private void CoinsAdd(Vector3 postion,int initialCoins,double basicCoins,float coefficient,bool isShowTitle){
		// Level 1 pays initialCoins, level 2 the base, and higher levels base × coefficient.
		// Example: a crit kill gives 10 on level 1, or enemy_dead_reward×1.9 on level 3; the base
		// itself has already grown in SaveGoldInfo.
		double coins=GlobalVariable.currentGameLevel>1?GlobalVariable.currentGameLevel==2?basicCoins:basicCoins*coefficient:initialCoins;
		messagePool.Spawn("DeadTipsCoins",postion+new Vector3(0,0.5f,0),Quaternion.Euler(new Vector3(0,0,0))).GetComponent<AutoDespawn>().AutoHideMove(messagePool,"+"+MathTools.FormatNumber(coins),isShowTitle);
		GlobalVariable.player.playerCoins+=coins;
		meter.RefreshUI();
		upGrade.Refresh();
	}

	public float GetMeter(){
		return scene_meter;
	}

	public List<int> GetHeroList(){
		return heroArray;
	}

	public List<int> GetGemList(){
		return gemArray;
	}

	public void ResetItemSpriteStatus(){
		itemSpriteIsShow=false;
		spriteCreateTime=UnityEngine.Random.Range(3,6);

	}

	public void ResetItemRuneStatus(){
		itemRuneIsShow=false;
        
	}

	/// <summary>
	/// Distance covered since this run's starting point.
	/// </summary>
	public float GetRoundMeter(){
		return scene_meter-roundMeter;
	}

	/// <summary>
	/// The meter value is pinned to the exact level boundary before achievement 4 is checked.
	/// Unlocks are tested before the level number increases.
	/// </summary>
	public void LevelUp(){
		GlobalVariable.achievement.achievement_meter = GlobalVariable.currentGameLevel*GlobalVariable.LEVEL_SINGLE_DISTANCE;
		CheckAchievement(4);
		CheckUnlockHeroAndGem ();
		GlobalVariable.currentGameLevel++;
		meter.ResetPostion();
		scene_color_index++;
		// Scene colours cycle through twelve sets, so level 13 reuses the first set.
		if(scene_color_index>11){
			scene_color_index=0;
		}
		SwitchSceneColor();
		SaveGoldInfo();
		isCheckPoint=false;
        
	}

	/// <summary>
	/// The camera tweens for 2 seconds, then the save-me panel or settlement appears a second
	/// later. The save-me panel is offered once per run and only while a video ad is available.
	/// Invoke uses method names, so renaming those methods breaks this.
	/// </summary>
	public void GameOver(){
        ItemManage.Instance.CreateDeadLine();
        GlobalVariable.isGameOver=true;
		EnemyManage.Instance.ClearAllMonster(false);
        Camera.main.DOFieldOfView(58,2f);
		Camera.main.transform.DOMove(new Vector3(1.5f,2.2f,-34f),2f);
		Camera.main.transform.DORotate(new Vector3(35,-30,0),2f).OnComplete(()=>{
			if(ADInterface.GetVideoAdStatus()){
				if(!isSaveMe){
					Invoke ("ShowSaveMe", 1);
					isSaveMe=true;
				}else{
					Invoke ("ShowSettlement", 1);
				}
			}else{
				Invoke ("ShowSettlement", 1);
			}
			FogColorChange(true);
		});
	}

	/// <summary>
	/// The boss is only created after the 2-second camera rotation finishes.
	/// </summary>
	public void BossFight(){
		FogColorChange(false);
		SoundManage.Instance.BossFight();
		hero.StopMove();
		Camera.main.transform.DOMove(new Vector3(0.2f,6.2f,-32.9f),2f);
		Camera.main.DOFieldOfView(66,2f);
		Camera.main.transform.DORotate(new Vector3(50,-4.8f,0),2f).OnComplete(()=>{
			EnemyManage.Instance.CreateBoss();
		});
	}

	/// <summary>
	/// The next boss comes 100 further per boss beaten. Example: a start value of 260 gives
	/// bossIndex 2, so the next boss is at BOSS_FIRST_POINT+300. isBossFight is cleared only after
	/// the camera tween, so distance stays frozen until then.
	/// </summary>
	public void BossFightOver(){
		bossIndex++;
		bossFightMeter=GlobalVariable.BOSS_FIRST_POINT+(100*bossIndex);

		Camera.main.transform.DOMove(GlobalVariable.CAMERA_DEFAULT,2f);
		Camera.main.DOFieldOfView(GlobalVariable.CAMERA_Field,2f);
        SoundManage.Instance.BossDie();
		Camera.main.transform.DORotate(GlobalVariable.CAMERA_ROTATION,2f).OnComplete(()=>{
			GlobalVariable.isBossFight=false;
			EnemyManage.Instance.StartGame();
			ItemManage.Instance.CreateBox();
			ResetItemRuneStatus();
			FogColorChange(true);        
            hero.ContiuneMove();
		});
	}

	/// <summary>
	/// The best distance is replaced only by a longer run, truncated to whole meters. The
	/// first-death event is sent once, player data is saved, and the gem trial is cleared.
	/// </summary>
	public void ShowSettlement(){

		GlobalVariable.isNewRecord=false;

		if(GlobalVariable.player.gameMeter<(int)Instance.GetMeter()){
			GlobalVariable.player.gameMeter=(int)Instance.GetMeter();
			NativeInterface.SubmitScore(GlobalVariable.player.gameMeter.ToString());
			GlobalVariable.isNewRecord = true;
		}

		if(!GameDataManger.GetFirstDeadStatus()){
			Dictionary<string,string> map=new Dictionary<string, string>();
			map.Add("DeadMeter",GlobalVariable.player.gameMeter.ToString());
			NativeInterface.TrackEvent(TrackEventID.First_Dead_Meter,map);
			GameDataManger.FirstDead();
		}

		GameDataManger.SetPlayerInfo();
		GlobalVariable.trial.gemTrialIndex=0;
		settlement.SetActive(true);
	}

	public void ShowSaveMe(){
		saveMe.SetActive(true);
	}

	/// <summary>
	/// Gameplay resumes after 2 seconds through the named Invoke; the effect object is destroyed
	/// after 3 seconds.
	/// </summary>
	public void Revive(){
		ItemManage.Instance.ReomveDeadLine();
		GameObject effect=Instantiate(reviveEffect);
		SoundManage.Instance.SaveMe();
		Invoke("ReviveEffectCompleted",2f);
		Destroy(effect,3f);
	}

	private void ReviveEffectCompleted(){
		
		GlobalVariable.isGameOver=false;
		Instance.SwitchPauseBtnStatus(true);
		hero.ReSet();
		// A revive mid-boss returns to the boss camera and revives the boss; otherwise the normal
		// camera returns and enemies spawn again.
		if(GlobalVariable.isBossFight){
			FogColorChange(false);
			Camera.main.transform.DOMove(new Vector3(0.2f,6.2f,-32.9f),2f);
			Camera.main.DOFieldOfView(66,2f);
			Camera.main.transform.DORotate(new Vector3(50,-4.8f,0),2f).OnComplete(()=>{
				EnemyManage.Instance.BossEnemyRevive();
			});
		}else{
			Camera.main.transform.DOMove(GlobalVariable.CAMERA_DEFAULT,2f);
			Camera.main.DOFieldOfView(GlobalVariable.CAMERA_Field,2f);
			Camera.main.transform.DORotate(GlobalVariable.CAMERA_ROTATION,2f).OnComplete(()=>{
				EnemyManage.Instance.CreateEnemy();
		     });
		}
	}

	/// <summary>
	/// Empties all three pools, eases the camera back to its default over 2 seconds and shows the
	/// menu and upgrade panel.
	/// </summary>
	public void GameInit(){
		messagePool.DespawnAll();
		itemPool.DespawnAll();
		enemyPool.DespawnAll();

		Camera.main.transform.DOMove(GlobalVariable.CAMERA_DEFAULT,2f);
		Camera.main.DOFieldOfView(GlobalVariable.CAMERA_Field,2f);
		Camera.main.transform.DORotate(GlobalVariable.CAMERA_ROTATION,2f);

		menu.CheckHelpToNewbie("1");
		RefreshMenu();
	}

	public void RefreshMenu(){
		menu.Refresh();
		upGrade.Refresh();
		upGrade.Show();
	}


	public void ShowAchievementReach(int achievementIndex,AchievementType type){
		string nameStr=string.Empty;
		for (int i = 0; i < Config.achievementProperty.Count; i++) {
			if(Config.achievementProperty[i].achievementType==type){
				// Uses the first config entry of the given type and puts the tier's requirement,
				// coloured green, in place of '#' in its description.
				nameStr=Config.achievementProperty[i].baseDesc.Replace("#","<color=#00FF00>"+Config.achievementProperty[i].completedCondition[achievementIndex]+"</color>");
				break;
			}
		}
		gameMessage.Find("Text").GetComponent<Text>().text=nameStr+" completed!";
		// Slides the banner to -60, plays the sound, then slides it back to 60 after a 2-second
		// hold.
		gameMessage.DOAnchorPosY(-60f,0.2f).SetEase(Ease.InOutBounce).OnComplete(()=>{
			SoundManage.Instance.AchievementCompleted();
			gameMessage.DOAnchorPosY(60f,0.2f).SetEase(Ease.InOutBounce).SetDelay(2f);
		});
	}

	/// <summary>
	/// Tiers are stored under the type name plus tier index. Recorded tiers are skipped, and the
	/// loop breaks after testing the first unrecorded one, so at most one tier completes per call.
	/// Index values outside 0..6 compare against 0.
	/// </summary>
	public void CheckAchievement(int achievementIndex){
		
		for (int i = 0; i < Config.achievementProperty[achievementIndex].completedReward.Length; i++) {
            //已经完成过该成就
			if(GameDataManger.GetAchievementExist(Config.achievementProperty[achievementIndex].achievementType.ToString()+i)){
				continue;
			}

			int achievementCurrtentValue = 0;

			switch(achievementIndex){
			case 0:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_kill;
				break;
			case 1:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_boss;
				break;
			case 2:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_box;
				break;
			case 3:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_rune;
				break;
			case 4:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_meter;
				break;
			case 5:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_sprite;
				break;
			case 6:
				achievementCurrtentValue = GlobalVariable.achievement.achievement_upGrade;
				break;
			}

            //当前的条件值已经超过了成就要求的条件值
			if(achievementCurrtentValue >= Config.achievementProperty[achievementIndex].completedCondition[i]){
                //记录玩家当前完成的成就
				GameDataManger.SetAchievementStatus(Config.achievementProperty[achievementIndex].achievementType.ToString()+i,true);
                //标记成就中未领取的奖励
				ShowAchievementReach(i,Config.achievementProperty[achievementIndex].achievementType);
				GlobalVariable.isAchievementActive=true;
				GameDataManger.SetAchievementActive();
			}
			break;
		}
	}

	public void CheckAchievementUI(){
		menu.CheckAchievementStatus();
	}

	public void CheckHeroStatus(){
		menu.CheckHeroStatus();
	}

	/// <summary>
	/// Fades and scales the text in, holds it for 2 seconds and fades it out. Resetting the scale
	/// to zero lets the next call's scale tween start again from nothing.
	/// </summary>
	public void ShowGameStatusTips(string tips,Color color){
		gameStatusTips.text=tips;
		gameStatusTips.color=color;
		Sequence sequence=DOTween.Sequence();
		sequence.Append(gameStatusTips.DOFade(1,0.2f))
			.Append(gameStatusTips.rectTransform.DOScale(1,0.2f).SetEase(Ease.InElastic))
		    .AppendInterval(2f)
			.Append(gameStatusTips.DOFade(0,0.5f))
			.OnComplete(()=>{
			gameStatusTips.rectTransform.localScale=Vector3.zero;
		});
	}

	public List<UnlockSkin> GetUnlockMessage(){
		return unlockList;
	}

	public void RefreshUnlockContent(){
		menu.RefreshUnlock();
	}

	public void RefreshUnlockHero(){
		menu.RefreshHero();
	}

	/// <summary>
	/// The tip rises to 350 and, after 1 second, moves to 420 while fading. It is then put back at
	/// 220 and hidden for the next call.
	/// </summary>
	public void ShowGameTips(){
		gameTips.gameObject.SetActive(true);
		gameTips.GetComponent<CanvasGroup>().DOFade(1,0.5f);
		gameTips.DOAnchorPosY(350f,0.5f).SetEase(Ease.OutSine).OnComplete(()=>{
			gameTips.DOAnchorPosY(420f,0.5f).SetDelay(1f).OnStart(
                        ()=>{
                            gameTips.GetComponent<CanvasGroup>().DOFade(0,0.5f).OnComplete(()=>{
					            gameTips.anchoredPosition=new Vector2(0,220);
					            gameTips.gameObject.SetActive(false);
				            });
                        }
            );
		});
	}

	/// <summary>
	/// Tweens RenderSettings.fogColor over 2 seconds, toward bossFightFog on entering a fight and
	/// back to defaultFog on leaving one.
	/// </summary>
	private void FogColorChange(bool isLeave){
		if(isLeave){
			DOTween.To(()=>RenderSettings.fogColor,x=>RenderSettings.fogColor=x,defaultFog,2f);
		}else{
			DOTween.To(()=>RenderSettings.fogColor,x=>RenderSettings.fogColor=x,bossFightFog,2f);
		}
	}

	private void CheckUnlockHeroAndGem(){
		for (int i = 0; i < Config.gemProperty.Count; i++) {
			// Only free items with a positive unlock distance already reached and not yet owned
			// qualify, so each one unlocks once.
			if(Config.gemProperty[i].unlockMeter>0&&!Config.gemProperty[i].isMoneyPrice&&scene_meter>=Config.gemProperty[i].unlockMeter&&!gemArray.Contains(i)){
				if(unlockList!=null&&unlockList.Count>0){
					unlockList.Add(new UnlockSkin(false,i));

					// Appends "i#" to the saved string, saves it and reparses it, so gemArray and
					// GetGemList reflect the unlock at once.
					GlobalVariable.player.playerJewelArray+=i+"#";
					GameDataManger.SetPlayerInfo();
					RoloadHeroAndGems();
				}else{
					unlockList.Add(new UnlockSkin(false,i));

					GlobalVariable.player.playerJewelArray+=i+"#";
					GameDataManger.SetPlayerInfo();
					RoloadHeroAndGems();
				}
				gameEvent.Find("Text").GetComponent<Text>().text="New Gem Unlock";
				gameEvent.DOScaleX(1,0.3f).SetEase(Ease.InElastic).OnComplete(()=>{
					gameEvent.DOScaleX(0f,0.3f).SetEase(Ease.OutSine).SetDelay(2f);
				});
			}
		}

		for (int i = 0; i < Config.heroProperty.Count; i++) {
			if(Config.heroProperty[i].unlockMeter>0&&!Config.heroProperty[i].isMoneyPrice&&scene_meter>=Config.heroProperty[i].unlockMeter&&!heroArray.Contains(i)){
				if(unlockList!=null&&unlockList.Count>0){
					unlockList.Add(new UnlockSkin(true,i));

					GlobalVariable.player.playerHeroArray+=i+"#";
					GameDataManger.SetPlayerInfo();
					RoloadHeroAndGems();
				}else{
					unlockList.Add(new UnlockSkin(true,i));

					GlobalVariable.player.playerHeroArray+=i+"#";
					GameDataManger.SetPlayerInfo();
					RoloadHeroAndGems();
				}
				gameEvent.Find("Text").GetComponent<Text>().text="New Hero Unlock";
				// Only hero unlocks raise this flag; gem unlocks do not.
				GlobalVariable.isHeroActive=true;
				gameEvent.DOScaleX(1,0.3f).SetEase(Ease.InElastic).OnComplete(()=>{
					gameEvent.DOScaleX(0f,0.3f).SetEase(Ease.OutSine).SetDelay(2f);
				});
			}
		}

	}

	/// <summary>
	/// Activates and returns the first inactive marker. When all are active it returns
	/// monsterTips[0] without changing it, so two users can share that marker.
	/// </summary>
	public RectTransform BindMonsterTips(){
		RectTransform returnTips=null;
		for (int i = 0; i < monsterTips.Count; i++) {
			if(!monsterTips[i].gameObject.activeInHierarchy){
				returnTips=monsterTips[i];
				returnTips.gameObject.SetActive(true);
				break;
			}
		}
		if(returnTips==null){
			returnTips=monsterTips[0];
		}
		return returnTips;
	}

	public RectTransform GetMonsterTipParnet(){
		return monsterTips[0].transform.parent.GetComponent<RectTransform>();
	}

	public Camera GetUICamera(){
		return uiCamera;
	}

	/// <summary>
	/// Deactivates only the marker passed in; markers that are not in the list are ignored.
	/// </summary>
	public void UnBindMonsterTips(RectTransform obj){
		for (int i = 0; i < monsterTips.Count; i++) {
			if(obj==monsterTips[i]){
				monsterTips[i].gameObject.SetActive(false);
			}
		}
	}

	public void UnBindAllMonsterTips(){
		for (int i = 0; i < monsterTips.Count; i++) {
			monsterTips[i].gameObject.SetActive(false);
		}
	}

	private void SwitchSceneColor(){
		alien_material.mainTexture=alien_color_textures[scene_color_index];
		glow_material.mainTexture=glow_map_textures[scene_color_index];
		tree_material.mainTexture=tree_color_textures[scene_color_index];
		road_material.SetColor("_Color",road_colors[scene_color_index]);
		road_block_material.SetColor("_Color",road_block_colors[scene_color_index]);
		road_shadow_material.SetColor("_Color",road_yy_colors[scene_color_index]);
	}

	public void SwitchPauseBtnStatus(bool isActive){
		meter.SwitchPauseStatus(isActive);
	}

	public void GetHeroLightRotation(int index){
		mainLight.transform.localRotation=Quaternion.Euler(light_rotation[index]);
	}

	private void FollowMonster(){
		
	}

	/// <summary>
	/// Counts whole seconds only, in TimeSpan's default format. Example: 3725 seconds gives
	/// "01:02:05", and a day or more adds a day prefix.
	/// </summary>
	public string GetGameTime(){
		return new TimeSpan(0,0,(int)firstGameTime).ToString();
	}

	/// <summary>
	/// Each level-up multiplies the boss reward by 2 and the other rewards by 1.9, then stores all
	/// six. Example: an enemy reward of 10 becomes 19, then 36.1.
	/// </summary>
	private void SaveGoldInfo(){
		GlobalVariable.enemy_dead_reward*=1.9f;
		GlobalVariable.boss_dead_reward*=2f;
		GlobalVariable.gold_box_reward*=1.9f;
		GlobalVariable.gold_fest_reward*=1.9f;
		GlobalVariable.gold_spirit_reward*=1.9f;
		GlobalVariable.result_gold_reward*=1.9f;

		GameDataManger.SetDoubleInfinity(GameKey.ENEMY_DEAD_REWARD,GlobalVariable.enemy_dead_reward);	
		GameDataManger.SetDoubleInfinity(GameKey.BOSS_DEAD_REWARD,GlobalVariable.boss_dead_reward);
		GameDataManger.SetDoubleInfinity(GameKey.BOX_GOLD_REWARD,GlobalVariable.gold_box_reward);
		GameDataManger.SetDoubleInfinity(GameKey.FEST_GOLD_REWARD,GlobalVariable.gold_fest_reward);
		GameDataManger.SetDoubleInfinity(GameKey.SPIRIT_GOLD_REWARD,GlobalVariable.gold_spirit_reward);
		GameDataManger.SetDoubleInfinity(GameKey.RESULT_GOLD_REWARD,GlobalVariable.result_gold_reward);
	}

}
