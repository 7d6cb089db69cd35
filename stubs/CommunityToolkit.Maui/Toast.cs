// Stand-in for the toolkit's Toast: standard output is the stand-in phone's screen.
namespace CommunityToolkit.Maui.Alerts;

/// <summary>
/// A short message shown over the app.
/// </summary>
public class Toast
{
    string _text = string.Empty;

    public static Toast Make(string message, double textSize = 14) => new() { _text = message };

    public Task Show()
    {
        Console.WriteLine($"[Toast] {_text}");
        return Task.CompletedTask;
    }
}
