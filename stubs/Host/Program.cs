// The phone stand-in's console: starts the app and reads the user's taps and typing, one line
// at a time, from standard input, which may be piped from a file.
using System;
using System.Threading.Tasks;
using MelbeRel.Host;

using var phone = Phone.Start(error => Console.WriteLine("App error: " + error));
Console.WriteLine("Type N to tap thing N, N=text to type into it, back for the back button, quit to end.");
while (true)
{
    Console.Write(phone.Screen());
    Console.Write("> ");
    // The app's UI thread goes on running, its session timer among it, while the user types.
    var reading = Task.Run(Console.ReadLine);
    phone.Loop.RunUntil(() => reading.IsCompleted);
    var line = reading.Result?.Trim();
    if (line == null || line == "quit")
        break;
    Console.WriteLine();
    try
    {
        var equals = line.IndexOf('=');
        if (line == "back")
            phone.Back();
        else if (equals > 0 && int.TryParse(line.Substring(0, equals), out var typed))
            phone.Type(typed, line.Substring(equals + 1));
        else if (int.TryParse(line, out var tapped))
            phone.Tap(tapped);
        else
            Console.WriteLine("Type N, N=text, back or quit.");
    }
    catch (ArgumentException exception)
    {
        Console.WriteLine(exception.Message);
    }
}
