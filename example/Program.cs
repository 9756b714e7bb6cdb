using System;
using System.Text;
using UnityEngine;

// Does Unity's part: the scenes, the first one loaded, then frames driven by one command a line.
Console.OutputEncoding = Encoding.UTF8;
Host.Start("Login");
string line;
while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string output = Host.Execute(line);
    if (output != "") Console.WriteLine(output);
}
