// The start: lays out the road scene and plays it from standard input, one frame a line (key names, or a
// number of frames with no key), printing what the screen shows after each line.
using System;
using System.Collections.Generic;
using UnityEngine;

var scene = new RoadScene();
bool quit = false;
Application.quitting += () => quit = true;
Engine.Step();
Console.WriteLine(scene.Screen());
while (!quit)
{
    string line = Console.ReadLine();
    if (line == null)
    {
        Application.Quit();
        break;
    }
    if (int.TryParse(line, out int frames))
    {
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }
    else
    {
        var keys = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (Enum.TryParse(word, out KeyCode key))
                keys.Add(key);
            else
                Console.WriteLine("unknown key: " + word);
        }
        Engine.Step(keys.ToArray());
    }
    Console.WriteLine(scene.Screen());
}
