// Stand-in for the back-office REST server the waiter app talks to (the app's Settings.Api),
// which cannot be reached from here. It answers the endpoints the app's jobs reach, keeps its
// state in memory, seeds it from seed.json beside it, and serves a blank placeholder picture for
// every item and category image. It listens on the loopback interface only:
//   dotnet run --project stubs/WaiterApi -- --urls http://127.0.0.1:5080
// (that address is the default; --seed=FILE reads another seed file).
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using WaiterApi;

var builder = WebApplication.CreateBuilder(args);

var urls = (builder.Configuration["urls"] ?? "http://127.0.0.1:5080")
    .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
if (!urls.All(IsLoopback))
{
    Console.Error.WriteLine($"WaiterApi listens on 127.0.0.1 (or localhost) only, not on: {string.Join(";", urls)}");
    return 1;
}
builder.WebHost.UseUrls(urls);
// Endpoints set in a "Kestrel" configuration section are not used: only the addresses above.
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Configure(new ConfigurationBuilder().Build()));

var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var seedOptions = new JsonSerializerOptions
{
    PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
    PropertyNameCaseInsensitive = true,
    ReadCommentHandling = JsonCommentHandling.Skip,
    AllowTrailingCommas = true,
};
var server = new BackOffice(JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(seedPath), seedOptions));
var replyOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var strictJson = new JsonDocumentOptions { AllowDuplicateProperties = false };
var placeholder = Placeholder.BlankJpeg();

var app = builder.Build();

// Sign-in
app.MapGet("/validate_db_identification", Get(server.ValidateDbIdentification));
app.MapPost("/create_token_by_device_id", Post(server.CreateToken));
app.MapPost("/delete_token_by_device_id_and_user", Post(server.DeleteToken));
app.MapPost("/check_b2b_user", PostWithToken(server.CheckB2BUser));
app.MapGet("/customer", GetWithToken(server.GetCustomer));
app.MapGet("/b2b_user", GetWithToken(server.GetB2BUser));
app.MapPut("/b2b_user", PostWithToken(server.UpdateB2BUser));
app.MapGet("/settings", (HttpRequest request) =>
    Answer(() => server.WithToken(request.Query["token"], db => server.GetSettings(db, request))));
app.MapGet("/list_user_role_actions", GetWithToken(server.ListUserRoleActions));
app.MapGet("/agent_by_user", GetWithToken(server.AgentByUser));
// Station, tables and menu
app.MapPost("/list_table_settings", PostWithToken(server.ListTableSettings));
app.MapGet("/list_floor_tables", GetWithToken(server.ListFloorTables));
app.MapPost("/list_item_categories", PostWithToken(server.ListItemCategories));
app.MapPost("/list_items", PostWithToken(server.ListItems));
app.MapGet("/list_modifiers", GetWithToken(server.ListModifiers));
app.MapGet("/list_modifiers_groups", GetWithToken(server.ListModifiersGroups));
app.MapGet("/list_attributes", GetWithToken(server.ListAttributes));
app.MapPost("/list_items_stock", PostWithToken(server.ListItemsStock));
app.MapPost("/list_customers", PostWithToken(server.ListCustomers));
// Table orders
app.MapPost("/stock_batch_invoice", PostWithToken(server.CreateBatch));
app.MapGet("/stock_batch_invoice", GetWithToken(server.GetBatchByTable));
app.MapPost("/stock_batch_invoice_add_items", PostWithToken(server.AddItems));
app.MapPost("/list_stock_batch_invoice", PostWithToken(server.ListStockBatchInvoice));
app.MapPost("/sale_from_stock_batch_invoice", PostWithToken(server.SaleFromStockBatchInvoice));
// Image folders named by "settings": every <code>.jpg is the same blank picture.
app.MapGet("/images/{**path}", (string path) =>
    path.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ? Results.Bytes(placeholder, "image/jpeg") : Results.NotFound());

await app.RunAsync();
return 0;

static bool IsLoopback(string url) => Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsLoopback;

// One call at a time, answer written inside the lock: the state is plain lists and dictionaries.
IResult Answer(Func<object> work)
{
    lock (server) return Results.Text(JsonSerializer.Serialize(work(), replyOptions), "application/json; charset=utf-8");
}

Func<HttpRequest, IResult> Get(Func<IQueryCollection, object> handler) =>
    request => Answer(() => handler(request.Query));

Func<HttpRequest, IResult> GetWithToken(Func<Database, IQueryCollection, object> handler) =>
    request => Answer(() => server.WithToken(request.Query["token"], db => handler(db, request.Query)));

// POST and PUT bodies: a JSON object, or code 120 for anything else.
Func<HttpRequest, Task<IResult>> Post(Func<JsonObject, object> handler) =>
    async request =>
    {
        JsonObject body = null;
        try { body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync(), null, strictJson) as JsonObject; }
        catch (JsonException) { }
        return Answer(() => body == null ? BackOffice.Reply("120", "The request body is not a JSON object") : handler(body));
    };

// Calls with a token carry it in "api_credentials".
Func<HttpRequest, Task<IResult>> PostWithToken(Func<Database, JsonObject, object> handler) =>
    Post(body => server.WithToken(BackOffice.Text(body["api_credentials"], "token"), db => handler(db, body)));
