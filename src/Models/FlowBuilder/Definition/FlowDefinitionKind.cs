/*
 * Names the kinds of flow definition, marked as a data contract with every member tagged so
 * serializers carry each one.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition
{
    [DataContract]
    public enum FlowDefinitionKind
    {
        [EnumMember]
        Linear = 0,
        [EnumMember]
        TimeRouted = 1,
        [EnumMember]
        IvrRouted = 2,
        [EnumMember]
        QueueWrapper = 3,
    }
}
