using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition
{
    /// <summary>
    /// UAM scope type a flow or definition belongs to (Security, Role, or User). Entries must keep
    /// their numbers.
    /// </summary>
    [DataContract]
    public enum FlowDefinitionUamRefType
    {
        [EnumMember]
        Security = 0,
        [EnumMember]
        Role = 1,
        [EnumMember]
        User = 2,
    }
}
