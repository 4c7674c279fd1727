// Stand-in telephony back end: RocketCell number preferences per msisdn and mappings per
// destination (IRocketCellService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RocketCell;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class RocketCellService(PbxStore store) : IRocketCellService
{
    private System.Collections.Concurrent.ConcurrentDictionary<string, RocketCellOverrideDto> Overrides => store.Table<RocketCellOverrideDto>();

    private System.Collections.Concurrent.ConcurrentDictionary<string, RocketCellMappingDto> Mappings => store.Table<RocketCellMappingDto>();

    public Task<GenericResponse<UpdateOverrideResponse>> CreateOverride(UpdateOverrideRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.Trunk))
            return Reply.Fail<UpdateOverrideResponse>("INVALID_INPUT", "A number preference needs its trunk.");
        var preference = new RocketCellOverrideDto { Msisdn = request.Msisdn, Trunk = request.Trunk };
        return Overrides.TryAdd(request.Msisdn, preference)
            ? Reply.Ok(new UpdateOverrideResponse { Msisdn = request.Msisdn, Success = true, Override = preference })
            : Reply.Fail<UpdateOverrideResponse>("OVERRIDE_EXISTS", $"Msisdn '{request.Msisdn}' already has a number preference.");
    }

    public Task<GenericResponse<UpdateOverrideResponse>> UpdateOverride(UpdateOverrideRequest request, CallContext context = default)
    {
        if (!Overrides.TryGetValue(request.Msisdn, out var preference))
            return Reply.NotFound<UpdateOverrideResponse>("Number preference", request.Msisdn);
        preference.Trunk = string.IsNullOrWhiteSpace(request.Trunk) ? preference.Trunk : request.Trunk;
        return Reply.Ok(new UpdateOverrideResponse { Msisdn = request.Msisdn, Success = true, Override = preference });
    }

    public Task<GenericResponse<UpdateOverrideResponse>> DeleteOverride(GetRocketCellOverrideRequest request, CallContext context = default) =>
        Overrides.TryRemove(request.Msisdn, out _)
            ? Reply.Ok(new UpdateOverrideResponse { Msisdn = request.Msisdn, Success = true })
            : Reply.NotFound<UpdateOverrideResponse>("Number preference", request.Msisdn);

    public Task<GenericResponse<RocketCellOverrideDto>> GetOverride(GetRocketCellOverrideRequest request, CallContext context = default) =>
        Overrides.TryGetValue(request.Msisdn, out var preference) ? Reply.Ok(preference) : Reply.NotFound<RocketCellOverrideDto>("Number preference", request.Msisdn);

    public Task<GenericResponse<RocketCellMappingDto>> GetMapping(GetRocketCellMappingRequest request, CallContext context = default) =>
        Mappings.TryGetValue(request.Destination, out var mapping) ? Reply.Ok(mapping) : Reply.NotFound<RocketCellMappingDto>("Mapping", request.Destination);

    /// <summary>Sets the destination's route, making its mapping when it has none.</summary>
    public Task<GenericResponse<RocketCellMappingDto>> UpdateMapping(UpdateRocketCellMappingRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.Route))
            return Reply.Fail<RocketCellMappingDto>("INVALID_INPUT", "A mapping needs its route.");
        var mapping = Mappings.AddOrUpdate(request.Destination, destination => new RocketCellMappingDto { Destination = destination, Route = request.Route },
            (_, existing) => { existing.Route = request.Route; return existing; });
        return Reply.Ok(mapping);
    }
}
