/*
 * Manages a character's status effects and their icons on the character's overlay panel. AddEffect
 * adds at most one effect per category, with its icon. Act counts turns down at the end of a turn
 * and removes expired effects together with their icons. Remove clears everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatusEffectManager : MonoBehaviour {
    //アイコン画像,panelのゲームオブジェクト
    public GameObject iconPrefab;

    //状態異常を付与する
    public void AddEffect(Character c, ActiveSkill skill) {
        StatusEffect newEffect = new StatusEffect(skill);
        var applying = false;
        foreach(StatusEffect se in c.statusEffects) {
            // If the category is already present, the new effect is dropped, so the existing one
            // keeps its remaining turns.
            if (se.category == newEffect.category) {
                applying = true;
            }
        }
        if(!applying) {
            newEffect.icon = Instantiate(iconPrefab);
            newEffect.icon.GetComponent<StatusEffectIcon>().img.sprite = newEffect.GetSprite;
            //子要素にして配置する
            newEffect.icon.transform.SetParent(c.go.GetComponent<CharacterScr>().overlayPanel.GetComponent<OverLayPanel>().statusEffectContainer.transform, false);
            c.statusEffects.Add(newEffect);
        }
    }

    //ターンの終了時に経過ターンを減らす
    public void Act(Character c) {
        var destroyEffects = new List<StatusEffect>();
        foreach (StatusEffect effect in c.statusEffects) {
            // Example: an effect at 1 turn drops to 0 and is removed this turn.
            effect.RemainTurn--;
            if (effect.RemainTurn <= 0) {
                destroyEffects.Add(effect);
            }
        }
        // Removal happens in a second loop because changing c.statusEffects while the first
        // foreach reads it would throw.
        foreach(StatusEffect effect in destroyEffects) {
            Destroy(effect.icon);
            c.statusEffects.Remove(effect);
        }
    }

    public void Remove(Character c) {
        foreach (StatusEffect effect in c.statusEffects) {
            Destroy(effect.icon);
        }
        // The list is replaced only after every icon is destroyed, so no icon outlives its effect.
        c.statusEffects = new List<StatusEffect>();
    }

    //アイコンを生成
    private GameObject GenerateIcon(StatusEffect se) {
        string iconFileName;
        var effectIcon = Instantiate(iconPrefab);
        Image imageInPrefab = effectIcon.GetComponentInChildren<Image>();
        switch (se.category) {
            case StatusEffect.Category.STUN:
                iconFileName = "icon_40";
                break;
            case StatusEffect.Category.ATK:
                iconFileName = "icon_160";
                break;

            default:
                iconFileName = string.Empty;
                break;
        }


        //アイコン生成
        Sprite[] sprites = Resources.LoadAll<Sprite>("Icon/icon");
        // Array.Find returns the first sprite with the matching name, or null if none matches.
        imageInPrefab.sprite = Array.Find<Sprite>(sprites, (sprite) => {
            return sprite.name.Equals(iconFileName);
        });
        return effectIcon;
    }
}
