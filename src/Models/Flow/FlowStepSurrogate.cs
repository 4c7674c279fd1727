using System.Runtime.Serialization;
using System.Text.Json;

namespace cyvitix.telephony.contract.Models.Flow
{
    /// <summary>
    /// Wire form of <see cref="FlowStep"/>: protobuf has no type for its object-valued arguments, so
    /// each argument travels as its JSON text and arrives as a <see cref="JsonElement"/>.
    /// </summary>
    [DataContract]
    public class FlowStepSurrogate
    {
        [DataMember(Order = 1)]
        public string Application { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public Dictionary<string, string> Arguments { get; set; } = new();

        public static implicit operator FlowStepSurrogate(FlowStep step) => step == null ? null : new FlowStepSurrogate
        {
            Application = step.Application,
            Arguments = step.Arguments?.ToDictionary(a => a.Key, a => JsonSerializer.Serialize(a.Value)) ?? new(),
        };

        public static implicit operator FlowStep(FlowStepSurrogate surrogate) => surrogate == null ? null : new FlowStep
        {
            Application = surrogate.Application,
            Arguments = surrogate.Arguments.ToDictionary(a => a.Key, a => (object)JsonSerializer.Deserialize<JsonElement>(a.Value)),
        };
    }
}
