/*
 * Static helpers for rich-text colour tags, localized equip category names, delayed actions,
 * comma-grouped numbers and random list picks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Enhancer {
    static readonly string[] categoryJA = { "剣", "斧", "槌", "杖", "盾", "兜", "鎧", "ローブ", "靴", "装飾品" };
    static readonly string[] categoryEN = { "Sword", "Axe", "Hammer", "Staff", "Shield", "Helm", "Armor", "Robe", "Boots", "Accessory" };

    public static string WithColor(string text, string colour) {
        return "<color=" + colour + ">" + text + "</color>";
    }
    public static string DisplayName(Equip.Category category) {
        // Category starts at 1, so Sword maps to index 0 and Accessory to index 9.
        return (LocalizeMgr.instance.IsJP ? categoryJA : categoryEN)[(int)category - 1];
    }
    /// <summary>
    /// Does nothing until the caller runs it with StartCoroutine.
    /// </summary>
    public static IEnumerator DelayMethod(MonoBehaviour behaviour, float seconds, Action action) {
        yield return new WaitForSeconds(seconds);
        action();
    }
    public static string WithComma(this int num) {
        // 1234567 becomes 1,234,567 regardless of the device's culture.
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }
    public static T Random<T>(this List<T> list) {
        // The int overload's max is exclusive, so indices run from 0 to Count - 1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
