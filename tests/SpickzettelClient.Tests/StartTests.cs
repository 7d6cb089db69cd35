/*
 * Builds the app as the platform would and checks that its window's NavigationPage roots the
 * container's MainPage.
 */
using Microsoft.Extensions.DependencyInjection;

namespace SpickzettelClient.Tests;

public class StartTests
{
    [Fact]
    public void AppWindowHoldsTheMainPage()
    {
        var app = MauiProgram.CreateMauiApp();
        var application = app.Services.GetRequiredService<IApplication>();
        var window = (Window)application.CreateWindow(null!);

        var page = Assert.IsType<NavigationPage>(window.Page).RootPage;
        Assert.Same(MainPage.Singleton, page);
    }
}
