/*
 * Places a character's object at the anchor matching its 1-based Position and copies that Position
 * into BattlePosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionMgr : MonoBehaviour {
    //Position.1~4まで格納する
    public List<GameObject> playerPosition;
    public List<GameObject> enemyPosition;

    public void SetPlayerPosition(Character c) {
        c.BattlePosition = c.Position;
        // Position 1 uses element 0, so Position must lie between 1 and the list's count.
        c.go.transform.localPosition = playerPosition[c.Position - 1].transform.localPosition;
    }

    public void SetEnemyPosition(Character c) {
        c.BattlePosition = c.Position;
        c.go.transform.localPosition = enemyPosition[c.Position - 1].transform.localPosition;
    }
}
