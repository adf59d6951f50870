// Stand-in for the back-office REST server the waiter app talks to (Settings.Api).
// The data it holds: what seed.json brings (companies with their database, users, agents,
// stores, stations, tables, catalogue, stock) and what the app's calls change (tokens, batches).
using System.Text.Json.Nodes;

namespace WaiterApi;

class SeedFile
{
    public List<Database> Databases { get; set; } = new();
}

// One company database: everything a token gives access to.
class Database
{
    public string Identification { get; set; }
    public string DatabaseCode { get; set; }
    public List<string> Applications { get; set; } = new();
    public List<SeedToken> Tokens { get; set; } = new();
    public List<User> Users { get; set; } = new();
    public List<Agent> Agents { get; set; } = new();
    public List<Store> Stores { get; set; } = new();
    // Customers keep the app's own field names (customer_code_365, first_name, tel_1, ...).
    public List<JsonObject> Customers { get; set; } = new();
    public List<Category> Categories { get; set; } = new();
    public List<Item> Items { get; set; } = new();
    public List<Modifier> Modifiers { get; set; } = new();
    public List<ModifierGroup> ModifierGroups { get; set; } = new();
    public List<ItemAttribute> Attributes { get; set; } = new();
    public List<StockRow> Stock { get; set; } = new();

    // Filled by the app's calls.
    public List<Batch> Batches { get; } = new();
    public int LastBatchNumber { get; set; }

    public User FindUser(string name) =>
        Users.Find(u => string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase));

    public JsonObject FindCustomer(string code) =>
        Customers.Find(c => (string)c["customer_code_365"] == code);

    public Station FindStation(string store, string station) =>
        Stores.Find(s => s.Code == store)?.Stations.Find(s => s.Code == station);

    public Batch OpenBatch(int tableId) => Batches.Find(b => b.TableId == tableId && b.IsOpen);
}

class SeedToken
{
    public string Token { get; set; }
    public string User { get; set; }
    public string Application { get; set; }
}

class User
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public bool Active { get; set; } = true;
    public string CustomerCode { get; set; }
    public string AgentCode { get; set; }
    // No ranking: the user has no back-office role (a shop customer).
    public int? RoleRanking { get; set; }
    public List<RoleAction> Actions { get; set; } = new();
    // The shop ("B2B") user fields the app reads and updates.
    public string Notes { get; set; } = "";
    public string Suggestions { get; set; } = "";
    public bool ShowOutOfStock { get; set; }
    public bool FacebookLinked { get; set; }
    public bool DisableOutOfStock { get; set; }
    public string MaxItemsToOrder { get; set; } = "";
    public string MaxTimeToOrder { get; set; } = "";
}

class RoleAction
{
    public string Code { get; set; }
    public string Description { get; set; } = "";
}

class Agent
{
    public string Code { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string StoreCode { get; set; }
    public string Email { get; set; } = "";
    public string Mobile { get; set; } = "";
    // The stations whose tables the agent serves.
    public List<StationLink> Stations { get; set; } = new();
}

class StationLink
{
    public string Store { get; set; }
    public string Station { get; set; }
}

class Store
{
    public string Code { get; set; }
    public string Name { get; set; }
    public List<Station> Stations { get; set; } = new();
}

class Station
{
    public string Code { get; set; }
    public string Name { get; set; }
    // POS parameters: fk_ParmCategoryCode, PriceInd, fk_POSCustomerNo.
    public Dictionary<string, string> Settings { get; set; } = new();
    public List<Compartment> Compartments { get; set; } = new();
}

class Compartment
{
    public string Name { get; set; }
    public string FreeColour { get; set; }
    public string LoadColour { get; set; }
    public string PrebillColour { get; set; }
    public int DisplayOrder { get; set; }
    public List<Table> Tables { get; set; } = new();
}

class Table
{
    public int TableId { get; set; }
    public string Number { get; set; }
}

class Category
{
    public string Code { get; set; }
    public string Name { get; set; }
    public string Parent { get; set; } = "";
    public bool ExcludedFromApp { get; set; }
    public int Position { get; set; }
}

class Item
{
    public string Code { get; set; }
    public string Name { get; set; }
    public string Description { get; set; } = "";
    public string Category { get; set; }
    public string VatCode { get; set; }
    public decimal VatPercent { get; set; }
    // Prices including VAT for price levels 1..10; a missing level costs what level 1 costs.
    public List<decimal> Prices { get; set; } = new();
    // Attribute codes for attributes 1..6.
    public List<string> Attributes { get; set; } = new();
    // Codes of the modifier groups that need one choice (specifications) or allow several (notes).
    public string Specifications { get; set; } = "";
    public string Notes { get; set; } = "";
    public string WebSite { get; set; } = "";
    public bool Active { get; set; } = true;
    public bool Ecommerce { get; set; } = true;
    public List<SubItem> SubItems { get; set; } = new();

    public decimal Price(int level) =>
        Prices.Count == 0 ? 0 : level >= 1 && level <= Prices.Count ? Prices[level - 1] : Prices[0];

    public string AttributeCode(int number) =>
        number <= Attributes.Count ? Attributes[number - 1] : "";
}

// An ingredient of an item (its recipe).
class SubItem
{
    public string Code { get; set; }
    public string Name { get; set; }
    public decimal Quantity { get; set; } = 1;
    public bool WithCharge { get; set; }
    public string VatCode { get; set; }
    public decimal? VatPercent { get; set; }
    public List<decimal> Prices { get; set; } = new();

    public decimal Price(int level) =>
        Prices.Count == 0 ? 0 : level >= 1 && level <= Prices.Count ? Prices[level - 1] : Prices[0];
}

class Modifier
{
    public string Code { get; set; }
    public string Name { get; set; }
    public decimal Charge { get; set; }
    public string VatCode { get; set; }
    // A fraction (0.19), unlike the items' VAT percent.
    public decimal VatValue { get; set; }
    // The item a charged modifier is sold as; "N/A" when it is no stock item.
    public string ItemCode { get; set; } = "N/A";
    public string Category { get; set; } = "";
    public int Position { get; set; }
}

class ModifierGroup
{
    public string Description { get; set; }
    public int Position { get; set; }
    public bool AllowMultiple { get; set; }
    public List<string> Categories { get; set; } = new();
    public List<string> Modifiers { get; set; } = new();
}

class ItemAttribute
{
    public int Number { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public int Position { get; set; }
}

class StockRow
{
    public string Store { get; set; }
    public string Item { get; set; }
    public decimal Stock { get; set; }
    public decimal Reserved { get; set; }
    public decimal Ordered { get; set; }
    public decimal OnTransfer { get; set; }
}

// A token the server issued (or the seed brought): it selects the database and the user.
record Session(Database Db, string User, string Application, string DeviceId, bool Seeded);

// A table order: opened by stock_batch_invoice, extended by stock_batch_invoice_add_items,
// paid and closed by sale_from_stock_batch_invoice.
class Batch
{
    public string Number { get; set; }
    public string Type { get; set; } = "I";
    public string Status { get; set; } = "pending";
    public DateTime Date { get; set; }
    public DateTime? ClosedAt { get; set; }
    public string Store { get; set; }
    public string Station { get; set; }
    public string Customer { get; set; }
    public string CustomerEmail { get; set; }
    public string Agent { get; set; }
    public string User { get; set; }
    public string CartCode { get; set; }
    public string Comments { get; set; }
    public int TableId { get; set; }
    public string TableNumber { get; set; }
    public string TableName { get; set; }
    public int Persons { get; set; }
    public string TableNotes { get; set; }
    public string Compartment { get; set; }
    public Dictionary<string, string> Delivery { get; } = new();
    public List<Line> Lines { get; } = new();
    public List<Payment> Payments { get; } = new();
    public decimal Tip { get; set; }

    public bool IsOpen => Status == "pending" || Status == "Partialcompleted";
    public decimal Sub => Lines.Sum(l => l.Sub);
    public decimal Vat => Lines.Sum(l => l.Vat);
    public decimal Grand => Lines.Sum(l => l.Grand);
}

class Line
{
    public int Number { get; set; }
    public int Root { get; set; }
    public string Item { get; set; }
    public string Name { get; set; }
    public decimal Quantity { get; set; }
    public decimal Price { get; set; }
    public string VatCode { get; set; }
    public decimal VatPercent { get; set; }
    public decimal Sub { get; set; }
    public decimal Vat { get; set; }
    public decimal Grand { get; set; }
    public string Notes { get; set; }
    public string Comments { get; set; }
    public bool IsModifier { get; set; }
    public bool IsSubitem { get; set; }
    public bool Closed { get; set; }
    public string Status { get; set; } = "PENDING";
    public List<Modifier> Modifiers { get; } = new();
}

class Payment
{
    public string Number { get; set; }
    public string Type { get; set; }
    public decimal Amount { get; set; }
    public DateTime Date { get; set; }
    public string Description { get; set; }
    public string Comments { get; set; }
}
