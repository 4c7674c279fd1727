// Stand-in telephony back end: caller blacklists per tenant, and high-risk number patterns per
// tenant or for every tenant (system entries, stored without a tenant) (IBlacklistService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Blacklist;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class CallerBlacklistEntry : Record
{
    public string CallerNumber { get; set; }
    public string MatchType { get; set; }
    public string Reason { get; set; }
    public bool Enabled { get; set; }
}

public sealed class HighRiskEntry : Record
{
    public HighRiskBlacklistDto Settings { get; set; }
}

public sealed class BlacklistService(PbxStore store) : IBlacklistService
{
    public Task<GenericResponse<CreateCallerBlacklistResponse>> CreateCallerBlacklist(CreateCallerBlacklistRequest request, CallContext context = default)
    {
        var entry = store.Add(new CallerBlacklistEntry
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, CallerNumber = request.CallerNumber, MatchType = request.MatchType,
            Reason = request.Reason, Enabled = request.Enabled,
        }, "blacklist");
        return Reply.Ok(new CreateCallerBlacklistResponse
        {
            PbxBlacklistEntryId = entry.Id, PbxTenantId = entry.PbxTenantId, CallerNumber = entry.CallerNumber, MatchType = entry.MatchType,
            TenantCode = entry.TenantCode, CreatedAt = entry.CreatedAt, Success = true,
        });
    }

    public Task<GenericResponse<UpdateCallerBlacklistResponse>> UpdateCallerBlacklist(UpdateCallerBlacklistRequest request, CallContext context = default)
    {
        var entry = store.Find<CallerBlacklistEntry>(request.PbxBlacklistEntryId);
        if (entry == null)
            return Reply.NotFound<UpdateCallerBlacklistResponse>("Blacklist entry", request.PbxBlacklistEntryId);
        Reply.Apply(request, entry);
        entry.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateCallerBlacklistResponse
        {
            PbxBlacklistEntryId = entry.Id, PbxTenantId = entry.PbxTenantId, Success = true, UpdatedAt = entry.UpdatedAt.Value, Message = "Blacklist entry updated.",
        });
    }

    public Task<GenericResponse<GetCallerBlacklistResponse>> GetCallerBlacklist(GetCallerBlacklistRequest request, CallContext context = default)
    {
        var entry = store.Find<CallerBlacklistEntry>(request.PbxBlacklistEntryId);
        if (entry == null)
            return Reply.NotFound<GetCallerBlacklistResponse>("Blacklist entry", request.PbxBlacklistEntryId);
        return Reply.Ok(new GetCallerBlacklistResponse
        {
            PbxBlacklistEntryId = entry.Id, PbxTenantId = entry.PbxTenantId, CallerNumber = entry.CallerNumber, MatchType = entry.MatchType,
            Reason = entry.Reason, Enabled = entry.Enabled, TenantCode = entry.TenantCode, CreatedAt = entry.CreatedAt, UpdatedAt = entry.UpdatedAt, Success = true,
        });
    }

    public Task<GenericResponse<GetAllCallerBlacklistsResponse>> GetAllCallerBlacklists(GetAllCallerBlacklistsRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<CallerBlacklistEntry>(request.PbxTenantId, request.TenantCode), request.Page, request.PageSize);
        return Reply.Ok(new GetAllCallerBlacklistsResponse
        {
            Entries = items.Select(e => new CallerBlacklistDto
            {
                PbxBlacklistEntryId = e.Id, PbxTenantId = e.PbxTenantId, CallerNumber = e.CallerNumber, MatchType = e.MatchType, Reason = e.Reason,
                Enabled = e.Enabled, CreatedAt = e.CreatedAt.ToString("O"), UpdatedAt = e.UpdatedAt?.ToString("O"),
            }).ToList(),
            Total = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }

    public Task<GenericResponse<DeleteCallerBlacklistResponse>> DeleteCallerBlacklist(DeleteCallerBlacklistRequest request, CallContext context = default) =>
        store.Table<CallerBlacklistEntry>().TryRemove(request.PbxBlacklistEntryId ?? string.Empty, out var entry)
            ? Reply.Ok(new DeleteCallerBlacklistResponse { PbxBlacklistEntryId = entry.Id, PbxTenantId = entry.PbxTenantId, DeletedAt = DateTime.UtcNow, Success = true })
            : Reply.NotFound<DeleteCallerBlacklistResponse>("Blacklist entry", request.PbxBlacklistEntryId);

    public Task<GenericResponse<CreateHighRiskBlacklistResponse>> CreateHighRiskBlacklist(CreateHighRiskBlacklistRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.NumberPattern))
            return Reply.Fail<CreateHighRiskBlacklistResponse>("INVALID_INPUT", "A high-risk entry needs its number pattern.");
        var entry = store.Add(new HighRiskEntry { PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Settings = Reply.Apply(request, new HighRiskBlacklistDto()) }, "highrisk");
        entry.Settings.PbxBlacklistEntryId = entry.Id;
        entry.Settings.PbxTenantId = entry.PbxTenantId;
        entry.Settings.CreatedAt = entry.CreatedAt;
        return Reply.Ok(new CreateHighRiskBlacklistResponse { Entry = entry.Settings, Success = true });
    }

    public Task<GenericResponse<UpdateHighRiskBlacklistResponse>> UpdateHighRiskBlacklist(UpdateHighRiskBlacklistRequest request, CallContext context = default)
    {
        var entry = store.Find<HighRiskEntry>(request.PbxBlacklistEntryId);
        if (entry == null)
            return Reply.NotFound<UpdateHighRiskBlacklistResponse>("High-risk entry", request.PbxBlacklistEntryId);
        var tenant = entry.Settings.PbxTenantId;
        Reply.Apply(request, entry.Settings);
        entry.Settings.PbxTenantId = tenant;
        entry.Settings.UpdatedAt = entry.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateHighRiskBlacklistResponse { Entry = entry.Settings, Success = true });
    }

    public Task<GenericResponse<GetHighRiskBlacklistResponse>> GetHighRiskBlacklist(GetHighRiskBlacklistRequest request, CallContext context = default)
    {
        var entry = store.Find<HighRiskEntry>(request.PbxBlacklistEntryId);
        return entry == null
            ? Reply.NotFound<GetHighRiskBlacklistResponse>("High-risk entry", request.PbxBlacklistEntryId)
            : Reply.Ok(new GetHighRiskBlacklistResponse { Entry = entry.Settings });
    }

    /// <summary>The tenant's entries, and the system ones unless left out; an entry for both directions matches either.</summary>
    public Task<GenericResponse<GetAllHighRiskBlacklistsResponse>> GetAllHighRiskBlacklists(GetAllHighRiskBlacklistsRequest request, CallContext context = default)
    {
        var entries = store.Table<HighRiskEntry>().Values.OrderBy(e => e.CreatedAt).Select(e => e.Settings)
            .Where(e => e.PbxTenantId == null ? request.IncludeSystem : request.PbxTenantId == null || e.PbxTenantId == request.PbxTenantId)
            .Where(e => request.Direction == null || Reply.Is(e.Direction, request.Direction)
                || Reply.Is(e.Direction, "both"))
            .Where(e => request.Enabled == null || e.Enabled == request.Enabled);
        var (items, total) = Reply.Page(entries, request.Page, request.PageSize);
        return Reply.Ok(new GetAllHighRiskBlacklistsResponse { Entries = items, TotalCount = total, Page = request.Page, PageSize = request.PageSize }, total);
    }

    public Task<GenericResponse<DeleteHighRiskBlacklistResponse>> DeleteHighRiskBlacklist(DeleteHighRiskBlacklistRequest request, CallContext context = default) =>
        store.Table<HighRiskEntry>().TryRemove(request.PbxBlacklistEntryId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteHighRiskBlacklistResponse { PbxBlacklistEntryId = request.PbxBlacklistEntryId, Success = true })
            : Reply.NotFound<DeleteHighRiskBlacklistResponse>("High-risk entry", request.PbxBlacklistEntryId);
}
