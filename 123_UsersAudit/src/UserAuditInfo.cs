/*
 * Carries one login as a data contract: a data contract serializer writes and reads each property
 * under the lower camel-case name in its DataMember attribute, so renaming a property leaves the
 * wire name unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace UsersAudit
{
    /// <summary>A login reported to the audit service.</summary>
    [DataContract]
    public sealed class UserAuditInfo
    {
        [DataMember(Name = "deviceId")]
        public string DeviceId { get; set; }
        [DataMember(Name = "connectionTime")]
        public DateTime ConnectionTime { get; set; }
        [DataMember(Name = "userType")]
        public string UserType { get; set; }
        [DataMember(Name = "userId")]
        public string UserId { get; set; }
        [DataMember(Name = "brandName")]
        public string BrandName { get; set; }
    }
}
