// Stand-in telephony back end: the PBX facts that no endpoint creates, read from the JSON file
// that the setting PbxState names (no setting or no file: none).
using System.Text.Json;
using cyvitix.telephony.contract.Models.FlowBuilder;

namespace TelephonyBackend;

public sealed class PbxState
{
    /// <summary>The step applications the PBX offers.</summary>
    public List<FlowApplicationDto> Applications { get; set; } = [];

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
