// Stand-in for the vendor's audit gateway: it tells its identity and audit addresses (itself), hands a bearer
// token to any client (client credentials; it is no sign-in service), and keeps the logins and trades reported
// with a token it handed out.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace UsersAuditGateway
{
    public static class AuditGateway
    {
        /// <summary>Runs the gateway: UsersAuditGateway [url] (default http://127.0.0.1:0).</summary>
        public static int Main(string[] args)
        {
            var (app, _) = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:0");
            Console.WriteLine("Listening on " + app.Urls.First());
            app.WaitForShutdown();
            return 0;
        }

        /// <summary>Starts the gateway; the queue receives each reported login or trade (path and body) as it comes.</summary>
        public static (WebApplication App, ConcurrentQueue<(string Path, JsonObject Body)> Reports) Start(string url = "http://127.0.0.1:0")
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var tokens = new ConcurrentDictionary<string, string>();
            var reports = new ConcurrentQueue<(string, JsonObject)>();
            string Self(HttpRequest r) => $"{r.Scheme}://{r.Host}";

            app.MapGet("/api/v1/gateway/identity_endpoint", (HttpRequest r) => Results.Json(new { isSuccess = true, value = Self(r) }));
            app.MapGet("/api/v1/gateway/get_endpoints", (HttpRequest r) => Results.Json(new { isSuccess = true, value = new { identity = Self(r), audit = Self(r) } }));
            app.MapGet("/.well-known/openid-configuration", (HttpRequest r) => Results.Json(new
            {
                issuer = Self(r),
                token_endpoint = Self(r) + "/connect/token",
                jwks_uri = Self(r) + "/.well-known/jwks",
                grant_types_supported = new[] { "client_credentials" },
            }));
            app.MapGet("/.well-known/jwks", () => Results.Json(new { keys = Array.Empty<object>() }));
            app.MapPost("/connect/token", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                // The client id comes in the form or in a Basic authorization header (id:secret).
                string basic = r.Headers.Authorization.ToString();
                string clientId = basic.StartsWith("Basic ")
                    ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6))).Split(':')[0]
                    : (string)form["client_id"];
                if (form["grant_type"] != "client_credentials" || string.IsNullOrEmpty(clientId))
                    return Results.Json(new { error = "invalid_client" }, statusCode: 400);
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = clientId;
                return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600, scope = (string)form["scope"] });
            });
            foreach (string path in new[] { "/api/v1/connections", "/api/v1/trades" })
            {
                app.MapPost(path, (HttpRequest r, JsonObject body) =>
                {
                    if (!tokens.ContainsKey(r.Headers.Authorization.ToString().Replace("Bearer ", "")))
                        return Results.Json(new { isSuccess = false, errorText = "Unauthorized" }, statusCode: 401);
                    reports.Enqueue((path, body));
                    return Results.Json(new { isSuccess = true, value = new { isAllowedToLogin = true } });
                });
            }
            app.StartAsync().GetAwaiter().GetResult();
            return (app, reports);
        }
    }
}
