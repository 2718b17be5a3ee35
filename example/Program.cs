// Starts the game as the device would, at the Title scene, and plays it from standard input: one
// command a line (see README), with what changed on screen printed after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;

// Runs the game from standard input. It creates the game server, starts the scenes in a data
// folder and waits three seconds for the Title to move on. It then reads one command per line,
// hands it to Player or to the server, and prints the result together with the Show lines that
// disappeared or appeared. The server is disposed when the program ends.
using var server = new GameServer();
// The first command-line argument chooses the data folder; otherwise a fixed folder under the temp
// directory is used.
string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "spinner-ballz");
Scenes.Start(dataPath, server);
Player.Wait(3);
var shown = Player.Show();
// Compared against an empty list, so every line of the first screen prints with "+".
Print(shown, new List<string>());

string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    // Splits only at the first space into a command and the rest. Blank lines and lines starting
    // with "#" are ignored.
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    string rest = words.Length > 1 ? words[1] : "";
    string result = "ok";
    var nums = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words[0])
    {
        case "click":
            // The first word is the target, and any further words are joined back with single
            // spaces to form the argument.
            result = Player.Click(nums.Length > 0 ? nums[0] : "", nums.Length > 1 ? string.Join(" ", nums.Skip(1)) : null);
            break;
        case "drag":
            // float.Parse throws on a word that is not a number, and this is not caught here.
            var p = nums.Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            result = p.Length == 4 ? Player.Drag(p[0], p[1], p[2], p[3]) : "refused: drag X1 Y1 X2 Y2";
            break;
        case "type":
            // The text is everything after the object name with only its ends trimmed, so spaces
            // inside it are kept.
            result = Player.Type(nums.Length > 0 ? nums[0] : "", nums.Length > 1 ? rest.Substring(nums[0].Length).Trim() : "");
            break;
        case "key":
            if (Enum.TryParse<KeyCode>(rest, out var key)) Player.Key(key); else result = "refused: no key " + rest;
            break;
        case "wait":
            // An empty or non-numeric argument makes float.Parse throw.
            Player.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
            break;
        case "server":
            // Changes what the server will answer to later requests: the latest version number,
            // the forced-update flag, or whether it responds at all.
            if (nums.Length == 2 && nums[0] == "version" && int.TryParse(nums[1], out int version)) server.LatestVersionCode = version;
            else if (nums.Length == 2 && nums[0] == "force" && bool.TryParse(nums[1], out bool force)) server.ForceUpdate = force;
            else if (rest == "down" || rest == "up") server.Up = rest == "up";
            else result = "refused: server version N | server force true|false | server down | server up";
            break;
        case "show":
            Console.WriteLine(string.Join(Environment.NewLine, Player.Show()));
            // Prints the full screen without the diff and leaves the remembered screen unchanged.
            continue;
        case "quit":
            // Returning ends the program, and the using declaration disposes the server.
            return;
        default:
            result = "refused: unknown command " + words[0];
            break;
    }
    Console.WriteLine("> " + line.Trim() + ": " + result);
    var now = Player.Show();
    Print(now, shown);
    shown = now;
}

static void Print(List<string> now, List<string> before)
{
    // Removals print first, then additions. The comparison uses Contains, so a line that only
    // moved, or one repeated in both lists, prints nothing.
    foreach (var l in before.Where(l => !now.Contains(l))) Console.WriteLine("  - " + l);
    foreach (var l in now.Where(l => !before.Contains(l))) Console.WriteLine("  + " + l);
}
