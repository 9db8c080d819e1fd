/*
 * Runs an automatic turn-based battle loop as a singleton MonoBehaviour, driven frame by frame
 * from Update through the BattleStates enum. Init sets INIT. Update then builds the player and
 * enemy objects, and the InitEnemy coroutine moves on to TURNINIT, which queues every living party
 * member followed by every living enemy. TURN takes one actor per frame and parks the machine in
 * WAIT while the Turn coroutine plays the action; Turn then returns to TURN or calls EndBattle.
 * EndBattle pays rewards, records a BattleResult for the per-hour display and schedules Init one
 * second later, so battles repeat until Stop is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Google2u;
using UnityEngine.Purchasing;
using maio;
using maio.Unity.CustomMediation;
using UnityEngine.SceneManagement;
using System;

public class BattleMgr : MonoBehaviour {
  /// <summary>
  /// Set in Awake; a second instance destroys its own GameObject.
  /// </summary>
  public static BattleMgr instance = null;

  #region Battle Variables
  
  [HideInInspector]
  public BattleResultMgr battleResultMgr;
  [HideInInspector]
  public BattleLogManager log;
  public Text placeName;
  public Text expPerHour;
  public Text moneyPerHour;
  [SerializeField]
  GameObject popupNextPanel;
  public GameObject battleObjParent;
  public Camera battleCam;
  public GameObject damagePopupPrefab;
  public GameObject skillNamePopupPrefab;
  public GameObject levelupPopupPrefab;
  public GameObject overlayParent;

  [HideInInspector]
  public PositionMgr positionMgr;
  [HideInInspector]
  public TargetMgr targetMgr;
  public GameObject playerPrefab;
  public GameObject enemyPrefab;
  public GameObject hpbarPrefab;
  public GameObject attackEffectPrefab;
  public GameObject weaponMovePrefab;
  public GameObject critEffectPrefab;
  public GameObject guardEffectPrefab;
  /// <summary>
  /// Enemies of the current battle, replaced in each InitEnemy; null until the first one, which
  /// RemoveEnemies checks for.
  /// </summary>
  List<Enemy> enemies;
  /// <summary>
  /// Turn order for one round, rebuilt in TURNINIT and drained one actor per TURN frame.
  /// </summary>
  Queue<Character> actors;
  public Place currentPlace;
  /// <summary>
  /// Captured in INIT so EndBattle credits the place where the fight began, even after SetPlace has
  /// changed currentPlace during the battle or in EndBattle's own auto-move.
  /// </summary>
  int battlePlaceId;

  /// <summary>
  /// Set by TapBoss and promoted to bossEncount at the next INIT, so a tap during a fight makes the
  /// following battle a boss battle.
  /// </summary>
  bool nextBossEncount = false;
  /// <summary>
  /// True for the whole boss battle; EndBattle clears it after a win or a loss.
  /// </summary>
  bool bossEncount = false;

  public GameObject bossAppearPanel;

  public enum BattleStates
  {
    INIT,
    TURNINIT,
    TURN,
    END,
    WAIT
  }

  const float BATTLESTART_WAIT = 1.0f;
  [HideInInspector]
  public BattleStates currentState = BattleStates.WAIT;

  #endregion

  #region Maio Advertisement
  /// <summary>
  /// The ad button becomes available 15 minutes after this time.
  /// </summary>
  public DateTime cmLastView;
  bool canWatch = false;
  public GameObject cmBtn;
  public MediationAdsInitializer adInitialize;
  #endregion

  public SpriteRenderer battleBg;
  
  void Awake() {
    if (instance == null)
    {
      instance = this;
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }

    log = GetComponent<BattleLogManager>();
    positionMgr = GetComponent<PositionMgr>();
    targetMgr = GetComponent<TargetMgr>();
    battleResultMgr = GetComponent<BattleResultMgr>();
    currentState = BattleStates.WAIT;
  }

  void Start() {
    //Maioの動画基準時間
    try {
      // Without a saved value, cmLastView keeps DateTime's default, so the first check in Update
      // already finds 15 minutes passed; if loading throws, the wait restarts from now.
      if (ES2.Exists(DataMgr.CMVIEWDATE)) {
        cmLastView = DateTime.FromBinary(ES2.Load<long>(DataMgr.CMVIEWDATE));
      } 
    } catch {
      cmLastView = UnbiasedTime.Instance.Now();
    }
  }
  
  public void Init() {
    currentState = BattleStates.INIT;
  }

  /// <summary>
  /// Seconds since the current battle's INIT, accumulated in Update; EndBattle records it as the
  /// battle's duration.
  /// </summary>
  public float CurrentTime { get; set; }

  public void SetPlace(Place p) {
    currentPlace = p;
    // The running battle keeps its enemies; the new place is used from the next INIT.
    DataMgr.instance.SaveCurrentPlace();
  }

  public void TapBoss() {
    if (LocalizeMgr.instance.IsJP)
    {
      PopupNextPanel("次戦:ボス");
    }
    else
    {
      PopupNextPanel("Boss waiting");
    }
    nextBossEncount = true;
  }

  public void TapDouga() {
    // Hides the button and restarts the 15-minute wait before the confirmation, so the ad only
    // plays if the player presses OK.
    canWatch = false;
    cmBtn.SetActive(false);
    cmLastView = UnbiasedTime.Instance.Now();
    DataMgr.instance.SaveCM();
    
    Confirmation confirm =  GameManager.instance.Confirmation(LocalizeMgr.instance.Get("CM"));
    confirm.OK.onClick.AddListener(() => {
      adInitialize.btnAdZone_OnClick();
    });
  }

  /// <summary>
  /// Starting at 30 makes the ad check run on the first frame; after that it runs once every 30
  /// frames.
  /// </summary>
  int adPointer = 30;
  void Update() {
    CurrentTime += Time.deltaTime;

    if (adPointer >= 30) {
      if (canWatch) {
        // The button stays hidden until the initializer reports its first ready state and the
        // mediation zone has an ad.
        if (GetComponent<MediationAdsInitializer>().isFirstReady && MediationAds.IsReady(MediationAdsInitializer.ZONE_ID))
        {
          cmBtn.SetActive(true);
        }
      } else {
        if (cmLastView.AddMinutes(15) < UnbiasedTime.Instance.Now())
        {
          canWatch = true;
        }
      }

      adPointer = 0;
    }
    adPointer++;

    switch (currentState) {
      case BattleStates.INIT:
        // Set before the setup work because InitEnemy runs over several frames; its callback moves
        // on to TURNINIT once every enemy has appeared.
        currentState = BattleStates.WAIT;
        if (nextBossEncount) {
          nextBossEncount = false;
          bossEncount = true;
        }
        battlePlaceId = currentPlace.ID;
        placeName.text = currentPlace.Name;
        if (MapCtr.instance != null) {
          MapCtr.instance.ChangeBattlePlace(currentPlace);
        }
        ChangeBG(currentPlace.Image);
        SoundManager.instance.PlayBGM(currentPlace.BGM, 0.1f);
        CurrentTime = 0.0f;
        popupNextPanel.SetActive(false);
        RemoveEnemies();
        InitPlayer();
        actors = new Queue<Character>();
        StartCoroutine(InitEnemy(() => {
          currentState = BattleStates.TURNINIT;
        }));
        break;

      case BattleStates.TURNINIT:
        // Party members are queued before enemies, so in each round every living player acts
        // first, in BattleParty order.
        foreach (var player in GameManager.instance.playerManager.BattleParty().Where(p => p.IsAlive)) {
          actors.Enqueue(player);
        }
        foreach (var enemy in enemies.Where(e => e.IsAlive)) {
          actors.Enqueue(enemy);
        }
        currentState = BattleStates.TURN;
        break;

      case BattleStates.TURN:
        if (actors.Count > 0) {
          // An actor who died earlier in the round is dropped; returning leaves the state at TURN,
          // so the next actor is taken on the following frame.
          Character actor = actors.Dequeue();
          if (!actor.IsAlive) {
            // Deadの場合何もして無い初期状態に戻る
            return;
          }
          // WAIT keeps Update from starting another turn while this actor's coroutine runs.
          currentState = BattleStates.WAIT;
          StartCoroutine(Turn(actor));
        } else {
          // An empty queue ends the round; TURNINIT builds the next one from whoever is still
          // alive.
          currentState = BattleStates.TURNINIT;
        }
        break;

      default:
        break;
    }
  }

  void ChangeBG(Sprite spr) {
    battleBg.sprite = spr;
  }
  
  /// <summary>
  /// Plays one actor's action and then decides the battle's next state; it is the only place a
  /// running battle returns to TURN. Stunned actors skip their action but still have their status
  /// effects processed.
  /// </summary>
  IEnumerator Turn(Character actor) {
    //スタン等の状態異常チェック
    if (actor.IsStun)
    {
      if (LocalizeMgr.instance.IsJP)
      {
        log.Push(actor.NameWithColor + "はスタンして動けない");
      }
      else
      {
        log.Push(actor.NameWithColor + " has stunned");
      }
      yield return null;

    }
    else if (actor.IsSkillTurn && actor.activeSkill != null) {
			// Morale is reset when a skill fires and raised by one on each normal attack below.
			actor.morale = 0;
			PopupSkill(actor.activeSkill.Name, actor);
      //スキル使用
      List<Character> targets = targetMgr.Decide(actor, Ally(actor, false), true);
      //スキル使用
      yield return Attack(actor, targets, true);
      // After the skill's damage, a STUN skill puts its effect on the hit targets, while any other
      // non-NONE category applies to every living member of the actor's own side, actor included.
      var statusEffectMgr = GetComponent<StatusEffectManager>();
      if (actor.activeSkill.buffCategory == StatusEffect.Category.STUN) {
        targets.ForEach(t => statusEffectMgr.AddEffect(t, actor.activeSkill));
      } else if (actor.activeSkill.buffCategory != StatusEffect.Category.NONE) {
        Ally(actor).Where(a => a.IsAlive).ToList().ForEach(a => statusEffectMgr.AddEffect(a, actor.activeSkill));
      }
    } else {
			actor.morale++;
			//即相手に攻撃
      List<Character> targets = targetMgr.Decide(actor, Ally(actor, false));
      yield return Attack(actor, targets);
    }
    GetComponent<StatusEffectManager>().Act(actor);
    

    // Players are checked first, so if both sides fall in the same turn the battle counts as a
    // loss.
    if (IsAllDeadPlayers()) {
      EndBattle(false);
    } else if (IsAllDeadEnemies()) {
      EndBattle(true);
    } else {
      currentState = BattleStates.TURN;
    }
  }

  const float FORWARD_MOVE = 0.1f;
  const float ATTACK_WAIT = 0.15f;
  const float BACK_MOVE = 0.05f;
  
  /// <summary>
  /// Lunges the actor forward, then hits each opponent with its own evade, guard and crit rolls,
  /// and waits 0.2 seconds before the caller continues.
  /// </summary>
  IEnumerator Attack(Character actor, List<Character> opponents, bool enableSkill = false) {
    float defaultX = actor.go.transform.localPosition.x;
    float moveX = 0.5f;
    // Players step toward negative x and enemies toward positive x; the tween back starts after
    // FORWARD_MOVE seconds.
    if (actor.IsPlayer) moveX = -0.5f;
    actor.go.transform.DOLocalMoveX(defaultX + moveX, FORWARD_MOVE);
    //Weapon move
    if (actor.IsPlayer)
    {
      // The weapon sprite and the damage popups are only created while the battle camera is
      // active; damage is applied either way.
      if (battleCam.gameObject.activeInHierarchy) {
        var player = (Player)actor;
        if (player.righthand != null)
        {
          GameObject weaponGO = Instantiate(weaponMovePrefab);
          actor.SetOverlayPanelParent(weaponGO);
          weaponGO.GetComponent<Image>().sprite = player.righthand.GetSprite;
        }
      }
    }
    yield return new WaitForSeconds(FORWARD_MOVE);

    SoundManager.instance.PlayAttackSE();
    actor.go.transform.DOLocalMoveX(defaultX, BACK_MOVE);

    float calcValue = 1.0f;
    foreach (Character opponent in opponents) {

      if (enableSkill) {
        // Skill attacks multiply ATK by the skill's Value for every target; plain attacks use 1.
        calcValue = actor.activeSkill.Value;
      }
      string evadeText = string.Empty;
			string attackText;
			if (LocalizeMgr.instance.IsJP) {
				attackText = LocalizeMgr.instance.Get("LOG_ATTACK") + " ";
			} else {
				attackText = " " + LocalizeMgr.instance.Get("LOG_ATTACK") + " ";
			}

      // Example: TotalATK 100, roll 0.8, TotalDEF 40 gives 100 * 0.8 / 2 = 40 minus 10 = 30;
      // anything below 1 becomes 1, so every hit starts at 1 or more.
      int damage = Mathf.Clamp((int)(actor.TotalATK * calcValue * UnityEngine.Random.Range(0.6f, 1.0f) / 2.0f) - opponent.TotalDEF / 4, 1, 999999);

      // Guard is only rolled when the evade roll fails. Guard halves with integer division, so 30
      // becomes 15 and 1 becomes 0.
      if (ProbabilityCalculator.Judge(opponent.TotalEvade)) {
        damage = 0;
        evadeText = LocalizeMgr.instance.Get("LOG_EVADE");
        PopupEvadeEffect(opponent);
      } else if (ProbabilityCalculator.Judge(opponent.TotalGuard)) {
        damage /= 2;
        evadeText = LocalizeMgr.instance.Get("LOG_GUARD");
        PopupGuardEffect(opponent);
      }

			// Crit is rolled separately and multiplies the already reduced damage, truncating: 15
			// with TotalCritDmg 1.5 gives 22, while an evaded 0 stays 0.
			if (ProbabilityCalculator.Judge(actor.TotalCritPercent)) {
				damage = (int)(damage * actor.TotalCritDmg);
				attackText = LocalizeMgr.instance.Get("LOG_CRIT") + " ";
				PopupCritEffect(opponent);
			}
			log.Push(actor.NameWithColor + attackText +  opponent.NameWithColor + " " + damage + LocalizeMgr.instance.Get("LOG_DAMAGE") + evadeText);

      // Evaded attacks also reach ChangeHp, with 0 damage.
      opponent.ChangeHp(damage);
      
      if (battleCam.gameObject.activeInHierarchy) {
        PopupDamage(damage, opponent);
        PopupAttackEffect(opponent);
      }
      // Checked per opponent, so each one killed by this swing starts its death fade at once.
      if (!opponent.IsAlive) {
        DeathEffect(opponent);
      }
    }
    yield return new WaitForSeconds(0.2f);
  }

  void DeathEffect(Character o) {
    if (o == null ||  o.go == null) return;//すでにdestroyされている場合なにもしない
    o.go.AddComponent<_2dxFX_DestroyedFX>();

    // After a 0.2-second pause, drives the destroyed effect from 0 to 1 over 1 second, then
    // destroys the character's objects.
    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(0.2f);
    seq.Append(
      DOTween.To(x => {
        o.go.GetComponent<_2dxFX_DestroyedFX>().Destroyed = x;
      }, 0.0f, 1.0f, 1.0f)
    );
    seq.AppendCallback(() => {
      DestroyCharacterObj(o);
    });
  }


  /// <summary>
  /// With self false, returns the actor's opponents; otherwise the actor's own side. Dead members
  /// are included, and each call builds a new list.
  /// </summary>
  List<Character> Ally(Character actor, bool self = true) {
    //自分以外の敵を対象にする
    if (self == false) {
      if (actor.IsPlayer) {
        return enemies.Cast<Character>().ToList();
      } else {
        return GameManager.instance.playerManager.BattleParty().Cast<Character>().ToList();
      }
    } else {
      //自分を対象にする
      if (actor.IsPlayer) {
        return GameManager.instance.playerManager.BattleParty().Cast<Character>().ToList();
      }
      return enemies.Cast<Character>().ToList();
    }
  }

  /// <summary>
  /// Full HP, morale 1 and no status effects; run for every party member before each battle.
  /// </summary>
  void Restore(Character c) {
    c.CurrentHP = c.TotalHP;
    c.ChangeHpbar();
    c.morale = 1;
    GetComponent<StatusEffectManager>().Remove(c);
  }
  
  void InitPlayer() {
    //すでに生成してある場合何もしない
    foreach (var player in GameManager.instance.playerManager.Party()) {
      // A player's object is rebuilt when its position changed since the last battle or when it
      // died; otherwise the existing object stays and Restore only heals it.
      if (player.Position != player.BattlePosition || player.Position == player.BattlePosition && !player.IsAlive) {
        DestroyCharacterObj(player);
        player.go = Instantiate(playerPrefab);
        player.go.transform.SetParent(battleObjParent.transform);
        positionMgr.SetPlayerPosition(player);
        player.go.GetComponent<CharacterScr>().Init(player, overlayParent, battleCam);
        InitHpbar(player);
      }
      Restore(player);
    }

    //設定なしのプレイヤーが残っていたら削除する
    GameManager.instance.playerManager.players.ForEach(p => {
      if (p.BattlePosition != -1 && p.Position == -1) {
        DestroyCharacterObj(p);
      }
      p.BattlePosition = p.Position;
    });
  }

  //Enemyを生成
  IEnumerator InitEnemy(UnityEngine.Events.UnityAction act) {
    // The boss banner fades in over 0.5 s, holds 1.5 s and fades out over 0.5 s, but only 2
    // seconds are waited, so enemies start appearing during the fade-out. Enemies appear 0.2
    // seconds apart, then act is invoked.
    if (bossEncount) {
      //ボスLoad
      enemies = GameManager.instance.generalDB.FindBossGroupByPlace(currentPlace);
      bossAppearPanel.SetActive(true);
      var cg = bossAppearPanel.GetComponent<CanvasGroup>();
      cg.alpha = 0.0f;
      Sequence seq = DOTween.Sequence();
      seq.Append(cg.DOFade(1.0f, 0.5f));
      seq.AppendInterval(1.5f);
      seq.Append(cg.DOFade(0.0f, 0.5f));
      seq.AppendCallback(() => {
        bossAppearPanel.SetActive(false);
      });
      yield return new WaitForSeconds(2.0f);

    } else {
      //エネミーLoad
      enemies = GameManager.instance.generalDB.FindEnemiesByPlace(currentPlace, 5);
    }

    foreach (Enemy enemy in enemies) {
      enemy.go = Instantiate(enemyPrefab);
      enemy.go.transform.SetParent(battleObjParent.transform);
      // AppearMotion animates TurnToLiquid on this component from 1 to 0 to make the enemy form on
      // screen.
      enemy.go.AddComponent<_2dxFX_Blood>();//これだけでやられ判定アニメーション
      enemy.go.transform.localScale = new Vector2(enemy.ScaleX, enemy.ScaleY);
      positionMgr.SetEnemyPosition(enemy);
      enemy.go.GetComponent<CharacterScr>().Init(enemy, overlayParent, battleCam);
      InitHpbar(enemy);
      
      // Starts at 1, the same value Restore gives players.
      enemy.morale = 1;

      AppearMotion(enemy.go);
      yield return new WaitForSeconds(0.2f);
    }
    act();
  }

  void AppearMotion(GameObject go, float duration = 1.0f) {
    DOTween.To(x => {
      go.GetComponent<_2dxFX_Blood>().TurnToLiquid = x;
    },  1.0f, 0.0f, duration);
  }

  void PopupDamage(int dmg, Character c) {
    GameObject dmgGO = Instantiate(damagePopupPrefab);
    dmgGO.GetComponentInChildren<Text>().text = dmg.ToString();
    c.SetOverlayPanelParent(dmgGO);
    // The number hops to a random point up to 20 either side and 20 to 40 up, and is destroyed 2
    // seconds after creation.
    Vector3 pos = new Vector3(dmgGO.transform.localPosition.x + UnityEngine.Random.Range(-20.0f, 20.0f), dmgGO.transform.localPosition.y + UnityEngine.Random.Range(20.0f, 40.0f), dmgGO.transform.localPosition.z);

    Sequence seq = DOTween.Sequence();
    seq.Append(dmgGO.transform.DOLocalJump(pos, 30.0f, 1, 1.0f));
    seq.AppendInterval(1.0f);
    seq.AppendCallback(() => {
      Destroy(dmgGO);
    });
  }

  void PopupAttackEffect(Character c) {
    if (c.go != null) {
      Sequence seq = DOTween.Sequence();
      // Flashes red for 0.5 seconds, then returns to white over FORWARD_MOVE; the hit effect is
      // placed 0.5 units above the character.
      seq.Append(c.go.GetComponent<SpriteRenderer>().DOColor(Color.red, 0.5f).SetEase(Ease.Flash, 6.0f, 1.0f));
      seq.Append(c.go.GetComponent<SpriteRenderer>().DOColor(Color.white, FORWARD_MOVE));

      GameObject attEfGO = Instantiate(attackEffectPrefab);
      attEfGO.transform.SetParent(battleObjParent.transform);
      Vector3 pos = c.go.transform.position;
      pos.y += 0.5f;
      attEfGO.transform.position = pos;
    }
  }

  void PopupCritEffect(Character c) {
    GameObject critEffectGO = Instantiate(critEffectPrefab);
    var pos = c.go.transform.position;
    // One unit above the character at z -1.
    var newPos = new Vector3(pos.x, pos.y + 1.0f, -1.0f);
    critEffectGO.transform.position = newPos;
  }

  void PopupEvadeEffect(Character c) {
  }

  void PopupGuardEffect(Character c) {
    GameObject go = Instantiate(guardEffectPrefab);
    c.SetOverlayPanelParent(go);
    SoundManager.instance.PlayGuardSE();
    // Fades in over 0.3 s, holds 0.5 s and fades out over 0.2 s, then destroys itself.
    Sequence seq = DOTween.Sequence();
    seq.Append(go.GetComponent<Image>().DOFade(1.0f, 0.3f));
    seq.AppendInterval(0.5f);
    seq.Append(go.GetComponent<Image>().DOFade(0.0f, 0.2f));
    seq.AppendCallback(() => {
      Destroy(go);
    });
  }

  //スキル名表示
  void PopupSkill(string skillName, Character c) {
    GameObject go = Instantiate(skillNamePopupPrefab);
    go.GetComponentInChildren<Text>().text = skillName;
    // Shown for 1 second; it is only attached to the character while the character still has an
    // object.
    if (c.go != null) {
      c.SetOverlayPanelParent(go);
    }

    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(1.0f);
    seq.AppendCallback(() => {
      Destroy(go);
    });
  }

  void InitHpbar(Character c) {
    // Kept on the character so DestroyCharacterObj removes it along with the character.
    c.hpBar = Instantiate(hpbarPrefab);
    c.SetOverlayPanelParent(c.hpBar);
  }

  //エネミーの削除
  void RemoveEnemies() {
    if (enemies != null) {
      enemies.ForEach((enemy) => {
        DestroyCharacterObj(enemy);
      });
    }
  }

  /// <summary>
  /// Removes the overlay panel, the character object and the HP bar together; a character without
  /// an object is left alone.
  /// </summary>
  void DestroyCharacterObj(Character c) {
    if (c.go != null) {
      Destroy(c.go.GetComponent<CharacterScr>().overlayPanel);
      Destroy(c.go);
      Destroy(c.hpBar);
    }
  }

  //パーティが全滅したかどうかの判定
  bool IsAllDeadPlayers() {
    // An empty battle party counts as wiped out, and likewise an empty enemy list below.
    return !GameManager.instance.playerManager.BattleParty().Any(p => p.IsAlive);
  }

  //エネミーが全滅したかどうかの判定
  bool IsAllDeadEnemies() {
    return enemies.All(e => !e.IsAlive);
  }

  void EndBattle(bool win) {
    if (win) {
      PlayerManager mgr = GameManager.instance.playerManager;

      //撃破ボーナス
      int money = (int)(enemies.Sum(e => e.Money) * mgr.PartyMoneyModifier);
      int exp = (int)(enemies.Sum(e => e.EXP) * mgr.PartyExpModifier);
      log.Push($"EXP:{exp} {LocalizeMgr.instance.Get("BT_MONEY")}{money}");
      GameManager.instance.inventoryManager.AddMoney(money);

      foreach (Player player in GameManager.instance.playerManager.BattleParty()) {
        // Level-up popups only appear for members whose AddExp returns true, and only while the
        // battle camera is active.
        if (player.AddExp(exp)) {
          if (battleCam.gameObject.activeInHierarchy) {
            GameObject levelupPopup = Instantiate(levelupPopupPrefab);
            player.SetOverlayPanelParent(levelupPopup);
          }
        }
      }
      //戦闘記録
      battleResultMgr.Add(new BattleResult(exp, money, CurrentTime + 1.0f));

      // At most one drop per win: a random findable ID of currentPlace, with rarity and effect
      // rolled in DropEquip. If the inventory refuses it, it becomes enhance stones instead.
      if (ProbabilityCalculator.Judge(GameManager.instance.playerManager.PartyDropModifier)) {
        Equip dropEquip = DropEquip(currentPlace.findableIds.Random());
        log.Push(LocalizeMgr.instance.Get("BT_AQUIRE") + dropEquip.NameWithColor());
        if (!GameManager.instance.inventoryManager.AddEquip(dropEquip)) {
          GameManager.instance.inventoryManager.enhanceStoneNum += dropEquip.EnhanceStoneFromEquipRemove();
          DataMgr.instance.SaveEnhance();
        } else {
          DataMgr.instance.SaveEquip();
        }
      }


      //ボス撃破イベント処理
      if (bossEncount && GameManager.instance.placeManager.clearedPlaceIds.Add(battlePlaceId)) {
        DataMgr.instance.SaveClearPlace();
        
        //自動遷移
        var bplace = GameManager.instance.placeManager.FindById(battlePlaceId);
        // A place with AutoProceesId above 0 moves the battle there; the change takes effect from
        // the next INIT.
        if (bplace.AutoProceesId > 0) {
          var place = GameManager.instance.placeManager.FindById(bplace.AutoProceesId);
          SetPlace(place);
          GameManager.instance.Nortification(LocalizeMgr.instance.Get("BT_AUTOMOVE") + place.Name);
          if (MapCtr.instance != null && MapCtr.instance.gameObject.activeInHierarchy) {
            MapCtr.instance.Show();
          }
        }

        //初撃破ボーナス
        if (GameManager.instance.placeManager.firstClearedPlaceIds.Add(battlePlaceId)) {
          GameManager.instance.inventoryManager.AddDiamond(MagicNum.FirstBossKillDia);
          if (LocalizeMgr.instance.IsJP)
          {
            GameManager.instance.Nortification("初撃破ボーナス ダイアモンド:" + MagicNum.FirstBossKillDia);
          }
          else
          {
            GameManager.instance.Nortification("First Kill Bonus. Get Diamond:" + MagicNum.FirstBossKillDia);
          }
          DataMgr.instance.SaveFirstClearPlace();
          DataMgr.instance.SaveDiamond();
        }
        BossEvent();
      }
    } else {
      //負け記録
      battleResultMgr.Add(new BattleResult());
    }

    bossEncount = false;

    //時給の算出
    ShowHourAverage();


    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(1.0f);
    seq.AppendCallback(() => {
      Init();
    });
    // Tagged with this so Stop can cancel the pending restart through DOTween.Kill(this).
    seq.SetId(this);

    //戦闘情報保存
    DataMgr.instance.SaveBattleInfo();
  }

  /// <summary>
  /// Notifies about rebirth at the rebirth place. At place ID 8, guarded by the reviewed flag, it
  /// shows a rating confirmation that opens a store link on Android or iOS.
  /// </summary>
  void BossEvent() {
    if (battlePlaceId == MagicNum.CanRebirthPlaceId)
    {
      if (LocalizeMgr.instance.IsJP)
      {
        GameManager.instance.PermanentNortification("転生可能になりました\n設定画面から転生が可能です");
      }
      else
      {
        GameManager.instance.PermanentNortification("You can Rebirth now.");
      }
    }
    else if (battlePlaceId == 8 && !GameManager.instance.reviewed)
    {
      //レビュー催促
      GameManager.instance.reviewed = true;
      Confirmation confirm;
      if (LocalizeMgr.instance.IsJP)
      {
        confirm = GameManager.instance.Confirmation("よろしければレビューをお願いします。\n1人で作っているので応援が励みになります。");
      }
      else
      {
        confirm = GameManager.instance.Confirmation("Rate this game now?\nYour review is motivating me!\n(sorry for my english is not good)");
      }
      confirm.OK.onClick.AddListener(() => {
        if (Application.platform == RuntimePlatform.Android)
        {
          Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
          Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APPLE_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
        }
      });
    }
  }

  //１時間当たりの報酬量を算出
  public void ShowHourAverage() {
    // Extrapolated from the recent results kept by BattleResultMgr; shows 0 when no kept win has a
    // duration.
    BattleResult average = battleResultMgr.CalcBattleResultsFromSec(3600);
    expPerHour.text = average.exp.WithComma() + "/h";
    moneyPerHour.text = average.money.WithComma() + "/h";
  }

  public Equip DropEquip(int equipId) {
    // Combines the database row for equipId with a rolled rarity and an effect chosen for that
    // rarity.
    EquipDBRow baseEquip = GameManager.instance.generalDB.FindEquipById(equipId);
    Item.Rarity rarity = ProbabilityCalculator.FindEquipRarity();
    Effect effect = GameManager.instance.generalDB.FindEquipEffectByRarity(rarity);
    return new Equip(baseEquip, rarity, effect);
  }

  public void PopupNextPanel(string txt) {
    popupNextPanel.GetComponentInChildren<Text>().text = txt;
    // Alpha is reset before the fade, so each call replays the 2-second fade-in.
    popupNextPanel.GetComponent<CanvasGroup>().alpha = 0.0f;
    popupNextPanel.GetComponent<CanvasGroup>().DOFade(1.0f, 2.0f);
    popupNextPanel.SetActive(true);
  }

  /// <summary>
  /// Halts running coroutines and the scheduled restart, and parks the machine in WAIT; only Init
  /// starts battles again.
  /// </summary>
  public void Stop() {
    StopAllCoroutines();
    DOTween.Kill(this);
    currentState = BattleStates.WAIT;
  }

  public void AllDestroyPlayerObj() {
    foreach (var player in GameManager.instance.playerManager.Party()) {
      DestroyCharacterObj(player);
    }
  }
}

/// <summary>
/// Rewards of one battle, or per-period totals when built with battleNum, which leaves
/// elapsedSecond at 0.
/// </summary>
public class BattleResult {
  public int exp;
  public int money;
  public float elapsedSecond;
  public int battleNum;
  public BattleResult() {
    exp = 0;
    money = 0;
    elapsedSecond = 0;
  }

  public BattleResult(int exp, int money, float elapsedSecond) {
    this.exp = exp;
    this.money = money;
    this.elapsedSecond = elapsedSecond;
  }

  public BattleResult(int exp, int money, int battleNum) {
    this.exp = exp;
    this.money = money;
    this.battleNum = battleNum;
  }

  public bool IsWin {
    get {
      // Only positive exp marks a win, so a won battle paying 0 exp counts as a loss.
      return exp > 0;
    }
  }
}
