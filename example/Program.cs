// Unity's part: loads the scene, then turns each typed command into input, frames, a click or an animation event,
// and prints the state after it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = Scene.Build(args.Contains("--infinite"), args.Contains("--debug"));
Console.WriteLine(scene.State());
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0) continue;
    switch (word[0])
    {
        case "frames":
            scene.Frames(int.Parse(word[1]));
            break;
        case "click":
            Host.Click = new Vector2(float.Parse(word[1]), float.Parse(word[2]));
            Host.Step();
            Console.WriteLine("menu: " + string.Join(" | ", GUI.Labels));
            break;
        case "send":
            object result = scene.Player.gameObject.SendMessage(word[1], word.Length > 2 ? word[2] : null);
            if (result != null) Console.WriteLine($"{word[1]}: {result}");
            break;
        case "hit":
            scene.Player.myhealth.Dodelta(float.Parse(word[1]), Scene.Vec(word[2]), scene.Player.transform.position, HitType.Melee);
            break;
        default:
            if (!InputAction.Set(word[0], Scene.Vec(word.Length > 1 ? word[1] : "0"))) Console.WriteLine($"no enabled action or command '{word[0]}'");
            break;
    }
    Console.WriteLine(scene.State());
}
