// Small working replacement for the clubs' entries web API that App2's ScanActivity calls:
// POST .../entries/ records which club sent a code; GET .../entries/CODE tells how many clubs did.
// Start: dotnet run --project stubs/EntriesApi -- --urls http://127.0.0.1:5080 [--announcement TEXT]
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

var app = WebApplication.Create(args);
string announcement = app.Configuration["announcement"] ?? "";
var clubs = new Dictionary<string, HashSet<string>>();

app.MapPost("/hrnem-brnem-api/index.php/entries/", (Posted entry) =>
{
    lock (clubs)
    {
        if (!clubs.ContainsKey(entry.value))
            clubs[entry.value] = new HashSet<string>();
        clubs[entry.value].Add(entry.user_id);
    }
});
app.MapGet("/hrnem-brnem-api/index.php/entries/{value}", (string value) =>
{
    lock (clubs)
        return new { count = clubs.TryGetValue(value, out var ids) ? ids.Count : 0, annoucement = announcement };
});
app.Run();

record Posted(string value, string user_id);
