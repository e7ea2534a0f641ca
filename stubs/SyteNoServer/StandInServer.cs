// Stand-in for the 103 connection's server: the host (REST endpoints under /api, hubs under /hubs) bound to 127.0.0.1.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace SyteNoServer
{
    public static class StandInServer
    {
        /// <summary>Runs the server on a data file: SyteNoServer data.json [url] (url default http://127.0.0.1:0).</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: SyteNoServer <data.json> [http://127.0.0.1:PORT]");
                return 2;
            }
            var app = Start(MarketData.Load(args[0]), args.Length > 1 ? args[1] : "http://127.0.0.1:0");
            Console.WriteLine("Listening on " + Address(app));
            app.WaitForShutdown();
            return 0;
        }

        /// <summary>The address the server listens on.</summary>
        public static string Address(WebApplication app) => app.Urls.First();

        public static Exchange Exchange(WebApplication app) => app.Services.GetRequiredService<Exchange>();

        /// <summary>Starts the server on the data (port 0: a free port) and plays its quotes at their interval.</summary>
        public static WebApplication Start(MarketData data, string url = "http://127.0.0.1:0")
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            builder.Services.AddSignalR();
            builder.Services.AddSingleton(data);
            builder.Services.AddSingleton<Exchange>();
            var app = builder.Build();
            app.UseWebSockets();

            // The client's keep-alive: a plain GET of the user hub answers "pong".
            app.Use(async (context, next) =>
            {
                if (context.Request.Path == "/hubs/user" && HttpMethods.IsGet(context.Request.Method) && !context.WebSockets.IsWebSocketRequest && !context.Request.Query.ContainsKey("id"))
                    await context.Response.WriteAsync("pong");
                else
                    await next();
            });
            app.MapHub<MarketHub>("/hubs/market");
            app.MapHub<UserHub>("/hubs/user");
            MapApi(app);

            app.StartAsync().GetAwaiter().GetResult();
            var exchange = Exchange(app);
            if (data.QuoteIntervalMs > 0)
            {
                var timer = new Timer(_ => exchange.PlayNextQuotes(), null, data.QuoteIntervalMs, data.QuoteIntervalMs);
                app.Lifetime.ApplicationStopping.Register(() => timer.Dispose());
            }
            return app;
        }

        private static IResult Ok(object payload = null)
        {
            var json = payload == null ? new JsonObject() : JsonSerializer.SerializeToNode(payload, JsonOptions).AsObject();
            json["success"] = true;
            json["errorCode"] = 0;
            return Results.Json(json, JsonOptions);
        }

        private static IResult Error(string message, int code = 1) => Results.Json(new { success = false, errorCode = code, errorMessage = message }, JsonOptions);

        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

        private static void MapApi(WebApplication app)
        {
            var ex = Exchange(app);
            string Token(HttpRequest r) => r.Headers.Authorization.ToString().Replace("Bearer ", "");

            // Every /api call but the login needs a session token.
            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments("/api") && context.Request.Path != "/api/Auth/loginKey" && !ex.IsValid(Token(context.Request)))
                    await Error("Unauthorized", 401).ExecuteAsync(context);
                else
                    await next();
            });

            app.MapPost("/api/Auth/loginKey", (JsonObject b) =>
                ex.Login((string)b["userName"], (string)b["password"]) is string token ? Ok(new { token }) : Error("Invalid user name or key", 3));
            app.MapPost("/api/Auth/validate", (HttpRequest r) => Ok(new { newToken = Token(r) }));
            app.MapPost("/api/Auth/logout", (HttpRequest r) => { ex.Logout(Token(r)); return Ok(); });

            app.MapPost("/api/Account/search", (JsonObject b) => Ok(new { accounts = ex.Data.Accounts }));
            app.MapPost("/api/Contract/search", (JsonObject b) => Ok(new
            {
                contracts = ex.Data.Contracts.Where(c => c.Name.Contains((string)b["searchText"] ?? "", StringComparison.OrdinalIgnoreCase)).Select(Contract),
            }));
            app.MapPost("/api/Contract/searchById", (JsonObject b) =>
                ex.Contract((string)b["contractId"]) is ContractData c ? Ok(new { contract = Contract(c) }) : Error("Unknown contract"));
            app.MapPost("/api/History/retrieveBars", (JsonObject b) => ex.Contract((string)b["contractId"]) is ContractData c
                ? Bars(ex.Data, c, (DateTime)b["startTime"], (DateTime)b["endTime"], (int)b["unit"], (int)b["unitNumber"], (int)b["limit"])
                : Error("Unknown contract"));

            app.MapPost("/api/Position/searchOpen", (JsonObject b) => Ok(new { positions = ex.Positions((int)b["accountId"]) }));
            app.MapPost("/api/Position/closeContract", (JsonObject b) =>
                ex.ClosePosition((int)b["accountId"], (string)b["contractId"], (int)b["size"]) is string error ? Error(error) : Ok());
            app.MapPost("/api/Order/searchOpen", (JsonObject b) => Ok(new { orders = ex.Orders((int)b["accountId"]).Where(o => o.Status == SyteNoServer.Exchange.Open) }));
            app.MapPost("/api/Order/search", (JsonObject b) => Ok(new
            {
                orders = ex.Orders((int)b["accountId"]).Where(o => o.CreationTimestamp >= (DateTime)b["startTimestamp"] && o.CreationTimestamp <= (DateTime)b["endTimestamp"]),
            }));
            app.MapPost("/api/Trade/search", (JsonObject b) => Ok(new
            {
                trades = ex.Trades((int)b["accountId"]).Where(t => t.CreationTimestamp >= (DateTime)b["startTimestamp"] && t.CreationTimestamp <= (DateTime)b["endTimestamp"]),
            }));
            app.MapPost("/api/Order/place", (OrderData order) => ex.Place(order) is var (id, error) && error == null ? Ok(new { orderId = id }) : Error(error));
            app.MapPost("/api/Order/modify", (JsonObject b) =>
                ex.Modify((int)b["accountId"], (long)b["orderId"], (int?)b["size"], (double?)b["limitPrice"], (double?)b["stopPrice"], (double?)b["trailPrice"]) is string error ? Error(error) : Ok());
            app.MapPost("/api/Order/cancel", (JsonObject b) => ex.Cancel((int)b["accountId"], (long)b["orderId"]) is string error ? Error(error) : Ok());
        }

        private static object Contract(ContractData c) => new { c.Id, c.Name, c.Description, c.TickSize, c.TickValue };

        /// <summary>The contract's bars from start to end, merged into bars of unitNumber units (seconds 1 to months 6), newest first.</summary>
        private static IResult Bars(MarketData data, ContractData contract, DateTime start, DateTime end, int unit, int unitNumber, int limit)
        {
            long span = unitNumber * (unit switch { 1 => TimeSpan.TicksPerSecond, 2 => TimeSpan.TicksPerMinute, 3 => TimeSpan.TicksPerHour, 4 => TimeSpan.TicksPerDay, _ => 0 });
            Func<DateTime, DateTime> barStart = unit switch
            {
                1 or 2 or 3 or 4 => t => new DateTime(t.Ticks - t.Ticks % span, DateTimeKind.Utc),
                5 => t => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7)),
                6 => t => new DateTime(t.Year, t.Month, 1, 0, 0, 0, DateTimeKind.Utc),
                _ => null,
            };
            if (barStart == null || unitNumber <= 0 || (span > 0 && span < data.BarSeconds * TimeSpan.TicksPerSecond))
                return Error("Unit not available");
            var bars = contract.Bars
                .Where(b => b.T >= start.ToUniversalTime() && b.T <= end.ToUniversalTime())
                .GroupBy(b => barStart(b.T))
                .Select(g => new { t = g.Key, o = g.First().O, h = g.Max(b => b.H), l = g.Min(b => b.L), c = g.Last().C, v = g.Sum(b => b.V) })
                .OrderByDescending(b => b.t)
                .Take(limit);
            return Ok(new { bars });
        }
    }
}
