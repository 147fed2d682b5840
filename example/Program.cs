// The start: builds the scenes, loads scene 0 and runs frames while it reads commands from standard input.
using System;
using UnityEngine;

Commands.Start();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Commands.Execute(line);
}
