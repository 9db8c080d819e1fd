/*
 * Compile-time constants shared across the game: drop and effect fractions, limits in seconds,
 * enhancement and rebirth values, the inventory cap, colour names and a placement id.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class MagicNum
{
    public const float DropGreat = 0.03f;
    public const float DropGood = 0.45f;
    public const float DropDefault = 0.003f;

    public const float Effect1 = 0.3f;
    public const float Effect2 = 0.6f;
    public const float Effect3 = 0.8f;
    public const float Effect4 = 0.93f;

    public const int HouchiLeastSec = 120;
    /// <summary>
    /// 60 × 60 × 24 = 86,400 seconds, one day.
    /// </summary>
    public const int MaxHouchiSec = 60 * 60 * 24;
    /// <summary>
    /// 60 × 60 × 3 = 10,800 seconds, three hours.
    /// </summary>
    public const int SkipBattleSec = 60 * 60 * 3;

    public const int EnhanceStoneNeedMultiplier = 2;
    public const float EnhanceVal = 0.05f;
    public const int BaseRebirthPoint = 5;
    public const int RebirthPointPerClearedPlaceNum = 2;
    public const int CanRebirthPlaceId = 30;
    public const int FirstBossKillDia = 3;

    public const int MaxInventoryNum = 200;

    public const string RARE_1 = "lightblue";
    public const string RARE_2 = "yellow";
    public const string RARE_3 = "orange";

    //Setting
    public const string PlacementId = "rewardedVideo";
}
