using System;
using Example;

// Starts a scene (main or test) and runs the commands typed at its prompt, one a line.
string sceneName = args.Length > 0 ? args[0] : "main";
Console.WriteLine(Session.help);
Session session = new Session(sceneName);
bool typed = !Console.IsInputRedirected;
while (true)
{
    if (typed)
    {
        Console.Write("> ");
    }
    string line = Console.ReadLine();
    if (line == null || !session.Run(line))
    {
        break;
    }
}
