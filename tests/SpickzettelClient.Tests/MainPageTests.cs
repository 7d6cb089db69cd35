/*
 * Drives the whole app through Screen against the NotesServer program. Each test gets a new app
 * with its own empty preferences file, types into entries found by placeholder and taps buttons
 * found by text. It then checks the lines that Show prints.
 */
using DeviceStandIn;
using Microsoft.Maui.Storage;

namespace SpickzettelClient.Tests;

public class MainPageTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts signed out on a fresh app.
    /// </summary>
    readonly Screen _screen = new(Shop.Start());

    void SignIn(Screen? screen = null)
    {
        screen ??= _screen;
        screen.Type("Geschäftsschlüssel", Shop.Key);
        screen.Type("Benutzername", Shop.User);
        screen.Tap("Anmelden");
    }

    [Fact]
    public void EmptySignInShowsBothMessagesAndLoadsNothing()
    {
        _screen.Tap("Anmelden");

        var shown = _screen.Show();
        Assert.Contains("Bitte geben Sie Ihren Geschäftsschlüssel ein.", shown);
        Assert.Contains("Bitte geben Sie Ihren eindeutigen Benutzernamen oder Email ein.", shown);
        // Failed validation returns before any request, so nothing is cached.
        Assert.False(Preferences.ContainsKey("store"));
    }

    [Fact]
    public void UnknownUserGetsNoShopAndAServerDownShowsTheCachedShop()
    {
        _screen.Type("Benutzername", "bert");
        _screen.Type("Geschäftsschlüssel", Shop.Key);
        _screen.Tap("Anmelden");
        Assert.DoesNotContain("Beispielladen", _screen.Show());

        SignIn();
        // Port 1 refuses connections; the configuration read when the app is built keeps this
        // address, so restoring the variable afterwards does not reach the new app.
        Environment.SetEnvironmentVariable("NotesServer", "http://127.0.0.1:1/");
        var down = new Screen(MauiProgram.CreateMauiApp());
        Environment.SetEnvironmentVariable("NotesServer", Shop.Url);
        // The new app shares the preferences file where the first sign-in cached the shop, so its
        // buttons still show.
        SignIn(down);

        Assert.Contains("<Kasse> #FFEB3B #000000", down.Show());
    }

    [Fact]
    public void SignInShowsTheShopAndItsPublishedButtonsInTheirColours()
    {
        SignIn();

        var shown = _screen.Show();
        Assert.Contains("Beispielladen", shown);
        Assert.Contains("<Kasse> #FFEB3B #000000", shown);
        Assert.Contains("<Lager> #1A237E #FFFFFF", shown);
        Assert.DoesNotContain("Entwurf", shown);
    }

    [Fact]
    public void ButtonShowsItsTabsInNameOrderAndTheImageTabOpensThePicture()
    {
        SignIn();
        _screen.Tap("Kasse");

        var shown = _screen.Show();
        // A case-sensitive order would put "Lageplan" and "Obst" before "gutscheine".
        Assert.Matches("<gutscheine>.*\n<Lageplan>.*\n<Obst>", shown);
        Assert.DoesNotContain("Alt", shown);

        _screen.Tap("Lageplan");

        Assert.Equal("Lageplan", Assert.IsType<ImagePage>(_screen.Page).Title);
    }

    [Fact]
    public void PictureMovesScalesAndComesBackOnDoubleTap()
    {
        SignIn();
        _screen.Tap("Kasse");
        _screen.Tap("Lageplan");

        _screen.Pan(10, 20);
        Assert.Contains("TranslationX 10 TranslationY 20 Scale 1", _screen.Show());
        _screen.Pinch(2, 0.5, 0.5);
        Assert.Contains("TranslationX -160 TranslationY -280 Scale 2", _screen.Show());
        _screen.DoubleTap();
        Assert.Contains("TranslationX 0 TranslationY 0 Scale 1", _screen.Show());
    }

    [Fact]
    public void SearchFindsAValueOfTheSampleList()
    {
        SignIn();
        // The spaces check that the search text is trimmed.
        _screen.Type("Suche", " 4021 ");
        _screen.Tap("Suchen");

        Assert.Contains("Obst: Banane 4021", _screen.Show());
    }
}
