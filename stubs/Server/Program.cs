// Stand-in for the app's backend: serves the pages and the API of data.json, each body encrypted
// with the app's master key (the app's own Crypto). Listens on PRITEVEL_MAIN_URL.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using pritevel;

var masterKey = Encoding.UTF8.GetBytes("pritevel.MasterKey.0123456789abc");
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var orders = new ConcurrentDictionary<string, JsonArray>();
var app = WebApplication.Create(args);

IResult Send(JsonNode body) => body == null ? Results.NotFound() : Results.Bytes(Crypto.Encrypt(Encoding.UTF8.GetBytes(body is JsonValue text ? text.ToString() : body.ToJsonString()), masterKey));
async Task<string> Receive(HttpRequest request)
{
    var body = new MemoryStream();
    await request.Body.CopyToAsync(body);
    return Encoding.UTF8.GetString(Crypto.Decrypt(body.ToArray(), masterKey));
}
JsonArray OrdersOf(HttpRequest request) => orders.GetOrAdd(request.Headers["device-identifier"].ToString(), _ => new JsonArray());

app.MapGet("/api/{package}/topics", () => Send(data["topics"]));
app.MapGet("/api/tips", () => Send(data["tips"]));
app.MapGet("/api/products", () => Send(data["products"]["top"]));
app.MapGet("/api/products/{id}", (string id) => Send(data["products"][id]));
app.MapGet("/api/media/{username}", (string username) => Send(data["media"][username] ?? new JsonArray()));
app.MapGet("/api/orders", (HttpRequest request) => Send(OrdersOf(request)));
app.MapPost("/api/orders", async (HttpRequest request) =>
{
    var order = JsonNode.Parse(await Receive(request));
    OrdersOf(request).Add(order);
    return Send(order.DeepClone());
});
// Pages name their links on this server as {base}.
app.MapGet("/{page=home}", (HttpRequest request, string page) =>
    Send(data["pages"][page]?.ToString().Replace("{base}", $"{request.Scheme}://{request.Host}")));
// A posted form comes back as a page of its fields, with a relative link home.
app.MapPost("/{page}", async (HttpRequest request, string page) =>
{
    var fields = QueryHelpers.ParseQuery(await Receive(request));
    return Send($"<h1>{WebUtility.HtmlEncode(page)}</h1>{string.Concat(fields.Select(field => $"<p>{WebUtility.HtmlEncode(field.Key)}: {WebUtility.HtmlEncode(field.Value)}</p>"))}<a href=\"home\">Home</a>");
});

app.Run(Environment.GetEnvironmentVariable("PRITEVEL_MAIN_URL") ?? "http://localhost:5080");
