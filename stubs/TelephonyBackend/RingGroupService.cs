// Stand-in telephony back end: ring groups, whose members are users (IRingGroupService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RingGroup;
using cyvitix.telephony.contract.Models.RingGroupMember;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class RingGroup : Record
{
    public RingGroupDto Settings { get; set; }
    public List<RingGroupMemberDto> Members { get; set; } = [];

    public override IEnumerable<string> References => [Settings.MohClassId, Settings.FailoverFlowId];

    public RingGroupDto ToDto()
    {
        Settings.MembersCount = Members.Count;
        return Settings;
    }
}

public sealed class RingGroupService(PbxStore store) : IRingGroupService
{
    private RingGroupMemberDto NewMember(RingGroup group, string userId, int? priority, bool? enabled) => new()
    {
        PbxMemberId = store.NewId("member"), PbxRingGroupId = group.Id, PbxUserId = userId, Priority = priority ?? group.Members.Count + 1,
        Enabled = enabled ?? true,
    };

    /// <summary>The user ids that are not stored users.</summary>
    private string Unknown(IEnumerable<string> userIds) => string.Join(",", userIds.Where(id => store.Find<PbxUser>(id) == null));

    public Task<GenericResponse<CreateRingGroupResponse>> CreateRingGroup(CreateRingGroupRequest request, CallContext context = default)
    {
        var inputs = request.RingGroupMembers ?? [];
        if (Unknown(inputs.Select(m => m.PbxUserId)) is { Length: > 0 } unknown)
            return Reply.NotFound<CreateRingGroupResponse>("User", unknown);
        var group = store.Add(new RingGroup
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Settings = Reply.Apply(request.RingGroup, new RingGroupDto { Enabled = true }),
        }, "ringgroup");
        group.Settings.PbxRingGroupId = group.Id;
        group.Settings.PbxTenantId = group.PbxTenantId;
        group.Settings.CreatedAt = group.CreatedAt;
        foreach (var input in inputs)
            group.Members.Add(NewMember(group, input.PbxUserId, input.Priority, input.Enabled));
        return Reply.Ok(new CreateRingGroupResponse { RingGroup = group.ToDto(), Members = group.Members, Success = true });
    }

    public Task<GenericResponse<UpdateRingGroupResponse>> UpdateRingGroup(UpdateRingGroupRequest request, CallContext context = default)
    {
        var group = store.Find<RingGroup>(request.PbxRingGroupId);
        if (group == null)
            return Reply.NotFound<UpdateRingGroupResponse>("Ring group", request.PbxRingGroupId);
        if (request.Members != null && Unknown(request.Members.Select(m => m.PbxUserId)) is { Length: > 0 } unknown)
            return Reply.NotFound<UpdateRingGroupResponse>("User", unknown);
        Reply.Apply(request, group.Settings);
        if (request.Members != null)
        {
            group.Members = [];
            foreach (var input in request.Members)
                group.Members.Add(NewMember(group, input.PbxUserId, input.Priority, input.Enabled));
        }

        group.Settings.UpdatedAt = group.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateRingGroupResponse { RingGroup = group.ToDto(), Success = true });
    }

    public Task<GenericResponse<GetRingGroupResponse>> GetRingGroup(GetRingGroupRequest request, CallContext context = default)
    {
        var group = store.Find<RingGroup>(request.PbxRingGroupId);
        return group == null ? Reply.NotFound<GetRingGroupResponse>("Ring group", request.PbxRingGroupId) : Reply.Ok(new GetRingGroupResponse { RingGroup = group.ToDto() });
    }

    /// <summary>Search looks in the name and description; the short code is the group's.</summary>
    public Task<GenericResponse<GetAllRingGroupsResponse>> GetAllRingGroups(GetAllRingGroupsRequest request, CallContext context = default)
    {
        var groups = store.OfTenant<RingGroup>(request.PbxTenantId)
            .Where(g => request.Enabled == null || (g.Settings.Enabled ?? true) == request.Enabled)
            .Where(g => Reply.Matches(request.Search, g.Settings.Name, g.Settings.Description))
            .Where(g => request.ShortCode == null || g.Settings.ShortCode == request.ShortCode)
            .Where(g => request.Ids == null || request.Ids.Contains(g.Id));
        var (items, total) = Reply.Page(groups, request.Page, request.PageSize);
        return Reply.Ok(new GetAllRingGroupsResponse { RingGroups = items.Select(g => g.ToDto()).ToList(), TotalCount = total }, total);
    }

    public Task<GenericResponse<DeleteRingGroupResponse>> DeleteRingGroup(DeleteRingGroupRequest request, CallContext context = default) =>
        store.Table<RingGroup>().TryRemove(request.PbxRingGroupId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteRingGroupResponse { Success = true })
            : Reply.NotFound<DeleteRingGroupResponse>("Ring group", request.PbxRingGroupId);

    public Task<GenericResponse<ListRingGroupMembersResponse>> ListRingGroupMembers(ListRingGroupMembersRequest request, CallContext context = default)
    {
        var group = store.Find<RingGroup>(request.PbxRingGroupId);
        if (group == null)
            return Reply.NotFound<ListRingGroupMembersResponse>("Ring group", request.PbxRingGroupId);
        var members = group.Members.OrderBy(m => m.Priority).ToList();
        return Reply.Ok(new ListRingGroupMembersResponse { Members = members, TotalCount = members.Count }, members.Count);
    }

    public Task<GenericResponse<AddRingGroupMemberResponse>> AddRingGroupMember(AddRingGroupMemberRequest request, CallContext context = default)
    {
        var group = store.Find<RingGroup>(request.PbxRingGroupId);
        if (group == null)
            return Reply.NotFound<AddRingGroupMemberResponse>("Ring group", request.PbxRingGroupId);
        if (store.Find<PbxUser>(request.PbxUserId) == null)
            return Reply.NotFound<AddRingGroupMemberResponse>("User", request.PbxUserId);
        var member = NewMember(group, request.PbxUserId, request.Priority, request.Enabled);
        group.Members.Add(member);
        return Reply.Ok(new AddRingGroupMemberResponse { Member = member, Success = true });
    }
}
