/*
 * Keeps the three most recent battle results and extrapolates them into rewards over a given
 * number of seconds; BattleMgr adds one result per battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BattleResultMgr : MonoBehaviour {
  /// <summary>
  /// Add drops the oldest result once this many are kept.
  /// </summary>
  const int MAXCOUNT = 3;
  public Queue<BattleResult> battleResults = new Queue<BattleResult>();

  public void Init() {
    for (int i = 0; i < MAXCOUNT; i++) {
      Add(new BattleResult());
    }
  }
  
  public bool AllLose {
    get {
      return battleResults.All(r => r.IsWin == false);
    }
  }
  
  public void Add(BattleResult r) {
    if (battleResults.Count >= MAXCOUNT) {
      battleResults.Dequeue();
    }
    battleResults.Enqueue(r);
  }

  //戦闘結果から現在の時給を算出
  public BattleResult CalcBattleResultsFromSec(int sec) {
    // Example: wins of 100 exp in 30 s twice plus one loss give 60 s times 2 = 120, over 3 results
    // 40 s per battle, so 3600 s gives 90 battles and 200 * 90 / 3 = 6000 exp.
    int sigmaExp = 0, sigmaGold = 0;
    float sigmaSec = 0;
    int sigmaLose = 0;

    foreach (BattleResult result in battleResults) {
      if (result.IsWin) {
        sigmaExp += result.exp;
        sigmaGold += result.money;
        sigmaSec += result.elapsedSecond;
      } else {
        sigmaLose++;
      }
    }

    if (sigmaLose == MAXCOUNT || sigmaSec == 0.0f) {
      return new BattleResult();
    } else {
      // Each loss adds another multiple of the winning time, lowering the rate.
      sigmaSec *= sigmaLose + 1;
      float totalSec = sigmaSec / battleResults.Count;

      int times = (int)(sec / totalSec);

      try {
        return new BattleResult(sigmaExp * times / battleResults.Count, sigmaGold * times / battleResults.Count, times);
      } catch (Exception e) {
        return new BattleResult();
      }
    }
  }
}
