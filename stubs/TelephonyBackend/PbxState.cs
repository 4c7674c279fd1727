// Stand-in telephony back end: the PBX facts that no endpoint creates, read from the JSON file
// that the setting PbxState names (no setting or no file: none).
using System.Text.Json;
using cyvitix.telephony.contract.Models.Cdr;
using cyvitix.telephony.contract.Models.FlowBuilder;
using cyvitix.telephony.contract.Models.Presence;
using cyvitix.telephony.contract.Models.Queue;
using cyvitix.telephony.contract.Models.Supervisor;

namespace TelephonyBackend;

public sealed class PbxState
{
    /// <summary>The step applications the PBX offers.</summary>
    public List<FlowApplicationDto> Applications { get; set; } = [];

    /// <summary>Registration and call state by extension number; an extension not listed has none.</summary>
    public List<ExtensionPresenceDto> Presence { get; set; } = [];

    /// <summary>The callers waiting in each queue, by queue name.</summary>
    public Dictionary<string, List<QueueCallerDto>> QueueCallers { get; set; } = [];

    /// <summary>The call detail records of finished calls.</summary>
    public List<CdrDto> CallRecords { get; set; } = [];

    /// <summary>The calls in progress; a terminated call leaves the list.</summary>
    public List<ActiveCallDto> ActiveCalls { get; set; } = [];

    public ExtensionPresenceDto PresenceOf(string extensionNumber) => Presence.FirstOrDefault(p => p.Extension == extensionNumber);

    public static PbxState Load(IConfiguration configuration, IHostEnvironment environment)
    {
        var path = configuration["PbxState"];
        if (string.IsNullOrEmpty(path))
            return new PbxState();
        path = Path.Combine(environment.ContentRootPath, path);
        return File.Exists(path)
            ? JsonSerializer.Deserialize<PbxState>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))
            : new PbxState();
    }
}
