// Stand-in for the trading platform's API: the platform's device id utility.
using System;
using TradingPlatform.BusinessLayer;

namespace Platform.Utils
{
    public static partial class Encryptor
    {
        /// <summary>A stable id of this machine and user (hash of their names).</summary>
        public static string UnicDeviceId { get; } = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(
            System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName)));
    }
}
