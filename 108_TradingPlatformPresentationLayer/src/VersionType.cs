using System.Runtime.Serialization;

namespace TradingPlatform.PresentationLayer
{
    /// <summary>
    /// Specifies the type of the version.
    /// </summary>
    [DataContract(Name = "versionType")]
    public enum VersionType
    {
        /// <summary>
        /// EnumMember without a Value serializes by member name, so renaming Stable or Beta changes
        /// the data contract.
        /// </summary>
        [EnumMember]
        Stable,
        [EnumMember]
        Beta,
    }
}
