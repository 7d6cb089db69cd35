using System.Reflection;
using DeviceStandIn;

namespace SpickzettelClient.Tests;

/// <summary>
/// Starts the shop server stand-in once, on 127.0.0.1 over a copy of its sample data, and the app
/// on the phone stand-in with empty preferences and the network on.
/// </summary>
static class Shop
{
    public const string Key = "beispiel", User = "anna", Url = "http://127.0.0.1:5081/";
    public static readonly string Data = Directory.CreateTempSubdirectory().FullName;

    static Shop()
    {
        var sample = Path.Combine(AppContext.BaseDirectory, "data");
        foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(Data, Path.GetRelativePath(sample, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy)!);
            File.Copy(file, copy);
        }
        var server = Assembly.Load("NotesServer").EntryPoint!;
        string[] args = ["--urls", Url, "--data", Data, "--Logging:LogLevel:Default=Warning"];
        new Thread(() => server.Invoke(null, [args])) { IsBackground = true }.Start();
        using var client = new HttpClient();
        for (var i = 0; ; i++)
            try { client.GetAsync(Url).Wait(); break; }
            catch when (i < 100) { Thread.Sleep(100); }
        Environment.SetEnvironmentVariable("NotesServer", Url);
    }

    public static MauiApp Start()
    {
        Phone.Install(Path.Combine(Data, Guid.NewGuid() + ".json"));
        Phone.Network.NetworkAccess = Microsoft.Maui.Networking.NetworkAccess.Internet;
        return MauiProgram.CreateMauiApp();
    }
}
