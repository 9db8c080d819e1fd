using System;
using System.Globalization;
using UnityEngine;

// Reads `wait SECONDS` and `tap NAME` lines; the game's texts print as they change.
GameScene.Load();
string line;
while ((line = Console.ReadLine()) != null) {
    var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length < 2) continue;
    if (parts[0] == "wait" && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
        Host.Run(seconds);
    } else if (parts[0] == "tap" && !Host.Tap(parts[1])) {
        Console.WriteLine("(nothing named " + parts[1] + " to tap)");
    }
}
