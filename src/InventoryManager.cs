/*
 * Keeps the owned equipment list, the money, diamond and enhance-stone counts, and handles
 * equipping. Each equipped item is linked both ways: a slot field on the Player points at the
 * Equip, and the Equip stores equippedPlayerId and equippedBody, with -1 and Unknown meaning
 * unequipped. Equip, UnEquip and SetUnEquip keep the two sides in step. EquipFromSave rebuilds the
 * player side from the stored IDs after loading. The filter and sort methods return new lists for
 * selection screens and leave equips unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class InventoryManager : MonoBehaviour {
    //装備
    [HideInInspector]
    public List<Equip> equips = new List<Equip>();
    //最大200個
    public bool AddEquip(Equip e) {
        // Returns false without adding once the count reaches MagicNum.MaxInventoryNum, so callers
        // must check the result; IsMax uses the same threshold.
        if(equips.Count >= MagicNum.MaxInventoryNum) {
            return false;
        }
        equips.Add(e);
        return true;
    }

    public bool IsMax() {
        if (equips.Count >= MagicNum.MaxInventoryNum) {
            return true;
        }
        return false;
    }

    //破壊、売却 
    public void RemoveEquip(Equip e) {
        equips.Remove(e);
    }

    //装備マネージャーのオブジェクトを入手してからセーブデータを取得しているため(仕様)
    //IDが設定されていないEquipが追加されてしまうことを防ぐためのメソッド
    public void RemoveUnknownEquips() {
        // ToList copies the matches first, because removing from equips while the Where query is
        // still reading it would break the enumeration.
        equips.Where(e => e.ID == 0)
            .ToList()
            .ForEach(e => {
                RemoveEquip(e);
            });
    }

    //装備
    public void Equip(Player p, Equip e,Player.BodyParts body, bool nortification = true) {
        // A null selection changes nothing; it only shows a localized prompt when nortification is
        // true.
        if(e == null) {
            if (nortification) {
                if (LocalizeMgr.instance.IsJP) {
                    GameManager.instance.Nortification("装備品を選択してください");
                } else {
                    GameManager.instance.Nortification("Select equip");
                }
            }
            return;
        }
        //装備の装備先が設定されている場合は
        if(e.equippedPlayerId != -1) {
            Player plAlreadyEquipped = 
                GameManager.instance.playerManager.players
                    .FirstOrDefault(player => player.ID == e.equippedPlayerId);
            UnEquip(plAlreadyEquipped, e.equippedBody);
        }
        //装備アイテムに退避
        UnEquip(p, body);

        //装備先[p]の指定した部位を設定
        //キャラ側
        switch (body) {
            case Player.BodyParts.RightHand:
                p.righthand = e;
                break;
            case Player.BodyParts.LeftHand:
                p.lefthand = e;
                break;
            case Player.BodyParts.Head:
                p.head = e;
                break;
            case Player.BodyParts.Body:
                p.body = e;
                break;
            case Player.BodyParts.Foot:
                p.foot = e;
                break;
            case Player.BodyParts.Neck:
                p.neck = e;
                break;
            default:
                Debug.Log("UnknownParts");
                break;
        }
        
        //装備側
        e.equippedPlayerId = p.ID;
        e.equippedBody = body;
    }

    //すべての装備品を外す
    public void AllUnEquip(Player p) {
        // Each call returns early for an empty slot, so any mix of filled and empty slots works.
        UnEquip(p, Player.BodyParts.LeftHand);
        UnEquip(p, Player.BodyParts.RightHand);
        UnEquip(p, Player.BodyParts.Head);
        UnEquip(p, Player.BodyParts.Body);
        UnEquip(p, Player.BodyParts.Neck);
        UnEquip(p, Player.BodyParts.Foot);

    }

    //装備品を外す
    public void UnEquip(Player p, Player.BodyParts body) {
        //キャラ側
        switch (body) {
            case Player.BodyParts.RightHand:
                // An empty slot returns at once; otherwise the item's link is reset before the
                // slot is cleared.
                if(p.righthand == null) {
                    return;
                }
                SetUnEquip(p.righthand);
                p.righthand = null;
                break;
            case Player.BodyParts.LeftHand:
                if (p.lefthand == null) {
                    return;
                }
                SetUnEquip(p.lefthand);
                p.lefthand = null;
                break;
            case Player.BodyParts.Head:
                if (p.head == null) {
                    return;
                }
                SetUnEquip(p.head);
                p.head = null;
                break;
            case Player.BodyParts.Body:
                if (p.body == null) {
                    return;
                }
                SetUnEquip(p.body);
                p.body = null;
                break;
            case Player.BodyParts.Foot:
                if (p.foot == null) {
                    return;
                }
                SetUnEquip(p.foot);
                p.foot = null;
                break;
            case Player.BodyParts.Neck:
                if (p.neck == null) {
                    return;
                }
                SetUnEquip(p.neck);
                p.neck = null;
                break;
            default:
                Debug.Log("UnknownParts");
                break;
        }
    }

    
    //装備情報をリセット
    private void SetUnEquip(Equip e) {
        // -1 is the unequipped marker tested by Equip and by EquippableForPlayer.
        e.equippedPlayerId = -1;
        e.equippedBody = Player.BodyParts.Unknown;
    }

    public List<Equip> EquippablePlayerFromBodyParts(Player.BodyParts body, Player p, bool containEquiped = true) {
        // First keeps items whose kind fits the slot, then those whose category is in
        // p.equippableCategory. With containEquiped false, items equipped by anyone, p included,
        // are also dropped.
        return EquippableForPlayer(EquipsFromBodyParts(body), p, containEquiped);
    }

    //指定したbodyの位置に装備できるものを抜き出す
    private List<Equip> EquipsFromBodyParts(Player.BodyParts body) {
        // Fixed slot-to-kind mapping: left hand takes Shield, right hand Weapon, body Armor, head
        // Helm, foot Boots, neck Accessory.
        switch (body) {
            case Player.BodyParts.LeftHand:
                return equips.Where(e => e.kind == Item.Kind.Shield).ToList();
            case Player.BodyParts.RightHand:
                return equips.Where(e => e.kind == Item.Kind.Weapon).ToList();
            case Player.BodyParts.Body:
                return equips.Where(e => e.kind == Item.Kind.Armor).ToList();
            case Player.BodyParts.Head:
                return equips.Where(e => e.kind == Item.Kind.Helm).ToList();
            case Player.BodyParts.Foot:
                return equips.Where(e => e.kind == Item.Kind.Boots).ToList();
            case Player.BodyParts.Neck:
                return equips.Where(e => e.kind == Item.Kind.Accessory).ToList();
            default:
                return null;
        }
    }

    //playerが装備できるもの
    private List<Equip> EquippableForPlayer(List<Equip> equips, Player p, bool containEquipped = true) {
        if (containEquipped) {
            return equips.Where(e => p.equippableCategory.Contains(e.category)).ToList();
        }
        return equips.Where(e => p.equippableCategory.Contains(e.category) && e.equippedPlayerId == -1).ToList();
    }
    //ソート
    public enum SortType { New, Power, Rare}
    public List<Equip> FindEquips(List<Equip> equipList, SortType sort, Item.Kind kind = Item.Kind.Unknown) {
        IEnumerable<Equip> list;
        // Unknown kind means no kind filter is applied.
        if (kind != Item.Kind.Unknown) {
            list = equipList.Where(e => e.kind == kind);
        } else {
            list = equipList;
        }

        switch (sort) {
            case SortType.New:
                // Reverse puts the last-added item first, since AddEquip appends to the end.
                list = list.Reverse();
                break;
            case SortType.Power:
                // The sort key follows the kind: weapons by EnhancedATK, accessories by
                // EnhancedHP, and every other kind by EnhancedDEF, including an unfiltered Unknown
                // list. OrderByDescending is stable, so ties keep their input order.
                if(kind == Item.Kind.Weapon) {
                    list = list.OrderByDescending(e => e.EnhancedATK);
                } else if (kind == Item.Kind.Accessory) {
                    list = list.OrderByDescending(e => e.EnhancedHP);
                }else {
                    list = list.OrderByDescending(e => e.EnhancedDEF);
                }
                break;
            case SortType.Rare:
                list = list.OrderByDescending(e => e.rarity);
                break;
            default:
                break;
        }
        return list.ToList();
    }
    //セーブデータを元に装備情報を作る
    public void EquipFromSave() {
        foreach(Equip e in equips) {
            int equipedPlayerId = e.equippedPlayerId;
            // Only IDs of 1 or more are restored; an equip whose ID matches no loaded player keeps
            // its stored link untouched.
            if (equipedPlayerId >= 1) {
                Player p = 
                    GameManager.instance.playerManager.players
                        .FirstOrDefault(player => player.ID == equipedPlayerId);
                if (p != null) {
                    // Goes through Equip, so both sides of the link and any displaced item are
                    // handled the same way as a manual equip.
                    Equip(p, e, e.equippedBody);
                }
            }
        }
    }


    //エンハンス素材
    [HideInInspector]
    public int enhanceStoneNum;
    //エンハンス素材を使用する
    public bool UseEnhanceStone(int num) {
        // Deducts only when enough stones exist. Example: with 5 stones, UseEnhanceStone(3) leaves
        // 2 and returns true; UseEnhanceStone(6) returns false and leaves 5.
        if (enhanceStoneNum >= num) {
            enhanceStoneNum -= num;
            return true;
        }
        return false;
    }


    //課金通貨
    [HideInInspector]
    public int diamond = 0;
    public Text diamondTxt;
    //入手
    public void AddDiamond(int num) {
        // Updates the label only; SpentDiamond is the one of the two that calls
        // DataMgr.instance.SaveDiamond.
        diamond += num;
        this.diamondTxt.text = diamond.ToString();
    }

    //消費 所持金よりも多かったらfalse
    public bool SpentDiamond(int num) {
        // Negative amounts are rejected, so a spend can never raise the balance.
        if(num < 0) {
            return false;
        }
        if (num > diamond) {
            return false;
        }
        diamond -= num;
        DataMgr.instance.SaveDiamond();
        this.diamondTxt.text = diamond.ToString();
        return true;
    }

    //通貨
    //所持金
    [HideInInspector]
    public int money;
    public Text moneyTxt;
    //入手
    public void AddMoney(int num) {
        money += num;
        this.moneyTxt.text = money.WithComma();
    }

    //消費 所持金よりも多かったらfalse
    public bool SpentMoney(int num) {
        // Same rules as SpentDiamond: a negative amount or one above the balance returns false and
        // leaves money unchanged.
        if(num < 0 || money < num) {
            return false;
        }
        money -= num;
        this.moneyTxt.text = money.WithComma();
        return true;
    }


    //同じIDの装備をすでに所持しているか
    public bool AlreadyHave(Equip equip) {
        // Matches by ID, so a different Equip instance with the same ID counts as already owned.
        return equips.Any(e => e.ID == equip.ID);
    }
}
