/*
 * Fetches a store's content from the notes server into StoreModel and caches it as JSON in
 * Preferences under "store". It falls back to that cache when there is no internet or the request
 * fails for any reason other than not found. The bool results mostly report whether StoreModel was
 * newly set. The online and offline loaders call each other, so either one may end up running the
 * other.
 */
using System.Net;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;
using System.Text.Json;
using SpickzettelClient.Components.Data;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace SpickzettelClient.Components.Services;

public class StoreService
{
    private readonly IConfiguration _configuration;
    public StoreModel StoreModel { get; set; } = null!;
    public HttpClient Client { get; }
    public bool NoInternet => Connectivity.NetworkAccess != NetworkAccess.Internet;

    public StoreService(IConfiguration configuration)
    {
        _configuration = configuration;
        // A missing NotesServer setting falls back to the built-in address, and request paths are
        // relative to it.
        Client = new HttpClient { BaseAddress = new Uri(_configuration["NotesServer"] ?? "https://notes-server.example/") };
    }

    public async Task<bool> GetOnlineVersionAsync(string key, string user, bool updateStore = true)
    {
        if (NoInternet)
        {
            return await GetOfflineVersionAsync(key, user);
        }

        var uri = new Uri($"store/{key}/{user}", UriKind.Relative);
        StoreModel? json;
        try
        {
            json = await Client.GetFromJsonAsync<StoreModel>(uri);
        }
        catch (HttpRequestException e)
        {
            // An unknown key or user is no shop; an unreachable server falls back to the cache.
            return e.StatusCode != HttpStatusCode.NotFound && await GetOfflineVersionAsync(key, user);
        }
        if (json is null)
        {
            return false;
        }
        // With updateStore false, the call only confirms that the store exists and touches neither
        // StoreModel nor the cache.
        if (!updateStore)
        {
            return true;
        }
        var jsonString = JsonSerializer.Serialize(json);
        // Comparing the serialized JSON detects changed content; new content replaces StoreModel,
        // is cached and is announced with a toast.
        if (Preferences.Get("store", string.Empty) != jsonString)
        {
            StoreModel = json;
            Preferences.Set("store", jsonString);
            await Toast.Make("Inhalt aktualisiert", textSize: 14d).Show();
            return true;
        }

        // Unchanged content that is already loaded reports false, meaning nothing new.
        if (StoreModel is not null)
        {
            return false;
        }

        StoreModel = json;
        return true;
    }

    public async Task<bool> GetOfflineVersionAsync(string key, string user)
    {
        if (Preferences.ContainsKey("store"))
        {
            // The cache is loaded only while StoreModel is still unset.
            if (StoreModel is not null)
            {
                return false;
            }

            StoreModel = JsonSerializer.Deserialize<StoreModel>(Preferences.Get("store", string.Empty))!;
            return true;
        }

        // Without a cache, the user is alerted and the online fetch is retried after the alert
        // closes, which repeats while both the fetch and the cache fail.
        await MainPage.Singleton.DisplayAlertAsync("Fehler", "Bitte verbinden Sie das Gerät mit dem Internet.\nMöglicherweise ist der Spickzettel Server unerreichbar.", "Erneut probieren");
        return await GetOnlineVersionAsync(key, user);
    }
}
