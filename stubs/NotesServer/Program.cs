// Stand-in for the shop server. GET /store/{key}/{user} answers with the StoreModel JSON of the shop
// data/{key}.json when its Users list the user; GET /file/{name} with data/files/{name}. The data
// is read on every request, from the folder that the setting "data" names, else data/ beside it.
using System.Text.Json.Nodes;

var app = WebApplication.Create(args);
var data = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data");

app.MapGet("/store/{key}/{user}", (string key, string user) =>
{
    var path = Path.Combine(data, key + ".json");
    var shop = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path))! : null;
    return shop?["Users"]!.AsArray().Any(u => (string?)u == user) == true
        ? Results.Text(shop["Store"]!.ToJsonString(), "application/json")
        : Results.NotFound();
});

app.MapGet("/file/{name}", (string name) =>
{
    var path = Path.Combine(data, "files", name);
    return File.Exists(path) ? Results.Bytes(File.ReadAllBytes(path)) : Results.NotFound();
});

app.Run();
