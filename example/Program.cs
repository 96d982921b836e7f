// Starts the game and plays it with typed input, one command a line:
// wait S | click NAME | mouse X Y | press | release | show
using System;
using System.Globalization;
using UnityEngine;

host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    switch (w[0])
    {
        case "wait": host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
        case "click": if (!host.Click(w[1])) Console.WriteLine("cannot click " + w[1]); break;
        case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); break;
        case "press": Input.Set(KeyCode.Mouse0, true); break;
        case "release": Input.Set(KeyCode.Mouse0, false); break;
        case "show": Console.Write(host.Show()); break;
        default: Console.WriteLine("unknown command: " + line); break;
    }
}
