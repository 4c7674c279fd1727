// Stand-in telephony back end: dialplan short codes (IShortCodeMappingService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.ShortCode;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class ShortCodeMapping : Record
{
    public string ShortCode { get; set; }
    public string TargetType { get; set; }
    public string TargetId { get; set; }

    public ShortCodeMappingDto ToDto() => new()
    {
        PbxMappingId = Id, PbxTenantId = PbxTenantId, ShortCode = ShortCode, TargetType = TargetType, TargetId = TargetId, CreatedAt = CreatedAt,
    };
}

public sealed class ShortCodeMappingService(PbxStore store) : IShortCodeMappingService
{
    public Task<GenericResponse<GetAllShortCodeMappingsResponse>> GetAllShortCodeMappings(GetAllShortCodeMappingsRequest request, CallContext context = default)
    {
        var mappings = store.OfTenant<ShortCodeMapping>(request.PbxTenantId)
            .Where(m => request.ShortCode == null || m.ShortCode == request.ShortCode)
            .Where(m => request.TargetType == null || Reply.Is(m.TargetType, request.TargetType))
            .Where(m => request.TargetId == null || m.TargetId == request.TargetId);
        var (items, total) = Reply.Page(mappings, request.Page, request.PageSize);
        return Reply.Ok(new GetAllShortCodeMappingsResponse
        {
            Mappings = items.Select(m => m.ToDto()).ToList(), TotalCount = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }

    /// <summary>A short code reaches one target: a code the tenant already maps is refused.</summary>
    public Task<GenericResponse<CreateShortCodeMappingResponse>> CreateShortCodeMapping(CreateShortCodeMappingRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.ShortCode) || string.IsNullOrWhiteSpace(request.TargetType))
            return Reply.Fail<CreateShortCodeMappingResponse>("INVALID_INPUT", "A short code and its target type are required.");
        if (store.OfTenant<ShortCodeMapping>(request.PbxTenantId).Any(m => m.ShortCode == request.ShortCode))
            return Reply.Fail<CreateShortCodeMappingResponse>("SHORT_CODE_EXISTS", $"Short code '{request.ShortCode}' is already mapped.");
        var mapping = store.Add(new ShortCodeMapping
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, ShortCode = request.ShortCode, TargetType = request.TargetType,
            TargetId = request.TargetId,
        }, "shortcode");
        return Reply.Ok(new CreateShortCodeMappingResponse { Mapping = mapping.ToDto(), Success = true });
    }

    public Task<GenericResponse<DeleteShortCodeMappingResponse>> DeleteShortCodeMapping(DeleteShortCodeMappingRequest request, CallContext context = default) =>
        store.Table<ShortCodeMapping>().TryRemove(request.PbxMappingId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteShortCodeMappingResponse { PbxMappingId = request.PbxMappingId, Success = true })
            : Reply.NotFound<DeleteShortCodeMappingResponse>("Short code mapping", request.PbxMappingId);
}
