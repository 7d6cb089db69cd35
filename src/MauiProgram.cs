using Microsoft.Extensions.Configuration;
using SpickzettelClient.Components.Services;

namespace SpickzettelClient;

/// <summary>
/// Builds the app: settings from the environment, the services and the main page.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Configuration.AddEnvironmentVariables();

        builder.Services.AddSingleton<StoreService>();
        builder.Services.AddSingleton<ListIndexingService>();
        builder.Services.AddSingleton<MainPage>();

        return builder.Build();
    }
}
