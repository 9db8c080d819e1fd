/*
 * Holds every owned player and all jobs, and derives the current party from each player's
 * Position, where 0 or less means not in the party. The party-wide reward modifiers add the
 * members' bonuses to the rebirth bonuses from RebirthManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerManager : MonoBehaviour {
    //一括で使用するので定数
    const int MAXNUM = 99;

    //すべてのプレイヤー
    //パーティーや挑戦の挙動は、セーブファイルで管理する
    [HideInInspector]
    public List<Player> players = new List<Player>();
    //指定した位置のパーティーメンバー
    public List<Player> Party() {
        // Sorted by ascending Position, so slot 1 comes first.
        return players.Where(p => p.Position > 0).OrderBy(p => p.Position).ToList();
    }
    public List<Player> BattleParty() {
        return players.Where(p => p.BattlePosition > 0).OrderBy(p => p.BattlePosition).ToList();
    }
    [HideInInspector]
    public List<Job> allJobs = new List<Job>();
    public Job FindJobById(int id) {
        return allJobs.FirstOrDefault(j => j.ID == id);
    }

    //パーティー編成で使用
    public bool IsPartyMember(Player player) {
        return player.Position > 0;
    }

    
    //仲間を増やす、ガチャで使用
    public bool AddPlayer(Player p) {
        // Rejects the add when 99 players are already held or one with the same ID exists.
        if(players.Count < MAXNUM && !players.Any(pl => pl.ID == p.ID)) {
            players.Add(p);
            return true;
        }
        return false;
    }
    public bool IsAlreadyMember(Player p) {
        return players.Any(pl => pl.ID == p.ID);
    }

    //ドロップ上昇
    public float PartyDropModifier {
        get {
            // Example: two members with TotalDropMod 0.05 each and dropLv 2 give a raw value of 1
            // + 0.1 + 0.2 = 1.3. That value is then scaled by MagicNum.DropDefault.
            return MagicNum.DropDefault * PartyDropModifierRaw;
        }
    }
    public float PartyDropModifierRaw {
        get {
            float party = Party().Sum(p => p.TotalDropMod);
            float rebirth = GameManager.instance.rebirthManager.DropUp();
            return 1f + party + rebirth;
        }
    }

    //経験値上昇
    public float PartyExpModifier {
        get {
            return 1f + Party().Sum(p => p.TotalExpMod) + GameManager.instance.rebirthManager.ExpUp();
        }
    }

    //お金上昇
    public float PartyMoneyModifier {
        get {
            return 1f + Party().Sum(p => p.TotalMoneyMod) + GameManager.instance.rebirthManager.MoneyUp();
        }
    }

    //パーティーの合計攻撃力
    public int PartyStrength {
        get {
            return Party().Sum(p => p.Strength);
        }
    }
}
