/*
 * Holds compile-time constants shared by the connector: display names for the vendor and
 * connections, keys for the login parameters, fixed exchange and asset identifiers, and names of
 * particular servers.
 */
using System.Reflection;

namespace SyteNo
{
    [Obfuscation(Exclude = true)]
    internal class IxtaRoConst
    {
        public const string VENDOR_NAME = "IxtaRo";

        public const string VISUAL_CONNECTION_NAME = "IxtaRo";

        public const string PARAMETER_USERNAME = "Username";

        public const string PARAMETER_PASSWORD = "Password";

        public const string PARAMETER_SERVER = "Server";

        public const string EXCHANGE_ID = "CME";

        public const string ASSET_ID = "USD";

        /// <summary>
        /// As const fields, these values are copied into calling code at compile time.
        /// </summary>
        public const int GET_ORDERS_REPORTS_ID = 0;


        // Servers
        public const string LORBEZAX_SERVER_NAME = "LorbezaX";

        public const string ZENVOMEX_SERVER_NAME = "ZenvoMex";

        /// <summary>
        /// Shown as the connection name when the ZenvoMex server is used.
        /// </summary>
        public const string ZENVOMEX_VISUAL_CONNECTION_NAME = "ZenvoMex (IxtaRo)";

        public const string TELVIFEN_BRAND_NAME = "Telvifen";

    }
    
}
