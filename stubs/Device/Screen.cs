// Stand-in for the phone's screen and touch input: shows the current page as text and delivers
// typed text and taps on the main thread stand-in.
using Microsoft.Extensions.DependencyInjection;
using SpickzettelClient;

namespace DeviceStandIn;

/// <summary>
/// Opens the window that the app creates and works its current page.
/// </summary>
public class Screen
{
    Window _window = null!;

    public Screen(MauiApp app) => Phone.MainThread.Run(() => _window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(null!));

    public Page Page => ((NavigationPage)_window.Page!).CurrentPage;

    public void Type(string placeholder, string text) => Phone.MainThread.Run(() => Find<Entry>(e => e.Placeholder == placeholder).Text = text);
    public void Tap(string text) => Phone.MainThread.Run(() => Find<Button>(b => b.Text == text).SendClicked());
    public void Back() => Phone.MainThread.Run(async () => await Page.Navigation.PopAsync());

    public string Show() => string.Join(Environment.NewLine, Page.GetVisualTreeDescendants().Select(element => element switch
    {
        Page page => $"== {page.Title} ==",
        Label label => label.Text,
        Entry entry => $"[{entry.Placeholder}: {entry.Text}]",
        Button button => $"<{button.Text}> {button.BackgroundColor?.ToArgbHex()} {button.TextColor?.ToArgbHex()}",
        ImageBehaviour view => $"TranslationX {view.Content.TranslationX:0.##} TranslationY {view.Content.TranslationY:0.##} Scale {view.Content.Scale:0.##}",
        _ => null
    }).Where(line => !string.IsNullOrEmpty(line)));

    T Find<T>(Func<T, bool> match) => Page.GetVisualTreeDescendants().OfType<T>().First(match);
}
