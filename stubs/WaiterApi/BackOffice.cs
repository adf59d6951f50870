// Stand-in for the back-office REST server the waiter app talks to (Settings.Api).
// Each public method answers one endpoint from the data in memory: the "api_response" envelope
// ("1" and "OK" on success, HTTP 200 with another code for a business error), the JSON names the
// app reads, and the changes the app's calls make (tokens, batches, free or occupied tables, stock).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace WaiterApi;

/// <summary>
/// Answers the waiter app's back-office calls from the in-memory seed databases and changes those
/// objects in place, so later calls see the effects of earlier ones. The constructor registers each
/// seeded token as a session. CreateToken adds one random hex token per user, application and
/// device, and WithToken resolves a token to its database before running a handler, answering 317
/// otherwise. Request fields are read leniently: a missing field gives "", 0 or false, comma lists
/// act as selections, and the list calls share Page for count-only answers and paging. CreateBatch
/// opens a batch on a table with no open one and reserves its lines' stock, while AddItems numbers
/// new lines after the batch's highest. SaleFromStockBatchInvoice records payments and, once they
/// reach the batch total, sets the status to completed, closes the lines and takes their reserved
/// quantities out of stock.
/// </summary>
class BackOffice
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly StringComparison IgnoreCase = StringComparison.OrdinalIgnoreCase;

    // Catalogue fields this server does not keep: a selection on one of them matches no item.
    static readonly string[] UnkeptItemSelections =
    {
        "departments_selection", "items_supplier_selection", "brands_selection", "seasons_selection",
        "models_selection", "colours_selection", "sizes_group_selection", "sizes_selection",
    };

    static readonly string[] DeliveryFields =
    {
        "delivery_address_line_1", "delivery_address_line_2", "delivery_address_line_3", "delivery_postal_code",
        "delivery_town", "delivery_country_code_iso2", "delivery_country_name",
    };

    // The customer fields of list_customers, by JSON type.
    static readonly string[] CustomerFlags = { "is_company", "active", "autoemail", "autosms" };
    static readonly string[] CustomerNumbers = new[]
    {
        "credit_limit_amount", "default_price", "loyalty_factor", "points_balance", "points_ever_balance",
        "discount_limit", "balance",
    }.Concat(Enumerable.Range(1, 5).Select(n => $"number_field_{n}_value")).ToArray();
    static readonly string[] CustomerTexts = new[]
    {
        "customer_code_365", "customer_code_secondary", "account_code_365", "company_name", "last_name", "first_name",
        "store_code_365", "date_of_birth", "gender", "tel_1", "tel_2", "mobile", "sms", "fax", "email", "website",
        "category_code_1_365", "category_1_name", "category_code_2_365", "category_2_name", "company_activity_code_365",
        "company_activity_name", "customer_id", "vat_registration_number", "remarks", "address_line_1", "address_line_2",
        "address_line_3", "postal_code", "town", "country_code_iso2", "country_name", "contact_last_name",
        "contact_first_name", "is_euc", "is_export", "agent_code_365", "agent_name",
    }.Concat(Enumerable.Range(1, 5).SelectMany(n => new[] { $"text_field_{n}_value", $"date_field_{n}_value" })).ToArray();

    readonly List<Database> databases;
    readonly Dictionary<string, Session> sessions = new();

    public BackOffice(SeedFile seed)
    {
        databases = seed.Databases;
        foreach (var db in databases)
            foreach (var token in db.Tokens)
                sessions[token.Token] = new Session(db, token.User, token.Application, "", true);
    }

    // ---------------------------------------------------------------- envelope and helpers

    public static Dictionary<string, object> Reply(string code, string message, string id = "") =>
        new() { ["api_response"] = new { response_code = code, response_msg = message, response_id = id } };

    static Dictionary<string, object> Ok(string id = "") => Reply("1", "OK", id);

    // Runs a call that needs a token: unknown or deleted tokens get 317.
    public object WithToken(string token, Func<Database, object> work) =>
        !string.IsNullOrEmpty(token) && sessions.TryGetValue(token, out var session)
            ? work(session.Db)
            : Reply("317", "Token is disconnected");

    // A request value as text: "" when missing or null; numbers and booleans as written.
    public static string Text(JsonNode node, string key)
    {
        if ((node as JsonObject)?[key] is not JsonValue value) return "";
        return value.TryGetValue(out string text) ? text : value.ToJsonString();
    }

    static decimal Number(JsonNode node, string key) =>
        decimal.TryParse(Text(node, key), NumberStyles.Float, Inv, out var number) ? number : 0;

    static bool Flag(JsonNode node, string key) => Text(node, key).ToUpperInvariant() is "Y" or "TRUE" or "1";

    static int Digits(string text) =>
        int.TryParse(new string((text ?? "").Where(char.IsDigit).ToArray()), out var number) ? number : 0;

    // "ESP,CAP," -> ESP, CAP: blanks and a trailing comma are ignored.
    static List<string> Codes(string list) => list.Split(',').Select(c => c.Trim()).Where(c => c != "").ToList();

    // An empty selection is no filter; otherwise the value must be one of its codes.
    static bool Selected(string selection, string value)
    {
        var codes = Codes(selection);
        return codes.Count == 0 || codes.Contains(value ?? "", StringComparer.OrdinalIgnoreCase);
    }

    static bool Contains(string value, string part) => part == "" || (value ?? "").Contains(part, IgnoreCase);

    // "active"/"ActiveOnly" keep active rows, "inactive"/"InactiveOnly" inactive ones, anything else all.
    static bool ActiveWanted(string type, bool active) =>
        type.StartsWith("inactive", IgnoreCase) ? !active : !type.StartsWith("active", IgnoreCase) || active;

    static bool EcommerceWanted(string type, bool ecommerce) => !type.Equals("eCommerceOnly", IgnoreCase) || ecommerce;

    static decimal Round(decimal amount) => Math.Round(amount, 2, MidpointRounding.AwayFromZero);
    static string Money(decimal amount) => Round(amount).ToString("0.00", Inv);
    static string Date(DateTime date) => date.ToString("yyyy-MM-dd HH:mm:ss", Inv);

    static DateTime? ParseDate(string text, bool endOfDay) =>
        DateTime.TryParse(text, Inv, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date)
            ? (endOfDay && text.Trim().Length <= 10 ? date.AddDays(1).AddTicks(-1) : date)
            : null;

    // Count mode answers the total only; page N of size S holds the rows (N-1)*S .. N*S-1.
    static Dictionary<string, object> Page<T>(IEnumerable<T> rows, bool countOnly, int page, int size,
        string totalKey, string listKey, Func<T, object> shape)
    {
        var all = rows.ToList();
        var reply = Ok();
        reply[totalKey] = all.Count;
        reply[listKey] = countOnly
            ? new List<object>()
            : all.Skip((int)Math.Min(int.MaxValue, (Math.Max(page, 1) - 1L) * size)).Take(size).Select(shape).ToList();
        return reply;
    }

    // Paging as a POST's filter_define carries it.
    static Dictionary<string, object> Page<T>(IEnumerable<T> rows, JsonNode filter, int defaultSize,
        string totalKey, string listKey, Func<T, object> shape)
    {
        var size = (int)Math.Clamp(Number(filter, "page_size"), 0, 100000);
        var page = (int)Math.Clamp(Number(filter, "page_number"), 0, int.MaxValue);
        return Page(rows, Text(filter, "only_counted").Equals("Y", IgnoreCase), page, size > 0 ? size : defaultSize,
            totalKey, listKey, shape);
    }

    // Paging as a GET query carries it: without page_number the call counts.
    static Dictionary<string, object> Page<T>(IEnumerable<T> rows, IQueryCollection query,
        string totalKey, string listKey, Func<T, object> shape)
    {
        int.TryParse(query["page_number"], out var page);
        int.TryParse(query["page_size"], out var size);
        return Page(rows, string.IsNullOrEmpty(query["page_number"]), page, size > 0 ? size : 100, totalKey, listKey, shape);
    }

    // Passwords arrive as Base64 of their UTF-8 text (the app's EncodeString).
    static bool PasswordMatches(User user, string encoded)
    {
        try { return Encoding.UTF8.GetString(Convert.FromBase64String(encoded)) == user.Password; }
        catch (FormatException) { return false; }
    }

    // ---------------------------------------------------------------- sign-in

    public object ValidateDbIdentification(IQueryCollection query)
    {
        string identification = query["identification"];
        if (string.IsNullOrWhiteSpace(identification)) return Reply("301", "identification is required");
        var db = databases.Find(d => d.Identification.Equals(identification.Trim(), IgnoreCase));
        return db == null ? Reply("302", $"Company '{identification}' was not found") : Ok(db.DatabaseCode);
    }

    public object CreateToken(JsonObject body)
    {
        string app = Text(body, "application_code_365"), dbCode = Text(body, "database_code_365"),
            name = Text(body, "user_name_365"), device = Text(body, "device_id");
        if (app == "" || dbCode == "" || name == "" || device == "")
            return Reply("301", "application_code_365, database_code_365, user_name_365 and device_id are required");
        var db = databases.Find(d => d.DatabaseCode == dbCode);
        if (db == null) return Reply("302", $"Database {dbCode} was not found");
        if (!db.Applications.Contains(app, StringComparer.OrdinalIgnoreCase))
            return Reply("320", "The application is not linked with this database");
        var user = db.FindUser(name);
        if (user == null) return Reply("314", "The user is not linked with this database");
        if (!PasswordMatches(user, Text(body, "user_password"))) return Reply("309", "Invalid credentials");
        if (!user.Active) return Reply("310", "The user is inactive");

        // One connection per user and application: the same device gets its token again,
        // another device is told which device holds the connection.
        var held = sessions.FirstOrDefault(s => !s.Value.Seeded && s.Value.Db == db && s.Value.User == user.UserName
            && s.Value.Application.Equals(app, IgnoreCase));
        if (held.Key != null)
            return held.Value.DeviceId == device
                ? Ok(held.Key)
                : Reply("319", $"Active connection on another device {held.Value.DeviceId}", held.Value.DeviceId);
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        sessions[token] = new Session(db, user.UserName, app, device, false);
        return Ok(token);
    }

    public object DeleteToken(JsonObject body)
    {
        var held = sessions.FirstOrDefault(s => !s.Value.Seeded
            && s.Value.Db.DatabaseCode == Text(body, "database_code_365")
            && s.Value.User.Equals(Text(body, "user_name_365"), IgnoreCase)
            && s.Value.Application.Equals(Text(body, "application_code_365"), IgnoreCase)
            && s.Value.DeviceId == Text(body, "device_id"));
        if (held.Key == null) return Reply("307", "There is no connection to delete");
        sessions.Remove(held.Key);
        return Ok();
    }

    public object CheckB2BUser(Database db, JsonObject body)
    {
        var credentials = body["user"];
        var user = db.FindUser(Text(credentials, "user_name_365"));
        if (user == null || !PasswordMatches(user, Text(credentials, "user_password_365")))
            return Reply("309", "Wrong user name or password");
        if (!user.Active) return Reply("306", "The account is deactivated");
        return Ok(user.CustomerCode);
    }

    public object GetCustomer(Database db, IQueryCollection query)
    {
        string code = query["customer_code_365"];
        var customer = db.FindCustomer(code);
        if (customer == null) return Reply("500", $"Customer {code} was not found");
        var reply = Ok();
        reply["customer"] = CustomerRow(customer);
        return reply;
    }

    public object GetB2BUser(Database db, IQueryCollection query)
    {
        string code = query["user_code_365"];
        var user = query["code_type"].ToString().Contains("customer", IgnoreCase)
            ? db.Users.Find(u => u.CustomerCode == code)
            : db.FindUser(code);
        if (user == null) return Reply("500", $"User {code} was not found");
        var reply = Ok();
        reply["b2b_user"] = new
        {
            user_name_365 = user.UserName, customer_code_365 = user.CustomerCode, text_field_01_value = user.Notes,
            text_field_02_value = user.Suggestions, boolean_field_01_value = user.ShowOutOfStock,
            boolean_field_02_value = user.FacebookLinked, boolean_field_03_value = user.DisableOutOfStock,
            max_items_to_order = user.MaxItemsToOrder, max_time_to_order = user.MaxTimeToOrder,
        };
        return reply;
    }

    // A partial update: only the fields the app sends (not null) change.
    public object UpdateB2BUser(Database db, JsonObject body)
    {
        var fields = body["b2b_user"] as JsonObject;
        var user = db.FindUser(Text(fields, "user_name_365"));
        if (user == null) return Reply("305", $"User {Text(fields, "user_name_365")} was not found");
        var customer = Text(fields, "customer_code_365");
        if (customer != "" && customer != user.CustomerCode) return Reply("305", "The user does not belong to this customer");

        void Set(string key, Action<string> apply)
        {
            if (fields[key] != null) apply(Text(fields, key));
        }
        Set("text_field_01_value", v => user.Notes = v);
        Set("text_field_02_value", v => user.Suggestions = v);
        Set("boolean_field_01_value", v => user.ShowOutOfStock = Flag(fields, "boolean_field_01_value"));
        Set("boolean_field_02_value", v => user.FacebookLinked = Flag(fields, "boolean_field_02_value"));
        Set("boolean_field_03_value", v => user.DisableOutOfStock = Flag(fields, "boolean_field_03_value"));
        Set("max_items_to_order", v => user.MaxItemsToOrder = v);
        Set("max_time_to_order", v => user.MaxTimeToOrder = v);
        return Ok(user.CustomerCode);
    }

    // The image folders are on this same server, at the address the app used to reach it.
    public object GetSettings(Database db, HttpRequest request)
    {
        var folder = $"{request.Scheme}://{request.Host}/images/{db.DatabaseCode}";
        var reply = Ok();
        reply["settings"] = new
        {
            image_model_location = folder + "/models", image_item_location = folder + "/items",
            image_item_category_location = folder + "/categories",
        };
        return reply;
    }

    public object ListUserRoleActions(Database db, IQueryCollection query)
    {
        var user = db.FindUser(query["user_name_365"]);
        if (user == null) return Reply("304", $"User {query["user_name_365"]} was not found");
        if (user.RoleRanking == null) return Reply("303", "The user has no back-office role");
        var reply = Ok();
        reply["role_ranking_365"] = user.RoleRanking.Value;
        reply["list_user_actions"] = user.Actions
            .Select(a => new { action_code_365 = a.Code, action_description = a.Description }).ToList();
        return reply;
    }

    public object AgentByUser(Database db, IQueryCollection query)
    {
        var user = db.FindUser(query["user_code_365"]);
        var agent = user == null ? null : db.Agents.Find(a => a.Code == user.AgentCode);
        if (agent == null) return Reply("500", $"No agent is linked with user {query["user_code_365"]}");

        var linked = new List<object>();
        foreach (var link in agent.Stations)
        {
            var store = db.Stores.Find(s => s.Code == link.Store);
            var station = store?.Stations.Find(s => s.Code == link.Station);
            if (station == null) continue;
            foreach (var c in station.Compartments)
                linked.Add(new
                {
                    store_code_365 = store.Code, store_name = store.Name, station_code_365 = station.Code,
                    station_name = station.Name, table_compartment_name = c.Name,
                    table_compartment_free_colour = c.FreeColour, table_compartment_load_colour = c.LoadColour,
                    table_compartment_prebill_colour = c.PrebillColour,
                    display_number_from = c.Tables.FirstOrDefault()?.Number ?? "",
                    display_number_to = c.Tables.LastOrDefault()?.Number ?? "",
                    number_tables = c.Tables.Count.ToString(Inv), display_order = c.DisplayOrder.ToString(Inv),
                    table_prebill_printed = "false",
                });
        }
        var reply = Ok();
        reply["agent"] = new
        {
            agent_code_365 = agent.Code, agent_first_name = agent.FirstName, agent_last_name = agent.LastName,
            store_code_365 = agent.StoreCode, active = true, tel_1 = "", tel_2 = "", mobile = agent.Mobile, fax = "",
            email = agent.Email, website = "", country_code_iso2 = "", country_name = "",
            agent_id_365 = (db.Agents.IndexOf(agent) + 1).ToString(Inv), list_tables_linked = linked,
        };
        return reply;
    }

    // ---------------------------------------------------------------- station and tables

    public object ListTableSettings(Database db, JsonObject body)
    {
        var filter = body["filter_define"];
        var stations = (from store in db.Stores
                        from station in store.Stations
                        where Selected(Text(filter, "store_selection"), store.Code)
                              && Selected(Text(filter, "station_selection"), station.Code)
                        select (store, station)).ToList();
        if (stations.Count == 0) return Reply("302", "No station matches this store and station");

        var compartments = stations.SelectMany(s => s.station.Compartments.Select(c => new
        {
            store_code_365 = s.store.Code, store_name = s.store.Name, station_code_365 = s.station.Code,
            station_name = s.station.Name, compartment_name = c.Name,
            display_starting_number_from = Digits(c.Tables.FirstOrDefault()?.Number),
            compartment_order = c.DisplayOrder, number_tables = c.Tables.Count,
            compartment_free_colour = c.FreeColour, compartment_load_colour = c.LoadColour,
            compartment_prebill_colour = c.PrebillColour,
        })).ToList();
        var reply = Ok();
        reply["total_count_list_table_settings"] = compartments.Count;
        reply["list_table_settings"] = compartments;
        reply["list_pos_stations"] = stations.Select(s => new
        {
            store_code_365 = s.store.Code, store_name = s.store.Name, station_code_365 = s.station.Code,
            station_name = s.station.Name,
            list_settings = s.station.Settings.Select(p => new
            {
                parameter_code = p.Key, parameter_description = "", parameter_level = "station",
                parameter_data_type = "string", parameter_value = p.Value ?? "",
            }).ToList(),
        }).ToList();
        return reply;
    }

    // A table is free unless an open batch is on it.
    public object ListFloorTables(Database db, IQueryCollection query)
    {
        string storeCode = query["store_code_365"], stationCode = query["station_code_365"], agentCode = query["agent_code_365"];
        var station = db.FindStation(storeCode, stationCode);
        if (station == null) return Reply("500", $"Station {stationCode} of store {storeCode} was not found");
        var agent = db.Agents.Find(a => a.Code == agentCode);
        if (agent == null) return Reply("500", $"Agent {agentCode} was not found");

        var rows = new List<object>();
        if (agent.Stations.Any(l => l.Store == storeCode && l.Station == stationCode))
            foreach (var c in station.Compartments.OrderBy(c => c.DisplayOrder))
                foreach (var table in c.Tables)
                {
                    var open = db.OpenBatch(table.TableId);
                    rows.Add(new
                    {
                        table_id = table.TableId.ToString(Inv), table_number = table.Number,
                        table_name = open?.TableName ?? "", table_no_person = open?.Persons ?? 0,
                        table_status = open == null ? "free" : "occupied", table_notes = open?.TableNotes ?? "",
                        dinning_id = 0, batch_invoice_number_365 = open?.Number ?? "", compartment_name = c.Name,
                        table_prebill_printed = false, batch_invoice_grand_total = open?.Grand ?? 0,
                        compartment_free_colour = c.FreeColour, compartment_load_colour = c.LoadColour,
                        compartment_prebill_colour = c.PrebillColour, compartment_display_order = c.DisplayOrder,
                    });
                }
        var reply = Ok();
        reply["number_tables"] = rows.Count;
        reply["list_floor_table"] = rows;
        return reply;
    }

    // ---------------------------------------------------------------- catalogue

    public object ListItemCategories(Database db, JsonObject body)
    {
        var options = body["item_categories_options"] as JsonObject;
        bool withCount = options == null || options["request_item_count"] == null || Flag(options, "request_item_count");
        // item_count: the items directly in the category that the active and e-commerce options keep.
        int Count(Category category) => db.Items.Count(i => i.Category == category.Code
            && ActiveWanted(Text(options, "item_active_type"), i.Active)
            && EcommerceWanted(Text(options, "item_ecommerce_type"), i.Ecommerce));

        var reply = Ok();
        reply["list_item_categories"] = db.Categories.OrderBy(c => c.Position).Select(c =>
        {
            var parent = db.Categories.Find(p => p.Code == c.Parent);
            return new
            {
                item_category_code_365 = c.Code, item_category_name = c.Name,
                item_category_parent_code_365 = parent?.Code ?? "", item_category_parent_name = parent?.Name ?? "",
                item_category_parent_other_name = "", item_category_parent_secondary_code = "",
                item_category_other_name = "", item_category_secondary_code = "", unit_of_measure_code = "",
                unit_of_measure_description = "", category_factor = 1, excluded_from_app = c.ExcludedFromApp,
                excluded_from_pos = false, pos_position = c.Position, to_be_deleted = false,
                item_count = withCount ? Count(c) : 0,
            };
        }).ToList();
        return reply;
    }

    // list_items and list_items_stock: every selection of filter_define must hold.
    static bool ItemWanted(Item item, JsonNode filter, string activeKey)
    {
        if (!ActiveWanted(Text(filter, activeKey), item.Active) || !EcommerceWanted(Text(filter, "ecommerce_type"), item.Ecommerce))
            return false;
        if (!Selected(Text(filter, "categories_selection"), item.Category) || !Selected(Text(filter, "items_selection"), item.Code))
            return false;
        for (int n = 1; n <= 6; n++)
            if (!Selected(Text(filter, $"attributes_{n}_selection"), item.AttributeCode(n))) return false;
        if (UnkeptItemSelections.Any(key => Codes(Text(filter, key)).Count > 0)) return false;
        return Contains(item.Code, Text(filter, "keyword_search_item_code_365"))
               && Contains(item.Name, Text(filter, "keyword_search_item_name"));
    }

    public object ListItems(Database db, JsonObject body)
    {
        var filter = body["filter_define"];
        var items = db.Items.Where(i => ItemWanted(i, filter, "active_type")).OrderBy(i => i.Code, StringComparer.Ordinal);
        return Page(items, filter, 100, "total_count_list_items", "list_items", i => ItemRow(db, i));
    }

    static Dictionary<string, object> ItemRow(Database db, Item item)
    {
        var row = new Dictionary<string, object>
        {
            ["item_code_365"] = item.Code, ["item_name"] = item.Name, ["item_name_2"] = item.Description,
            ["category_code_365"] = item.Category ?? "",
            ["category_name"] = db.Categories.Find(c => c.Code == item.Category)?.Name ?? "",
            ["vat_code_365"] = item.VatCode ?? "", ["vat_percent"] = item.VatPercent.ToString("0.00", Inv),
        };
        AddPrices(row, item.Price, item.VatPercent);
        for (int n = 1; n <= 6; n++)
        {
            var code = item.AttributeCode(n);
            row[$"attribute_{n}_code_365"] = code;
            row[$"attribute_{n}_name"] = db.Attributes.Find(a => a.Number == n && a.Code == code)?.Name ?? "";
        }
        row["specifications"] = item.Specifications;
        row["notes"] = item.Notes;
        row["web_site"] = item.WebSite;
        row["text_field_1_value"] = "";
        row["date_field_1_value"] = "";
        row["date_field_2_value"] = "";
        row["list_item_subitems"] = item.SubItems.Select(s =>
        {
            var vat = s.VatPercent ?? item.VatPercent;
            var sub = new Dictionary<string, object>
            {
                ["subitem_code_365"] = s.Code, ["subitem_name"] = s.Name, ["quantity"] = s.Quantity,
                ["with_charge"] = s.WithCharge, ["print_on_invoice"] = "Y",
                ["vat_code_365"] = s.VatCode ?? item.VatCode ?? "", ["vat_percent"] = vat,
            };
            AddPrices(sub, s.Price, vat);
            return sub;
        }).ToList();
        return row;
    }

    static void AddPrices(Dictionary<string, object> row, Func<int, decimal> price, decimal vatPercent)
    {
        for (int n = 1; n <= 10; n++)
        {
            row[$"price_excl_{n}"] = Round(price(n) / (1 + vatPercent / 100));
            row[$"price_incl_{n}"] = price(n);
        }
    }

    static object ModifierRow(Database db, Modifier m, int positionInGroup) => new
    {
        modifier_code_365 = m.Code, modifier_name = m.Name, item_department_code_365 = "", item_department_name = "",
        item_category_code_365 = m.Category ?? "",
        item_category_name = db.Categories.Find(c => c.Code == m.Category)?.Name ?? "", charge_amount = m.Charge,
        display_on_invoice = true, vat_code_365 = m.VatCode ?? "", vat_value = m.VatValue,
        item_code_365 = string.IsNullOrEmpty(m.ItemCode) ? "N/A" : m.ItemCode,
        item_name = db.Items.Find(i => i.Code == m.ItemCode)?.Name ?? "", display_colour = "",
        pos_position = m.Position, to_delete = false, position_inside_group = positionInGroup,
    };

    public object ListModifiers(Database db, IQueryCollection query) =>
        Page(db.Modifiers.OrderBy(m => m.Position).ThenBy(m => m.Code, StringComparer.Ordinal), query,
            "total_count_list_modifiers", "list_modifiers", m => ModifierRow(db, m, 0));

    public object ListModifiersGroups(Database db, IQueryCollection query) =>
        Page(db.ModifierGroups.OrderBy(g => g.Position), query, "total_count_list_modifiers_groups", "list_modifiers_groups",
            g => new
            {
                modifier_group_header = new
                {
                    modifier_group_description = g.Description, modifier_group_position = g.Position,
                    allow_multiple_selection = g.AllowMultiple,
                },
                list_modifier_group_categories = g.Categories.Select(code => new
                {
                    entity_type = "ItemCategory", entity_code_365 = code,
                    entity_name = db.Categories.Find(c => c.Code == code)?.Name ?? "", entity_other_name = "",
                }).ToList(),
                list_modifiers = g.Modifiers.Select(code => db.Modifiers.Find(m => m.Code == code)).Where(m => m != null)
                    .Select((m, i) => ModifierRow(db, m, i + 1)).ToList(),
            });

    public object ListAttributes(Database db, IQueryCollection query)
    {
        int.TryParse(query["attributeNo"], out var number);
        if (number < 1 || number > 6) return Reply("301", "attributeNo must be 1 to 6");
        var below = int.TryParse(query["lessThanPosPosition"], out var limit) ? limit : int.MaxValue;
        var attributes = db.Attributes.Where(a => a.Number == number && a.Position < below).OrderBy(a => a.Position);
        return Page(attributes, query, "total_count_list_attributes", "list_attributes", a => new
        {
            attribute_code_365 = a.Code, attribute_name = a.Name, attribute_secondary_code = "",
            attribute_other_name = "", pos_position = a.Position,
        });
    }

    // One row per item, its stock summed over the stores (or those of stores_selection).
    public object ListItemsStock(Database db, JsonObject body)
    {
        var filter = body["filter_define"];
        var stores = Text(filter, "stores_selection");
        var items = db.Items.Where(i => ItemWanted(i, filter, "item_active_type")).OrderBy(i => i.Code, StringComparer.Ordinal);
        return Page(items, filter, 50, "total_items", "list_items_stock", item =>
        {
            var rows = db.Stock.Where(s => s.Item == item.Code && Selected(stores, s.Store)).ToList();
            return new
            {
                item_code_365 = item.Code, item_name = item.Name, color_code_365 = "", color_name = "",
                color_html = "", size_code_365 = "", size_name = "", size_name_invoice = "",
                total_stock = rows.Sum(s => s.Stock), total_stock_reserved = rows.Sum(s => s.Reserved),
                total_stock_ordered = rows.Sum(s => s.Ordered),
                list_stock_store = rows.Select(s => new
                {
                    store_code_365 = s.Store, store_name = db.Stores.Find(x => x.Code == s.Store)?.Name ?? "",
                    store_active = true, stock = s.Stock, stock_on_transfer = s.OnTransfer,
                    stock_reserved = s.Reserved, stock_ordered = s.Ordered,
                }).ToList(),
            };
        });
    }

    // ---------------------------------------------------------------- customers

    // Every customer field the app may read, never null: "" for text, 0 for numbers, false for flags.
    static Dictionary<string, object> CustomerRow(JsonObject customer)
    {
        var row = new Dictionary<string, object>();
        foreach (var key in CustomerTexts) row[key] = Text(customer, key);
        foreach (var key in CustomerNumbers) row[key] = Number(customer, key);
        foreach (var key in CustomerFlags) row[key] = Flag(customer, key);
        row["active"] = customer["active"] == null || Flag(customer, "active");
        return row;
    }

    static string CustomerName(JsonObject customer) =>
        Flag(customer, "is_company")
            ? Text(customer, "company_name")
            : $"{Text(customer, "first_name")} {Text(customer, "last_name")}".Trim();

    public object ListCustomers(Database db, JsonObject body)
    {
        if (body["filter_define"] is not JsonObject filter) return Reply("120", "filter_define is required");
        var rows = db.Customers.Select(CustomerRow).Where(row => CustomerWanted(row, filter))
            .OrderBy(row => (string)row["customer_code_365"], StringComparer.Ordinal);
        return Page(rows, filter, 100, "total_count_list_customers", "list_customers", row => row);
    }

    // Each "<field>_selection" of filter_define names a customer field: codes and numbers must
    // equal one of its entries, other text must contain one (ignoring case); "<field>_from" and
    // "<field>_to" bound it. Empty selections are no filter.
    static bool CustomerWanted(Dictionary<string, object> row, JsonObject filter)
    {
        var companyType = Text(filter, "company_type").ToLowerInvariant();
        if (companyType == "person" && (bool)row["is_company"] || companyType == "company" && !(bool)row["is_company"])
            return false;
        if (!ActiveWanted(Text(filter, "active_type"), (bool)row["active"])) return false;

        foreach (var (key, _) in filter)
        {
            var wanted = Text(filter, key);
            bool from = key.EndsWith("_from"), to = key.EndsWith("_to");
            var name = key.EndsWith("_selection") ? key[..^10] : key.EndsWith("_seletion") ? key[..^9]
                : from ? key[..^5] : to ? key[..^3] : null;
            if (wanted.Trim() == "" || name == null) continue;
            if (name.StartsWith("categories_")) name = "category_code_" + name[11..] + "_365";
            var field = row.ContainsKey(name) ? name : row.ContainsKey(name + "_value") ? name + "_value" : null;
            if (field == null) continue;

            var value = Convert.ToString(row[field], Inv);
            if (from || to)
            {
                if (value == "") return false;
                var order = decimal.TryParse(value, NumberStyles.Float, Inv, out var a)
                            && decimal.TryParse(wanted, NumberStyles.Float, Inv, out var b)
                    ? a.CompareTo(b)
                    : string.CompareOrdinal(value, wanted.Trim());
                if (from ? order < 0 : order > 0) return false;
            }
            else if (field.Contains("code") || row[field] is decimal)
            {
                if (!Codes(wanted).Contains(value, StringComparer.OrdinalIgnoreCase)) return false;
            }
            else if (!Codes(wanted).Any(part => value.Contains(part, IgnoreCase)))
            {
                return false;
            }
        }
        return true;
    }

    // ---------------------------------------------------------------- table orders (batches)

    static string ItemName(Database db, string code) =>
        db.Items.Find(i => i.Code == code)?.Name
        ?? db.Items.SelectMany(i => i.SubItems).FirstOrDefault(s => s.Code == code)?.Name;

    static StockRow StockOf(Database db, string store, string item)
    {
        var row = db.Stock.Find(s => s.Store == store && s.Item == item);
        if (row == null) db.Stock.Add(row = new StockRow { Store = store, Item = item });
        return row;
    }

    // The order lines of a request, totals computed from what the app sent: grand = price x
    // quantity, net = grand / (1 + VAT%), VAT = grand - net. The app numbers every request from 1,
    // so the lines (and the dish a modifier or ingredient line points at) move past `offset`.
    static List<Line> ReadLines(Database db, JsonArray details, int offset, out object error)
    {
        error = null;
        var lines = new List<Line>();
        foreach (var detail in details)
        {
            var code = Text(detail, "item_code_365");
            var name = ItemName(db, code);
            var quantity = Number(detail, "line_quantity");
            var vatPercent = Number(detail, "line_total_vat_percentage");
            if (name == null) error = Reply("303", $"Item {code} was not found");
            else if (quantity == 0) error = Reply("306", $"Line {Text(detail, "line_number")}: line_quantity is zero");
            else if (vatPercent < 0 || vatPercent >= 100)
                error = Reply("362", $"Line {Text(detail, "line_number")}: line_total_vat_percentage {vatPercent} is not a percentage");
            if (error != null) return null;

            var number = Digits(Text(detail, "line_number"));
            var root = (int)Math.Clamp(Number(detail, "root_line_number"), 0, 100000);
            var price = Number(detail, "line_price_incl_vat");
            var grand = Round(price * quantity);
            var sub = Round(grand / (1 + vatPercent / 100));
            var line = new Line
            {
                Number = offset + (number > 0 ? number : lines.Count + 1), Root = root > 0 ? offset + root : 0,
                Item = code, Name = name, Quantity = quantity, Price = price,
                VatCode = Text(detail, "line_vat_code_365"), VatPercent = vatPercent, Grand = grand, Sub = sub,
                Vat = grand - sub, Notes = Text(detail, "line_notes"), Comments = Text(detail, "line_comments"),
                IsModifier = Flag(detail, "is_modifier"), IsSubitem = Flag(detail, "is_subitem"),
            };
            foreach (var chosen in (detail as JsonObject)?["list_modifiers"] as JsonArray ?? new JsonArray())
            {
                var modifier = db.Modifiers.Find(m => m.Code == Text(chosen, "modifier_code_365"));
                if (modifier == null)
                {
                    error = Reply("303", $"Modifier {Text(chosen, "modifier_code_365")} was not found");
                    return null;
                }
                line.Modifiers.Add(modifier);
            }
            lines.Add(line);
        }
        return lines;
    }

    // New lines reserve their items' stock in the batch's store.
    static void AddLines(Database db, Batch batch, List<Line> lines)
    {
        batch.Lines.AddRange(lines);
        foreach (var line in lines) StockOf(db, batch.Store, line.Item).Reserved += line.Quantity;
    }

    // Opens a batch on a free table (395 when the table already has one).
    public object CreateBatch(Database db, JsonObject body)
    {
        var order = body["batch_invoice"] as JsonObject;
        var header = order?["invoice_header"] as JsonObject;
        var table = order?["table"] as JsonObject;
        if (header == null || table == null || order["list_invoice_details"] is not JsonArray details || details.Count == 0)
            return Reply("120", "batch_invoice needs invoice_header, table and list_invoice_details");

        string storeCode = Text(header, "store_code_365"), stationCode = Text(header, "station_code_365");
        var station = db.FindStation(storeCode, stationCode);
        if (station == null) return Reply("302", $"Station {stationCode} of store {storeCode} was not found");
        var tableId = Digits(Text(table, "table_id"));
        var compartment = station.Compartments.Find(c => c.Tables.Any(t => t.TableId == tableId));
        if (compartment == null) return Reply("314", $"Table {tableId} was not found in station {stationCode}");
        var customer = db.FindCustomer(Text(header, "customer_code_365"));
        if (customer == null) return Reply("301", $"Customer {Text(header, "customer_code_365")} was not found");
        var agent = db.Agents.Find(a => a.Code == Text(header, "agent_code_365"));
        if (agent == null) return Reply("304", $"Agent {Text(header, "agent_code_365")} was not found");
        var open = db.OpenBatch(tableId);
        if (open != null) return Reply("395", $"Table {open.TableNumber} is occupied by batch {open.Number}", open.Number);
        var lines = ReadLines(db, details, 0, out var error);
        if (error != null) return error;

        var tableName = Text(table, "table_name");
        var batch = new Batch
        {
            Number = $"BI{++db.LastBatchNumber:000000}",
            Date = DateTime.UtcNow, Store = storeCode, Station = stationCode,
            Customer = Text(header, "customer_code_365"), CustomerEmail = Text(header, "customer_email"),
            Agent = agent.Code, User = Text(header, "user_code_365"), CartCode = Text(header, "shopping_cart_code"),
            Comments = Text(header, "comments"), TableId = tableId,
            TableNumber = compartment.Tables.Find(t => t.TableId == tableId).Number,
            TableName = tableName != "" ? tableName : CustomerName(customer),
            Persons = (int)Math.Clamp(Number(table, "table_no_person"), 0, 1000),
            TableNotes = Text(table, "table_notes"), Compartment = compartment.Name,
        };
        foreach (var field in DeliveryFields) batch.Delivery[field] = Text(header, field);
        AddLines(db, batch, lines);
        db.Batches.Add(batch);
        return Ok(batch.Number);
    }

    public object GetBatchByTable(Database db, IQueryCollection query)
    {
        var tableId = Digits(query["table_id"]);
        string store = query["store_code_365"], station = query["station_code_365"];
        var batch = db.Batches.Find(b => b.IsOpen && b.TableId == tableId
            && (string.IsNullOrEmpty(store) || b.Store == store) && (string.IsNullOrEmpty(station) || b.Station == station));
        if (batch == null) return Reply("500", $"Table {tableId} has no open batch");
        var reply = Ok();
        reply["batch_invoice"] = BatchRow(db, batch);
        return reply;
    }

    // Appends lines to an open batch (313 when it is closed, unknown or on another table).
    public object AddItems(Database db, JsonObject body)
    {
        var order = body["batch_invoice"] as JsonObject;
        if (order?["list_invoice_details"] is not JsonArray details || details.Count == 0)
            return Reply("120", "batch_invoice needs batch_invoice_number_365, table_id and list_invoice_details");
        var number = Text(order, "batch_invoice_number_365");
        var batch = db.Batches.Find(b => b.Number == number);
        if (batch == null || !batch.IsOpen) return Reply("313", $"Batch {number} is closed or unknown");
        if (Digits(Text(order, "table_id")) != batch.TableId)
            return Reply("313", $"Batch {number} belongs to table {batch.TableNumber}");
        var lines = ReadLines(db, details, batch.Lines.Count == 0 ? 0 : batch.Lines.Max(l => l.Number), out var error);
        if (error != null) return error;
        AddLines(db, batch, lines);
        return Ok(batch.Number);
    }

    public object ListStockBatchInvoice(Database db, JsonObject body)
    {
        var f = body["filter_define"];
        var from = ParseDate(Text(f, "from_invoice_date_utc0"), false);
        var to = ParseDate(Text(f, "to_invoice_date_utc0"), true);
        var mobile = Text(f, "invoice_customer_mobile_number_selection");
        var batches = db.Batches.Where(b =>
            Selected(Text(f, "invoice_type"), b.Type)
            && Selected(Text(f, "invoice_system_status"), b.Status)
            && Selected(Text(f, "invoice_customer_selection"), b.Customer)
            && Selected(Text(f, "shopping_cart_code_selection"), b.CartCode)
            && Selected(Text(f, "invoice_365_code_selection"), b.Number)
            && Selected(Text(f, "invoice_customer_email_selection"), b.CustomerEmail)
            && new[] { "mobile", "tel_1", "sms" }.Any(k => Selected(mobile, Text(db.FindCustomer(b.Customer), k)))
            && Selected(Text(f, "invoice_store_selection"), b.Store)
            && Selected(Text(f, "invoice_station_selection"), b.Station)
            && Selected(Text(f, "table_id_365_selection"), b.TableId.ToString(Inv))
            && (from == null || b.Date >= from) && (to == null || b.Date <= to));
        var sorted = Text(f, "sorting_type").Equals("ascending", IgnoreCase)
            ? batches.OrderBy(b => b.Date).ThenBy(b => b.Number, StringComparer.Ordinal)
            : batches.OrderByDescending(b => b.Date).ThenByDescending(b => b.Number, StringComparer.Ordinal);
        return Page(sorted, f, 100, "total_count_list_invoices", "list_invoices", b => BatchRow(db, b));
    }

    // Records the payment; paid in full, the batch is completed, its stock leaves the store and
    // the table is free again. A part payment keeps the batch open ("Partialcompleted").
    public object SaleFromStockBatchInvoice(Database db, JsonObject body)
    {
        var order = body["batch_invoice"] as JsonObject;
        var number = Text(order, "batch_invoice_code_365");
        var batch = db.Batches.Find(b => b.Number == number);
        if (batch == null) return Reply("310", $"Batch {number} was not found");
        if (!batch.IsOpen) return Reply("310", $"Batch {number} is already closed");
        if (order["list_invoice_payments"] is not JsonArray payments || payments.Count == 0)
            return Reply("120", "list_invoice_payments is empty");

        foreach (var p in payments)
            batch.Payments.Add(new Payment
            {
                Number = Text(p, "payment_number"), Type = Text(p, "payment_type_code_365"),
                Amount = Number(p, "payment_amount"), Date = DateTime.Now,
                Description = Text(p, "payment_description"), Comments = Text(p, "payment_comments"),
            });
        var paid = batch.Payments.Sum(p => p.Amount);
        if (paid < batch.Grand)
        {
            batch.Status = "Partialcompleted";
        }
        else
        {
            batch.Status = "completed";
            batch.ClosedAt = DateTime.UtcNow;
            batch.Tip = paid - batch.Grand;
            foreach (var line in batch.Lines)
            {
                line.Closed = true;
                var stock = StockOf(db, batch.Store, line.Item);
                stock.Stock -= line.Quantity;
                stock.Reserved -= line.Quantity;
            }
        }
        // The app's cash payment paths read success as response_code "1".
        return Ok("1");
    }

    static object BatchRow(Database db, Batch b)
    {
        var customer = db.FindCustomer(b.Customer);
        var agent = db.Agents.Find(a => a.Code == b.Agent);
        var header = new Dictionary<string, object>
        {
            ["batch_invoice_number_365"] = b.Number, ["batch_type"] = b.Type, ["invoice_system_status"] = b.Status,
            ["shopping_cart_code"] = b.CartCode, ["batch_invoice_date_utc0"] = Date(b.Date),
            ["store_code_365"] = b.Store, ["store_name"] = db.Stores.Find(s => s.Code == b.Store)?.Name ?? "",
            ["station_code_365"] = b.Station, ["customer_code_365"] = b.Customer,
            ["customer_name"] = customer == null ? "" : CustomerName(customer), ["customer_email"] = b.CustomerEmail,
            ["agent_code_365"] = b.Agent,
            ["agent_name"] = agent == null ? "" : $"{agent.FirstName} {agent.LastName}",
            ["user_code_365"] = b.User, ["total_sub"] = b.Sub, ["total_discount"] = 0m, ["total_vat"] = b.Vat,
            ["total_grand"] = Money(b.Grand), ["total_paid"] = b.Payments.Sum(p => p.Amount), ["total_tip"] = b.Tip,
            ["comments"] = b.Comments, ["is_closed"] = b.Status == "completed",
            ["closed_date_utc0"] = b.ClosedAt == null ? "" : Date(b.ClosedAt.Value), ["table_number"] = b.TableNumber,
            ["table_id"] = b.TableId, ["table_name"] = b.TableName, ["table_number_person"] = b.Persons.ToString(Inv),
            ["table_notes"] = b.TableNotes, ["compartment_name"] = b.Compartment,
        };
        foreach (var field in DeliveryFields) header[field] = b.Delivery.GetValueOrDefault(field, "");
        return new
        {
            invoice_header = header,
            list_invoice_details = b.Lines.Select(l => new
            {
                line_number = l.Number, item_code_365 = l.Item, item_name = l.Name, line_notes = l.Notes,
                line_quantity = l.Quantity, price_excluding_vat = Round(l.Price / (1 + l.VatPercent / 100)),
                price_including_vat = Money(l.Price), line_total_sub = l.Sub, line_total_discount = 0m,
                line_total_discount_percentage = 0m, line_total_vat = l.Vat, line_total_vat_percentage = l.VatPercent,
                line_total_grand = Money(l.Grand),
                line_id_365 = $"{b.Number}-{l.Number}",
                is_modifier = l.IsModifier, is_subitem = l.IsSubitem, line_item_id = l.Number.ToString(Inv),
                root_line_item_id = l.Root > 0 ? l.Root.ToString(Inv) : "", line_is_closed = l.Closed,
                line_comments = l.Comments, status_code_365 = l.Status,
                status_name = Inv.TextInfo.ToTitleCase(l.Status.ToLowerInvariant()), status_html = "#000000",
                rejected = l.Status == "REJECTED",
                list_modifiers = l.Modifiers.Select(m => new
                {
                    modifier_prefix = "", modifier_code_365 = m.Code, modifier_name = m.Name,
                    charge_amount = Money(m.Charge), vat_code_365 = m.VatCode ?? "", vat_value = m.VatValue,
                    item_code_365 = string.IsNullOrEmpty(m.ItemCode) ? "N/A" : m.ItemCode,
                }).ToList(),
            }).ToList(),
            list_invoice_payments = b.Payments.Select(p => new
            {
                payment_code_365 = p.Number, payment_type_code_365 = p.Type, payment_amount = p.Amount,
                payment_date_local = Date(p.Date), payment_description = p.Description, payment_comments = p.Comments,
                payment_cheque_date = "",
            }).ToList(),
        };
    }
}
