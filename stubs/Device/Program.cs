// Stand-in for the phone: starts the app as the platform would, reads one command a line from
// standard input, delivers it and prints the current page.
using System.Globalization;
using DeviceStandIn;
using Microsoft.Maui.Networking;
using SpickzettelClient;

// Unlike a phone, this reads text commands from standard input and prints the page's labels,
// entries and buttons after each.
Phone.Install(Path.Combine(Path.GetTempPath(), "spickzettel-preferences.json"));
var screen = new Screen(MauiProgram.CreateMauiApp());
Console.WriteLine(screen.Show());
double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

while (Console.ReadLine() is { } line && line != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words)
        {
            case ["type", var placeholder, ..]: screen.Type(placeholder, string.Join(' ', words[2..])); break;
            case ["tap", ..]: screen.Tap(string.Join(' ', words[1..])); break;
            case ["back"]: screen.Back(); break;
            case ["net", "on"]: Phone.Network.NetworkAccess = NetworkAccess.Internet; break;
            case ["net", "off"]: Phone.Network.NetworkAccess = NetworkAccess.None; break;
            case ["pan", var x, var y]: screen.Pan(Number(x), Number(y)); break;
            case ["pinch", var scale, var x, var y]: screen.Pinch(Number(scale), Number(x), Number(y)); break;
            case ["doubletap"]: screen.DoubleTap(); break;
            default: Console.WriteLine("Befehle: type <placeholder> <text>, tap <button text>, back, net on|off, pan <dx> <dy>, pinch <scale> <x> <y>, doubletap, quit"); continue;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"! {e.GetBaseException().Message}");
    }
    Console.WriteLine(screen.Show());
}
