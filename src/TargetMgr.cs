/*
 * Chooses which opponents an attack or skill hits on a grid of battle positions 1 to 9, where
 * (position − 1) / 3 gives the group of three and (position − 1) % 3 the place within the group.
 * Decide first drops dead opponents and then branches on the range. Single and Back take one
 * target from a priority order based on the attacker's own group. Row and Column widen that first
 * target to its whole group or to its matching place across groups. X takes fixed positions and
 * All takes every survivor.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TargetMgr : MonoBehaviour {
    public enum Range {
        Single,
        Back,
        Row,
        Column,
        X,
        All,
    }

    /// <summary>
    /// Codes 1 to 6 map onto the enum in declaration order; any other code falls back to Single.
    /// </summary>
    public static Range ConvertRange(int rangeType) {
        if (rangeType == 1) {
            return Range.Single;
        } else if (rangeType == 2) {
            return Range.Back;
        } else if (rangeType == 3) {
            return Range.Row;
        } else if (rangeType == 4) {
            return Range.Column;
        } else if (rangeType == 5) {
            return Range.X;
        } else if (rangeType == 6) {
            return Range.All;
        } else {
            return Range.Single;
        }
    }

    /// <summary>
    /// Plain attacks always use Single; the actor's active skill range is read only when useSkill
    /// is true.
    /// </summary>
    public List<Character> Decide(Character actor, List<Character> opponents, bool useSkill = false) {
        Range usedRange = Range.Single;
        if (useSkill) {
            usedRange = actor.activeSkill.Range;
        }
        // The list is filtered before branching, so every returned list holds living opponents
        // only.
        opponents = opponents.Where(o => o.IsAlive).ToList();
        switch (usedRange) {
            case Range.Single:
                return new List<Character> { TargetSingle(actor, opponents) };
            case Range.Back:
                return new List<Character> { TargetSingle(actor, opponents, false) };
            case Range.Row:
                return TargetRow(actor, opponents);
            case Range.Column:
                return TargetColumn(actor, opponents);
            case Range.X:
                // Positions 1, 3, 5, 7 and 9 are the four corners and the centre of the
                // three-by-three grid.
                List<int> xPos = new List<int> { 1, 3, 5, 7, 9, };
                List<Character> chars = new List<Character>();
                foreach (Character c in opponents) {
                    if (xPos.Contains(c.BattlePosition)) {
                        chars.Add(c);
                    }
                }
                return chars;
            case Range.All:
                return opponents;
        }
        print("unknown range");
        return new List<Character> { opponents.FirstOrDefault(o => o.IsAlive) };
    }

    /// <summary>
    /// The attacker's own group is scanned first, then the remaining groups in ascending order: an
    /// attacker at 5 tries 4, 5, 6, then 1, 2, 3, then 7, 8, 9.
    /// </summary>
    List<int> PriorityFromMyPosition(int position) {
        if (1 <= position && position <= 3) {
            return new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, };
        }
        if (4 <= position && position <= 6) {
            return new List<int> { 4, 5, 6, 1, 2, 3, 7, 8, 9, };
        }
        if (7 <= position && position <= 9) {
            return new List<int> { 7, 8, 9, 1, 2, 3, 4, 5, 6, };
        }
        print("Invalid position:" + position);
        return null;
    }

    /// <summary>
    /// Each group is scanned from its highest position down, starting with the attacker's group: an
    /// attacker at 5 tries 6, 5, 4, then 3, 2, 1, then 9, 8, 7.
    /// </summary>
    List<int> PriorityBackFromMyPosition(int position) {
        if (1 <= position && position <= 3) {
            return new List<int> { 3, 2, 1, 6, 5, 4, 9, 8, 7, };
        }
        if (4 <= position && position <= 6) {
            return new List<int> { 6, 5, 4, 3, 2, 1, 9, 8, 7, };
        }
        if (7 <= position && position <= 9) {
            return new List<int> { 9, 8, 7, 3, 2, 1, 6, 5, 4, };
        }
        print("Invalid attacker position");
        return null;
    }

    /// <summary>
    /// Returns the living opponent at the earliest position in the preference order.
    /// </summary>
    Character TargetSingle(Character actor, List<Character> opponents, bool isFront = true) {
        List<int> preference;
        if (isFront) {
            preference = PriorityFromMyPosition(actor.BattlePosition);
        } else {
            preference = PriorityBackFromMyPosition(actor.BattlePosition);
        }
        foreach (int pos in preference) {
            var c = opponents.FirstOrDefault(o => o.BattlePosition == pos);
            if (c != null)
                return c;
        }
        print("Undiscover target");
        return null;
    }

    List<Character> TargetRow(Character actor, List<Character> opponents) {
        var firstTarget = TargetSingle(actor, opponents);
        // Example: a first target at 5 gives index 4 and group 4 / 3 = 1, so the opponents at 4, 5
        // and 6 are hit.
        int firstPosition = firstTarget.BattlePosition - 1;
        return opponents.Where(o => (o.BattlePosition - 1) / 3 == firstPosition / 3).ToList();
    }

    List<Character> TargetColumn(Character actor, List<Character> opponents) {
        var firstTarget = TargetSingle(actor, opponents);
        // Example: a first target at 5 gives index 4 and place 4 % 3 = 1, so the opponents at 2, 5
        // and 8 are hit.
        int firstPosition = firstTarget.BattlePosition - 1;
        return opponents.Where(o => (o.BattlePosition - 1) % 3 == firstPosition % 3).ToList();
    }
}
