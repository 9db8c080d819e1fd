/*
 * Central singleton that holds the manager components and the game database. Start loads the
 * language first and builds jobs and places. It then either restores a save or sets up a new game
 * with one player at the first field, and in both cases starts battle at the current place. It
 * also spawns confirmation dialogs and notices on the canvas that vanish after a delay or on tap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public static GameManager instance = null;
    public PlayerManager playerManager;
    public InventoryManager inventoryManager;
    public PlaceManager placeManager;
    public RebirthManager rebirthManager;
    public GeneralDB generalDB;
    public IAPManager iapManager;
    public bool reviewed;
    public bool purchasedOneTimeDia;
    public GameObject confirmationPrefab;
    public GameObject canvas;

    /// <summary>
    /// The first instance wins; later duplicates destroy their GameObject.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void Start() {
        //言語は他のデータより先に読む
        if (!DataMgr.instance.LoadLanguage()) {
            LocalizeMgr.instance.Init();
        }
        playerManager.allJobs = generalDB.jobDB.Rows.Select(r => new Job(r)).ToList();
        placeManager.Init(generalDB.placeDB.Rows.Select(r => new Place(r)).ToList());
        // The empty sets are created first so a new game has them; Load replaces both when a save
        // exists.
        placeManager.clearedPlaceIds = new HashSet<int>();
        placeManager.firstClearedPlaceIds = new HashSet<int>();
        iapManager = new IAPManager();

        BattleMgr battle = BattleMgr.instance;
        if (!DataMgr.instance.Load()) {
            //新規ゲーム
            playerManager.AddPlayer(new Player(generalDB.playerDB.Rows[0], 1));
            battle.currentPlace = FirstField();
            battle.battleResultMgr.Init();
        }
        inventoryManager.moneyTxt.text = inventoryManager.money.WithComma();
        inventoryManager.diamondTxt.text = inventoryManager.diamond.ToString();
        // This runs for both new and loaded games, so each branch must set currentPlace first.
        battle.SetPlace(battle.currentPlace);
        battle.Init();
    }

    //新規ゲームと転生で始まる場所
    public Place FirstField() {
        // Returns the first non-town row in table order.
        return placeManager.FindById(generalDB.placeDB.Rows.First(r => !r._isTown)._placeId);
    }

    public Effect FindEffectById(int id) {
        // Id 0 and a null row both yield null.
        var row = id == 0 ? null : generalDB.FindEffectRowById(id);
        return row == null ? null : new Effect(row);
    }

    public Confirmation Confirmation(string message) {
        GameObject go = Instantiate(confirmationPrefab);
        go.name = "Confirmation";
        go.transform.SetParent(canvas.transform, false);
        Confirmation confirm = go.GetComponent<Confirmation>();
        confirm.Init(message);
        return confirm;
    }

    //しばらく表示して消える通知
    public void Nortification(string message) {
        Text notice = GameScene.MakeText("Notice", canvas, message);
        // The notice is removed after 2 seconds.
        StartCoroutine(Enhancer.DelayMethod(this, 2.0f, () => Destroy(notice.gameObject)));
    }

    //タップするまで消えない通知
    public void PermanentNortification(string message) {
        Text notice = GameScene.MakeText("PermanentNotice", canvas, message);
        // A button added to the text itself removes the notice on tap.
        notice.gameObject.AddComponent<Button>().onClick.AddListener(() => Destroy(notice.gameObject));
    }
}
