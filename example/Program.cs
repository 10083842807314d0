// The start: does the engine's part. Builds the scene, then reads standard input, one line a frame
// (see README), and after each line prints what a screen would show.
using System;
using System.Collections.Generic;
using UnityEngine;

Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    int frames = 1, star = line.LastIndexOf('*');
    if (star >= 0)
    {
        frames = int.Parse(line.Substring(star + 1));
        line = line.Substring(0, star);
    }

    List<string> keys = new List<string>();
    int button = -1;
    GameObject over = null;
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        string name = word.Replace('_', ' ');
        if (word == "mouse0" || word == "mouse1")
        {
            button = word[5] - '0';
        }
        else if (word.StartsWith("@"))
        {
            over = GameObject.Find(name.Substring(1));
        }
        else
        {
            keys.Add(name);
        }
    }

    for (int frame = 0; frame < frames; frame++)
    {
        Engine.Frame(over, frame == 0 ? button : -1, keys.ToArray());
    }
    Console.WriteLine(Scene.Describe());
}
