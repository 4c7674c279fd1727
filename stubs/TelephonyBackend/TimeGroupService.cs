// Stand-in telephony back end: time groups (ITimeGroupService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Enums;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.TimeGroup;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class TimeGroup : Record
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Type { get; set; }
    public bool Enabled { get; set; }
    public List<DaySchedule> DaySchedules { get; set; } = [];
    public List<TimeRule> Rules { get; set; } = [];
}

public sealed class TimeGroupService(PbxStore store) : ITimeGroupService
{
    public Task<GenericResponse<CreateTimeGroupResponse>> CreateTimeGroup(CreateTimeGroupRequest request, CallContext context = default)
    {
        var group = store.Add(new TimeGroup
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Name = request.Name, Description = request.Description,
            Type = request.TimeGroupType, Enabled = request.Enabled, DaySchedules = request.DaySchedules ?? [], Rules = request.Rules ?? [],
        }, "timegroup");
        return Reply.Ok(new CreateTimeGroupResponse
        {
            PbxTimeGroupId = group.Id, PbxTenantId = group.PbxTenantId, Name = group.Name, TimeGroupType = group.Type,
            TenantCode = group.TenantCode, CreatedAt = group.CreatedAt, Success = true,
        });
    }

    public Task<GenericResponse<UpdateTimeGroupResponse>> UpdateTimeGroup(UpdateTimeGroupRequest request, CallContext context = default)
    {
        var group = store.Find<TimeGroup>(request.PbxTimeGroupId);
        if (group == null)
            return Reply.NotFound<UpdateTimeGroupResponse>("Time group", request.PbxTimeGroupId);
        group.Name = request.Name ?? group.Name;
        group.Description = request.Description ?? group.Description;
        group.Enabled = request.Enabled ?? group.Enabled;
        group.DaySchedules = request.DaySchedules ?? group.DaySchedules;
        group.Rules = request.Rules ?? group.Rules;
        group.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateTimeGroupResponse
        {
            PbxTimeGroupId = group.Id, PbxTenantId = group.PbxTenantId, Success = true, UpdatedAt = group.UpdatedAt.Value, Message = "Time group updated.",
        });
    }

    public Task<GenericResponse<GetTimeGroupResponse>> GetTimeGroup(GetTimeGroupRequest request, CallContext context = default)
    {
        var group = store.Find<TimeGroup>(request.PbxTimeGroupId);
        if (group == null)
            return Reply.NotFound<GetTimeGroupResponse>("Time group", request.PbxTimeGroupId);
        return Reply.Ok(new GetTimeGroupResponse
        {
            PbxTimeGroupId = group.Id, PbxTenantId = group.PbxTenantId, Name = group.Name, Description = group.Description,
            TenantCode = group.TenantCode, TimeGroupType = Enum.TryParse<TimeGroupType>(group.Type, true, out var type) ? type : null,
            Enabled = group.Enabled, Rules = group.Rules, DaySchedules = group.DaySchedules, CreatedAt = group.CreatedAt,
            UpdatedAt = group.UpdatedAt, Success = true,
        });
    }

    public Task<GenericResponse<DeleteTimeGroupResponse>> DeleteTimeGroup(DeleteTimeGroupRequest request, CallContext context = default)
    {
        var group = store.Find<TimeGroup>(request.PbxTimeGroupId);
        if (group == null)
            return Reply.NotFound<DeleteTimeGroupResponse>("Time group", request.PbxTimeGroupId);
        if (store.IsInUse(group.Id))
            return Reply.InUse<DeleteTimeGroupResponse>("Time group", group.Id);
        store.Table<TimeGroup>().TryRemove(group.Id, out _);
        return Reply.Ok(new DeleteTimeGroupResponse { PbxTimeGroupId = group.Id, PbxTenantId = group.PbxTenantId, DeletedAt = DateTime.UtcNow, Success = true });
    }

    public Task<GenericResponse<GetAllTimeGroupsResponse>> GetAllTimeGroups(GetAllTimeGroupsRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<TimeGroup>(request.PbxTenantId, request.TenantCode), request.Page, request.PageSize);
        return Reply.Ok(new GetAllTimeGroupsResponse
        {
            TimeGroups = items.Select(g => new TimeGroupDto
            {
                PbxTimeGroupId = g.Id, PbxTenantId = g.PbxTenantId, Name = g.Name, Description = g.Description,
                Timezone = TelephonyService.FindTenant(store, g.PbxTenantId)?.Timezone, Rules = g.Rules, DaySchedules = g.DaySchedules,
                Enabled = g.Enabled, CreatedAt = g.CreatedAt.ToString("O"), UpdatedAt = g.UpdatedAt?.ToString("O"),
            }).ToList(),
            Total = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }
}
