/*
 * Checks how GetOnlineVersionAsync reports new content and caches the shop JSON under the
 * preference "store". First or changed content gives true and is cached, unchanged content gives
 * false, and with updateStore false nothing is cached. Offline, the cached shop loads once.
 */
using System.Text.Json;
using DeviceStandIn;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using SpickzettelClient.Components.Services;

namespace SpickzettelClient.Tests;

public class StoreServiceTests
{
    [Fact]
    public async Task FirstLoadCachesTheShopAndShowsTheToastThenSameContentIsNotNew()
    {
        var store = Shop.Start().Services.GetRequiredService<StoreService>();
        var screen = new StringWriter();
        // Toast writes to standard output, so capturing it shows whether the toast appeared.
        Console.SetOut(screen);

        Assert.True(await store.GetOnlineVersionAsync(Shop.Key, Shop.User));

        Assert.Equal("Beispielladen", store.StoreModel.Content!.Identity.ShortName);
        Assert.Equal(JsonSerializer.Serialize(store.StoreModel), Preferences.Get("store", string.Empty));
        Assert.Contains("[Toast] Inhalt aktualisiert", screen.ToString());
        // Same content again counts as not new.
        Assert.False(await store.GetOnlineVersionAsync(Shop.Key, Shop.User));
    }

    [Fact]
    public async Task ChangedContentReplacesTheCache()
    {
        var store = Shop.Start().Services.GetRequiredService<StoreService>();
        await store.GetOnlineVersionAsync(Shop.Key, Shop.User);
        var path = Path.Combine(Shop.Data, Shop.Key + ".json");
        var sample = File.ReadAllText(path);
        // The server reads the file on every request, so the edit shows at once; finally restores
        // it because all tests share this data.
        File.WriteAllText(path, sample.Replace("Seit 1990", "Seit 2026"));
        try
        {
            Assert.True(await store.GetOnlineVersionAsync(Shop.Key, Shop.User));

            Assert.Equal("Seit 2026", store.StoreModel.Content!.Identity.Motto2);
            Assert.Contains("Seit 2026", Preferences.Get("store", string.Empty));
        }
        finally
        {
            File.WriteAllText(path, sample);
        }
    }

    [Fact]
    public async Task CheckWithoutUpdateCachesNothing()
    {
        var store = Shop.Start().Services.GetRequiredService<StoreService>();

        Assert.True(await store.GetOnlineVersionAsync(Shop.Key, Shop.User, updateStore: false));

        Assert.False(Preferences.ContainsKey("store"));
    }

    [Fact]
    public async Task OfflineLoadsTheCachedShopOnce()
    {
        await Shop.Start().Services.GetRequiredService<StoreService>().GetOnlineVersionAsync(Shop.Key, Shop.User);
        Phone.Network.NetworkAccess = NetworkAccess.None;
        // An empty configuration and no network leave only the preferences cached by the first
        // service.
        var store = new StoreService(new ConfigurationBuilder().Build());

        Assert.True(await store.GetOnlineVersionAsync(Shop.Key, Shop.User));

        Assert.Equal("Beispielladen", store.StoreModel.Content!.Identity.ShortName);
        // The cached shop is already loaded, so a second offline call reports nothing new.
        Assert.False(await store.GetOnlineVersionAsync(Shop.Key, Shop.User));
    }
}
