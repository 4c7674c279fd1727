using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ProtoBuf.Meta;
using cyvitix.telephony.contract.Models.Flow;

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

        // Protobuf leaves out a value equal to the member's default, taken as zero. A member that a
        // new contract starts at another value (CreateFlows = true, Priority = 10, ...) gets that
        // value as its default, so that false or zero is sent and is not read back as the start value.
        var contracts = typeof(ContractModel).Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract
            && !type.ContainsGenericParameters && type.IsDefined(typeof(DataContractAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null && type != typeof(FlowStep));
        foreach (var type in contracts)
        {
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

        // FlowStep's object-valued arguments have no protobuf type: FlowStep travels as its surrogate.
        model.Add(typeof(FlowStep), false).SetSurrogate(typeof(FlowStepSurrogate));
    }
}
