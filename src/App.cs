namespace SpickzettelClient;

/// <summary>
/// Opens one window with the main page inside navigation, so pushed pages show their title.
/// </summary>
public class App(MainPage mainPage) : Application
{
    protected override Window CreateWindow(IActivationState? activationState) => new(new NavigationPage(mainPage));
}
