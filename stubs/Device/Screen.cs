// Stand-in for the phone's screen and touch input: shows the current page as text and delivers
// typed text and taps on the main thread stand-in.
using System.Reflection;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Handlers;
using SpickzettelClient;

namespace DeviceStandIn;

/// <summary>
/// Opens the window that the app creates and works its current page.
/// </summary>
public class Screen
{
    Window _window = null!;
    readonly MauiContext _context;

    public Screen(MauiApp app)
    {
        _context = new MauiContext(app.Services);
        Run(() => _window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(null!));
    }

    public Page Page => ((NavigationPage)_window.Page!).CurrentPage;

    public void Type(string placeholder, string text) => Run(() => Find<Entry>(e => e.Placeholder == placeholder).Text = text);
    public void Tap(string text) => Run(() => Find<Button>(b => b.Text == text).SendClicked());
    public void Back() => Run(async () => await Page.Navigation.PopAsync());

    public void Pan(double x, double y) => Touch<PanGestureRecognizer>((view, pan) =>
    {
        ((IPanGestureController)pan).SendPanStarted(view, 1);
        ((IPanGestureController)pan).SendPan(view, x, y, 1);
        ((IPanGestureController)pan).SendPanCompleted(view, 1);
    });

    public void Pinch(double scale, double x, double y) => Touch<PinchGestureRecognizer>((view, pinch) =>
    {
        ((IPinchGestureController)pinch).SendPinchStarted(view, new Point(x, y));
        ((IPinchGestureController)pinch).SendPinch(view, scale, new Point(x, y));
        ((IPinchGestureController)pinch).SendPinchEnded(view);
    });

    // SendTapped is internal: the platform calls it once it has counted the taps.
    public void DoubleTap() => Touch<TapGestureRecognizer>((view, tap) =>
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(tap, [view, null]));

    void Touch<T>(Action<View, T> gesture) => Run(() =>
    {
        var view = Find<View>(v => v.GestureRecognizers.OfType<T>().Any());
        var touch = view.Behaviors.OfType<TouchBehavior>().FirstOrDefault();
        touch?.CurrentTouchState = TouchState.Pressed;
        gesture(view, view.GestureRecognizers.OfType<T>().First());
        touch?.CurrentTouchState = TouchState.Idle;
    });

    public string Show() => string.Join(Environment.NewLine, Page.GetVisualTreeDescendants().Select(element => element switch
    {
        Page page => $"== {page.Title} ==",
        Label label => label.Text,
        Entry entry => $"[{entry.Placeholder}: {entry.Text}]",
        Button button => $"<{button.Text}> {button.BackgroundColor?.ToArgbHex()} {button.TextColor?.ToArgbHex()}",
        ImageBehaviour view => $"TranslationX {view.Content.TranslationX:0.##} TranslationY {view.Content.TranslationY:0.##} Scale {view.Content.Scale:0.##}",
        _ => null
    }).Where(line => !string.IsNullOrEmpty(line)));

    // After each input the current page is laid out on a 360 x 640 screen, and has a handler whose
    // MauiContext gives its views the app's services (the animation manager among them).
    void Run(Action action)
    {
        Phone.MainThread.Run(action);
        foreach (var view in Page.GetVisualTreeDescendants().OfType<View>().Prepend<VisualElement>(Page).Where(v => v.Handler is null))
        {
            var handler = new StandInHandler();
            handler.SetMauiContext(_context);
            view.Handler = handler;
        }
        while (_context.Services.GetRequiredService<IAnimationManager>().Ticker.IsRunning)
            Thread.Sleep(16);
        ((IView)Page).Measure(360, 640);
        ((IView)Page).Arrange(new Rect(0, 0, 360, 640));
    }

    T Find<T>(Func<T, bool> match) => Page.GetVisualTreeDescendants().OfType<T>().First(match);
}

/// <summary>
/// A view's handler on a phone with no platform views: lays out what the view holds, as a
/// platform's layout view would.
/// </summary>
class StandInHandler() : ViewHandler<IView, object>(ViewMapper)
{
    protected override object CreatePlatformView() => new();

    public override Size GetDesiredSize(double width, double height) =>
        VirtualView is ICrossPlatformLayout layout ? layout.CrossPlatformMeasure(width, height) : base.GetDesiredSize(width, height);

    public override void PlatformArrange(Rect frame) => (VirtualView as ICrossPlatformLayout)?.CrossPlatformArrange(new Rect(Point.Zero, frame.Size));
}
