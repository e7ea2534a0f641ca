/*
 * Reports user connections and trades to an audit service that is reached through a gateway. A
 * UsersAuditManager first gets a bearer token, either from a client-credentials exchange with an
 * identity server whose address the gateway supplies or directly from the caller. It then asks the
 * gateway for the audit service's base address. Each send method builds a payload, posts it as
 * JSON through MakeRequestWithBody with that token, and throws with the service's error text when
 * the wrapped result reports failure. The token and the audit address are the state shared between
 * calls, and both constructors fill the address before returning.
 */
using IdentityModel.Client;
using Platform.Utils;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace UsersAudit
{
    /// <summary>
    /// Endpoint list returned by the gateway; its Audit value becomes the base address for the
    /// connection and trade posts.
    /// </summary>
    [DataContract]
    public class GatewayResponce
    {
        [DataMember(Name = "identity")]
        public string Identity { get; set; }
        [DataMember(Name = "audit")]
        public string Audit { get; set; }
    }

    /// <summary>
    /// Result envelope used by the gateway and the audit service; callers check IsSuccess and throw
    /// an exception carrying ErrorText when it is false.
    /// </summary>
    [DataContract]
    public class QOperationResultBase
    {
        [DataMember(Name = "errorText")]
        public string ErrorText { get; set; }
        [DataMember(Name = "isSuccess")]
        public bool IsSuccess { get; set; }
    }

    /// <summary>
    /// Adds the payload: a string identity-server address in Auth, a GatewayResponce in the
    /// endpoint lookup, and reply data for the connection and trade posts.
    /// </summary>
    [DataContract]
    public class QOperationResult<T> : QOperationResultBase
    {
        [DataMember(Name = "value")]
        public T Value { get; set; }
    }

    /// <summary>
    /// One trade row for the bulk import post. Because MakeRequestWithBody skips default values, a
    /// trade with fee 0 or pnl 0 is sent without those keys rather than with 0.
    /// </summary>
    [DataContract]
    public sealed class UserTradeInfoImport
    {
        [DataMember(Name = "tradeId")]
        public string tradeId { get; set; }
        [DataMember(Name = "date")]
        public string date { get; set; }
        [DataMember(Name = "symbolName")]
        public string symbolName { get; set; }
        [DataMember(Name = "accountName")]
        public string accountName { get; set; }
        [DataMember(Name = "price")]
        public double price { get; set; }
        [DataMember(Name = "quantity")]
        public double quantity { get; set; }
        [DataMember(Name = "side")]
        public string side { get; set; }
        [DataMember(Name = "pnl")]
        public double pnl { get; set; }
        [DataMember(Name = "grossPnl")]
        public double grossPnl { get; set; }
        [DataMember(Name = "fee")]
        public double fee { get; set; }
    }

    /// <summary>
    /// Reply data for connection and trade posts; the send methods deserialize it but act only on
    /// the envelope's IsSuccess.
    /// </summary>
    [DataContract]
    public sealed class UserAuditInfoResponceData
    {
        [DataMember(Name = "isAllowedToLogin")]
        public bool IsAllowedToLogin { get; set; }
    }

    /// <summary>
    /// Every call blocks until its HTTP work finishes, and each request uses its own HttpClient.
    /// </summary>
    public sealed class UsersAuditManager
    {
        private readonly string gatewayServerUrl;

        /// <summary>
        /// Bearer token attached to every post; set by Auth or by the token constructor.
        /// </summary>
        private string token;
        /// <summary>
        /// Base address from the gateway; the connection and trade posts use it, and the import
        /// post does not.
        /// </summary>
        private string auditEndpoint;

        public UsersAuditManager(string gatewayServerUrl, string clientId, string clientSecret)
        {
            this.gatewayServerUrl = gatewayServerUrl;

            // A failure at any step of the exchange throws, so construction aborts before the
            // endpoint lookup.
            Auth(clientId, clientSecret);
            InitializeUsersAuditEndpoint();
        }

        /// <summary>
        /// Uses a token obtained elsewhere and skips the credential exchange; the endpoint lookup
        /// still runs.
        /// </summary>
        public UsersAuditManager(string gatewayServerUrl, string token)
        {
            this.gatewayServerUrl = gatewayServerUrl;
            this.token = token;

            InitializeUsersAuditEndpoint();
        }

        /// <summary>
        /// UserType is "REAL" when isLive is true and "DEMO" otherwise; a 404 on this path is
        /// retried on the audit path inside MakeRequestWithBody.
        /// </summary>
        public void SendUserInfo(string userName, bool isLive, string brandName, CancellationToken cancellationToken)
        {
            var api = new Uri(this.auditEndpoint);
            var userInfo = new UserAuditInfo
            {
                DeviceId = Encryptor.UnicDeviceId,
                ConnectionTime = Core.Instance.TimeUtils.DateTimeUtcNow,
                UserType = isLive ? "REAL" : "DEMO",
                UserId = userName,
                BrandName = brandName
            };

            var response = MakeRequestWithBody<UserAuditInfo, QOperationResult<UserAuditInfoResponceData>>(api, "/api/v1/connections", this.token, userInfo, cancellationToken);
            if (!response.IsSuccess)
                throw new Exception(response.ErrorText);
        }

        public void SendTradeInfo(string userName, bool isLive, double quantity, CancellationToken cancellationToken)
        {
            var api = new Uri(this.auditEndpoint);
            var userInfo = new UserTradeInfo
            {
                DeviceId = Encryptor.UnicDeviceId,
                ConnectionTime = Core.Instance.TimeUtils.DateTimeUtcNow,
                UserType = isLive ? "REAL" : "DEMO",
                UserId = userName,
                Quantity = quantity
            };

            var response = MakeRequestWithBody<UserTradeInfo, QOperationResult<UserAuditInfoResponceData>>(api, "/api/v1/trades", this.token, userInfo, cancellationToken);
            if (!response.IsSuccess)
                throw new Exception(response.ErrorText);
        }

        /// <summary>
        /// Bulk import goes to a fixed base address instead of auditEndpoint, using the same token,
        /// and expects an envelope with no value.
        /// </summary>
        public void SendTradeInfo(UserTradeInfoImport[] trades, CancellationToken cancellationToken)
        {
            var api = new Uri("https://tradelog-api.example");
            var response = MakeRequestWithBody<UserTradeInfoImport[], QOperationResultBase>(api, "/api/v1/import", this.token, trades, cancellationToken);
            if (!response.IsSuccess)
                throw new Exception(response.ErrorText);
        }

        /// <summary>
        /// Three chained calls: the gateway returns the identity server address, that server's
        /// discovery document gives the token endpoint, and a client-credentials request there for
        /// both scopes gives the access token.
        /// </summary>
        private void Auth(string clientId, string clientSecret)
        {
            var builder = new UriBuilder(this.gatewayServerUrl)
            {
                Path = "api/v1/gateway/identity_endpoint"
            };

            using (var client = new HttpClient())
            {
                var response = client.GetAsync(builder.Uri).Result;
                if (!response.IsSuccessStatusCode)
                    throw new Exception(response.ReasonPhrase);

                var identityEndpointResult = response.Content.ReadFromJsonAsync<QOperationResult<string>>().Result;
                if (!identityEndpointResult.IsSuccess)
                    throw new Exception(identityEndpointResult.ErrorText);

                var identityEndpoint = identityEndpointResult.Value;
                var discovery = client.GetDiscoveryDocumentAsync(identityEndpoint).Result;
                if (discovery.IsError)
                    throw new Exception(discovery.Error);

                var request = new ClientCredentialsTokenRequest
                {
                    Address = discovery.TokenEndpoint,
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    Scope = "GatewayService UserAuditService"
                };

                var tokenResponse = client.RequestClientCredentialsTokenAsync(request).Result;
                if (tokenResponse.IsError)
                    throw new Exception(tokenResponse.Error);

                this.token = tokenResponse.AccessToken;
            }
        }

        /// <summary>
        /// Sends a GET without a token; UriBuilder replaces any path in the gateway URL with the
        /// endpoints path and keeps the scheme, host and port.
        /// </summary>
        private void InitializeUsersAuditEndpoint()
        {
            var builder = new UriBuilder(this.gatewayServerUrl)
            {
                Path = "api/v1/gateway/get_endpoints"
            };

            using (var client = new HttpClient())
            {
                var response = client.GetAsync(builder.Uri).Result;
                if (!response.IsSuccessStatusCode)
                    throw new Exception(response.ReasonPhrase);

                var endpointsResult = response.Content.ReadFromJsonAsync<QOperationResult<GatewayResponce>>().Result;
                if (!endpointsResult.IsSuccess)
                    throw new Exception(endpointsResult.ErrorText);

                this.auditEndpoint = endpointsResult.Value.Audit;
            }
        }

        /// <summary>
        /// Replaces any path in baseUrl with path, posts requestParams as JSON with apiKey as the
        /// bearer token, and deserializes a success reply as R. Null, zero and false members are
        /// left out of the body.
        /// </summary>
        private static R MakeRequestWithBody<T, R>(Uri baseUrl, string path, string apiKey, T requestParams, CancellationToken cancellationToken)
        {
            var builder = new UriBuilder(baseUrl)
            {
                Path = path
            };

            using (var client = new HttpClient())
            {
                client.SetBearerToken(apiKey);
                var request = new HttpRequestMessage(HttpMethod.Post, builder.Uri)
                {
                    Content = JsonContent.Create(requestParams, options: new JsonSerializerOptions()
                    {
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault
                    }),
                };

                var response = client.Send(request, cancellationToken);
                if (!response.IsSuccessStatusCode)
                {
                    // A 404 on the connections path is retried once on /api/v1/audit. The retry's
                    // path no longer matches this test, so a second 404 falls through to the
                    // throw.
                    if (response.StatusCode == HttpStatusCode.NotFound
                        && path == "/api/v1/connections")
                    {
                        return MakeRequestWithBody<T, R>(baseUrl, "/api/v1/audit", apiKey, requestParams, cancellationToken);
                    }

                    // ReasonPhrase can be null, so the status name, for example BadRequest, is
                    // used instead.
                    throw new Exception(response.ReasonPhrase ?? response.StatusCode.ToString());
                }

                return response.Content.ReadFromJsonAsync<R>(cancellationToken).Result;
            }
        }
    }
}
