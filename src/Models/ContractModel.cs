using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.Json;
using ProtoBuf.Meta;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Configures the default protobuf model for the module's contracts, on both ends of a call, before
/// the first message is serialized.
/// </summary>
internal static class ContractModel
{
    [ModuleInitializer]
    internal static void Configure()
    {
        var model = RuntimeTypeModel.Default;
        // A DateTime keeps its kind (UTC) on the wire, so that neither end reads it as local time.
        model.IncludeDateTimeKind = true;
        var contracts = typeof(ContractModel).Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract
            && !type.ContainsGenericParameters && type.IsDefined(typeof(DataContractAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null);
        foreach (var type in contracts)
        {
            // Protobuf has no type for object values (FlowStep's and the step requests' arguments):
            // a contract that holds them travels as its JSON text.
            if (type.GetProperties().Any(property => property.PropertyType == typeof(Dictionary<string, object>)))
            {
                model.Add(type, false).SetSurrogate(typeof(JsonSurrogate<>).MakeGenericType(type));
                continue;
            }

            // Protobuf leaves out a value equal to the member's default, taken as zero. A member that a
            // new contract starts at another value (CreateFlows = true, Priority = 10, ...) gets that
            // value as its default, so that false or zero is sent and is not read back as the start value.
            var fresh = Activator.CreateInstance(type);
            foreach (var member in model.Add(type, true).GetFields())
            {
                if (member.Member is PropertyInfo { PropertyType.IsValueType: true } property
                    && property.GetValue(fresh) is { } start && !start.Equals(Activator.CreateInstance(property.PropertyType)))
                {
                    member.DefaultValue = start;
                }
            }
        }
    }
}

/// <summary>Wire form of a contract that protobuf cannot map: its JSON text.</summary>
[DataContract]
public class JsonSurrogate<T>
{
    [DataMember(Order = 1)]
    public string Json { get; set; } = string.Empty;

    public static implicit operator JsonSurrogate<T>(T value) =>
        value == null ? null : new JsonSurrogate<T> { Json = JsonSerializer.Serialize(value) };

    public static implicit operator T(JsonSurrogate<T> surrogate) =>
        surrogate == null ? default : JsonSerializer.Deserialize<T>(surrogate.Json);
}
