/*
 * Draws random numbers for success checks and for equipment and effect rarity. Each draw seeds
 * Unity's global random generator from four cryptographic random bytes and then reads one value,
 * so every call resets the shared UnityEngine.Random state that any other code using it depends
 * on.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public static class ProbabilityCalculator {
    const double RARE1 = 0.5;
    const double RARE2 = 0.2;
    const double RARE3 = 0.02;
    public static double GetRandomValue() {
        byte[] buffer = new byte[4];
        using (var rng = new RNGCryptoServiceProvider()) {
            rng.GetBytes(buffer);
        }
        int seed = BitConverter.ToInt32(buffer, 0);
        UnityEngine.Random.InitState(seed);
        return UnityEngine.Random.value;
    }
    /// <summary>
    /// The event happens when the draw is at most probability, so a probability of 1 always
    /// succeeds.
    /// </summary>
    public static bool Judge(float probability) {
        // 指定された確率probability=[0,1]のイベントが発生したかを判定
        if (GetRandomValue() > probability) {
            // 発生しない
            return false;
        }
        // 発生
        return true;
    }
    /// <summary>
    /// One draw is compared against cut-offs from rarest to most common: below DropGreat gives
    /// Great, below DropGood gives Good, and anything else gives Normal.
    /// </summary>
    public static Item.Rarity FindEquipRarity() {
        var rareProb = GetRandomValue();
        if (rareProb < MagicNum.DropGreat) {
            return Item.Rarity.Great;
        } else if (rareProb < MagicNum.DropGood) {
            //ノーマル or アンコモン
            return Item.Rarity.Good;
        } else {
            //ノーマル
            return Item.Rarity.Normal;
        }
    }

    /// <summary>
    /// Returns tier 1 to 5: the first of Effect1 to Effect4 that the draw is below decides the
    /// tier, and a draw not below any of them gives 5.
    /// </summary>
    public static int FindEquipEffectRarity() {
        double rareProb = GetRandomValue();
        if (rareProb < MagicNum.Effect1) {
            //もろくなる
            return 1;
        } if (rareProb < MagicNum.Effect2) {
            //もろくなる
            return 2;
        } else if (rareProb < MagicNum.Effect3) {
            //ノーマル
            return 3;
        } else if (rareProb < MagicNum.Effect4) {
            //準レア
            return 4;
        } else {
            //レア
            return 5;
        }
    }
}
