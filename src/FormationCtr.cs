/*
 * Formation screen: lists every player and nine slot buttons. Tapping a player row picks that
 * player. The next slot tap places, swaps or removes a player, then redraws the screen and saves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FormationCtr : MonoBehaviour {
    public static FormationCtr instance;
    public List<FormationBtn> buttons = new List<FormationBtn>();
    public GameObject playerParent;
    public GameObject playerPrefab;
    public Text power;
    Player picked;
    List<GameObject> rows = new List<GameObject>();

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Rows are rebuilt each time the screen is shown, in players-list order, and any earlier pick
    /// is dropped.
    /// </summary>
    void OnEnable() {
        picked = null;
        GameScene.Clear(rows);
        foreach (var p in GameManager.instance.playerManager.players) {
            GameScene.Row(playerPrefab, playerParent, "FormationPlayer_" + p.ID, rows).GetComponentInChildren<Text>().text = p.Name;
        }
        Refresh();
    }

    public void TapSetPlayerPosition(Player player) {
        picked = player;
    }

    public void TapFormation(FormationBtn btn) {
        var pm = GameManager.instance.playerManager;
        var occupant = pm.players.FirstOrDefault(p => p.Position == btn.position);
        if (picked != null) {
            //入れ替え
            if (occupant != null && occupant != picked) {
                // The displaced player takes the picked player's old Position, which may be -1, so
                // placing a benched player on an occupied slot sends the occupant off the grid.
                occupant.Position = picked.Position;
            }
            picked.Position = btn.position;
        } else if (occupant != null) {
            // With no pick, tapping an occupied slot removes that player, but this is refused with
            // a notice while Party() counts one or fewer.
            if (pm.Party().Count <= 1) {
                GameManager.instance.Nortification(LocalizeMgr.instance.Get("PARTY0"));
                return;
            }
            occupant.Position = -1;
        }
        picked = null;
        Refresh();
        DataMgr.instance.SaveBattleInfo();
    }

    void Refresh() {
        var pm = GameManager.instance.playerManager;
        foreach (var b in buttons) {
            var o = pm.players.FirstOrDefault(p => p.Position == b.position);
            b.Init(o == null ? null : o.GetSprite);
            b.GetComponentInChildren<Text>().text = o == null ? "-" : o.Name;
        }
        for (int i = 0; i < rows.Count; i++) {
            // Rows and players are paired by index, which relies on OnEnable having built the rows
            // in that same order.
            rows[i].GetComponent<FormationPlayerBtn>().Init(pm.players[i]);
        }
        power.text = LocalizeMgr.instance.Get("POWER") + " " + pm.PartyStrength.WithComma();
    }
}
