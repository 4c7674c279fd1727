// Stand-in telephony back end: queues, whose members are users' extensions (IQueueService); live
// figures come from the store and the PBX state file. The stand-in takes a queue's name as the
// UAM team it serves: one queue a team.
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Queue;
using cyvitix.telephony.contract.Models.QueueMember;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class QueueMember
{
    public string Id { get; set; }
    public string UserId { get; set; }
    public string ExtensionId { get; set; }
    public int Penalty { get; set; }
    public bool Enabled { get; set; } = true;
    public bool Paused { get; set; }
    public string PauseReason { get; set; }
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
}

public sealed class Queue : Record
{
    public QueueDto Settings { get; set; }
    public List<QueueMember> Members { get; set; } = [];

    public override IEnumerable<string> References =>
        [Settings.MohClassId, Settings.JoinAnnouncementId, Settings.PeriodicAnnouncementId, Settings.AgentWhisperId, Settings.CallbackAnnouncementId];
}

public sealed class QueueService(PbxStore store, PbxState state) : IQueueService
{
    private static string Team(string name) => name?.Trim().ToLowerInvariant();

    private Queue TeamQueue(string pbxTenantId, string name) =>
        store.OfTenant<Queue>(pbxTenantId).FirstOrDefault(q => !string.IsNullOrEmpty(name) && q.Settings.UamTeamId == Team(name));

    private Queue FindQueue(string id) => store.Find<Queue>(id);

    public Task<GenericResponse<CreateQueueResponse>> CreateQueue(CreateQueueRequest request, CallContext context = default)
    {
        if (TeamQueue(request.PbxTenantId, request.Name) is { } taken)
            return Reply.Fail<CreateQueueResponse>("TEAM_ALREADY_HAS_QUEUE", $"Team '{request.Name}' already has queue '{taken.Id}'.");
        var members = new List<QueueMember>();
        foreach (var userId in request.MemberPbxUserIds ?? [])
        {
            if (NewMember(userId, null, null) is not { } member)
                return Reply.NotFound<CreateQueueResponse>("User extension", userId);
            members.Add(member);
        }

        var queue = store.Add(new Queue
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode,
            Settings = Reply.Apply(request, new QueueDto { Enabled = true }), Members = members,
        }, "queue");
        queue.Settings.PbxQueueId = queue.Id;
        queue.Settings.PbxTenantId = queue.PbxTenantId;
        queue.Settings.UamTeamId = Team(request.Name);
        queue.Settings.CreatedAt = queue.CreatedAt;
        return Reply.Ok(new CreateQueueResponse
        {
            PbxQueueId = queue.Id, PbxTenantId = queue.PbxTenantId, Queue = ToDto(queue, false), Success = true, CreatedAt = queue.CreatedAt,
        });
    }

    public Task<GenericResponse<UpdateQueueResponse>> UpdateQueue(UpdateQueueRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<UpdateQueueResponse>("Queue", request.PbxQueueId);
        if (TeamQueue(queue.PbxTenantId, request.Name) is { } other && other.Id != queue.Id)
            return Reply.Fail<UpdateQueueResponse>("QUEUE_TEAM_CONFLICT", $"Team '{request.Name}' belongs to queue '{other.Id}'.");
        List<QueueMember> roster = null;
        if (request.Members != null && (roster = Roster(request.Members)) == null)
            return Reply.NotFound<UpdateQueueResponse>("User extension", string.Join(",", request.Members.Select(m => m.PbxUserId)));
        queue.Members = roster ?? queue.Members;
        Reply.Apply(request, queue.Settings);
        queue.Settings.UamTeamId = Team(queue.Settings.Name);
        queue.Settings.UpdatedAt = queue.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateQueueResponse { PbxQueueId = queue.Id, Queue = ToDto(queue, false), Success = true });
    }

    public Task<GenericResponse<GetQueueResponse>> GetQueue(GetQueueRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        return queue == null ? Reply.NotFound<GetQueueResponse>("Queue", request.PbxQueueId) : Reply.Ok(new GetQueueResponse { Queue = ToDto(queue, false) });
    }

    /// <summary>Search looks in the name and description; the short code is the queue's.</summary>
    public Task<GenericResponse<GetAllQueuesResponse>> GetAllQueues(GetAllQueuesRequest request, CallContext context = default)
    {
        var queues = store.OfTenant<Queue>(request.PbxTenantId)
            .Where(q => request.Enabled == null || (q.Settings.Enabled ?? true) == request.Enabled)
            .Where(q => Reply.Matches(request.Search, q.Settings.Name, q.Settings.Description))
            .Where(q => request.ShortCode == null || q.Settings.ShortCode == request.ShortCode)
            .Where(q => request.Ids == null || request.Ids.Contains(q.Id));
        var (items, total) = Reply.Page(queues, request.Page, request.PageSize);
        return Reply.Ok(new GetAllQueuesResponse
        {
            Queues = items.Select(q => ToDto(q, request.IncludeStats == true)).ToList(), TotalCount = total, Page = request.Page,
            PageSize = request.PageSize, PbxTenantId = request.PbxTenantId,
        }, total);
    }

    public Task<GenericResponse<DeleteQueueResponse>> DeleteQueue(DeleteQueueRequest request, CallContext context = default) =>
        store.Table<Queue>().TryRemove(request.PbxQueueId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteQueueResponse { Success = true })
            : Reply.NotFound<DeleteQueueResponse>("Queue", request.PbxQueueId);

    public Task<GenericResponse<ListQueueMembersResponse>> ListQueueMembers(ListQueueMembersRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<ListQueueMembersResponse>("Queue", request.PbxQueueId);
        var members = queue.Members.Select(m => ToDto(queue, m)).ToList();
        return Reply.Ok(new ListQueueMembersResponse { Members = members, TotalCount = members.Count }, members.Count);
    }

    public Task<GenericResponse<ReplaceQueueMembersResponse>> ReplaceQueueMembers(ReplaceQueueMembersRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<ReplaceQueueMembersResponse>("Queue", request.PbxQueueId);
        if (Roster(request.Members) is not { } roster)
            return Reply.NotFound<ReplaceQueueMembersResponse>("User extension", string.Join(",", request.Members.Select(m => m.PbxUserId)));
        queue.Members = roster;
        var members = roster.Select(m => ToDto(queue, m)).ToList();
        return Reply.Ok(new ReplaceQueueMembersResponse { Members = members, TotalCount = members.Count, Success = true }, members.Count);
    }

    public Task<GenericResponse<AddQueueMemberResponse>> AddQueueMember(AddQueueMemberRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<AddQueueMemberResponse>("Queue", request.PbxQueueId);
        if (queue.Members.Any(m => m.UserId == request.PbxUserId))
            return Reply.Fail<AddQueueMemberResponse>("MEMBER_EXISTS", $"User '{request.PbxUserId}' is already a member.");
        if (NewMember(request.PbxUserId, request.Penalty, request.Enabled) is not { } member)
            return Reply.NotFound<AddQueueMemberResponse>("User extension", request.PbxUserId);
        queue.Members.Add(member);
        return Reply.Ok(new AddQueueMemberResponse { Member = ToDto(queue, member), Success = true });
    }

    public Task<GenericResponse<UpdateQueueMemberResponse>> UpdateQueueMember(UpdateQueueMemberRequest request, CallContext context = default)
    {
        if (Member(request.PbxQueueId, request.PbxMemberId) is not var (queue, member))
            return Reply.NotFound<UpdateQueueMemberResponse>("Queue member", request.PbxMemberId);
        member.Penalty = request.Penalty ?? member.Penalty;
        member.Enabled = request.Enabled ?? member.Enabled;
        return Reply.Ok(new UpdateQueueMemberResponse { Member = ToDto(queue, member), Success = true });
    }

    public Task<GenericResponse<RemoveQueueMemberResponse>> RemoveQueueMember(RemoveQueueMemberRequest request, CallContext context = default)
    {
        if (Member(request.PbxQueueId, request.PbxMemberId) is not var (queue, member))
            return Reply.NotFound<RemoveQueueMemberResponse>("Queue member", request.PbxMemberId);
        queue.Members.Remove(member);
        return Reply.Ok(new RemoveQueueMemberResponse { Success = true });
    }

    public Task<GenericResponse<PauseQueueMemberResponse>> PauseQueueMember(PauseQueueMemberRequest request, CallContext context = default)
    {
        if (Member(request.PbxQueueId, request.PbxMemberId) is not var (queue, member))
            return Reply.NotFound<PauseQueueMemberResponse>("Queue member", request.PbxMemberId);
        member.Paused = true;
        member.PauseReason = request.Reason;
        return Reply.Ok(new PauseQueueMemberResponse { Member = ToDto(queue, member), Success = true });
    }

    public Task<GenericResponse<UnpauseQueueMemberResponse>> UnpauseQueueMember(UnpauseQueueMemberRequest request, CallContext context = default)
    {
        if (Member(request.PbxQueueId, request.PbxMemberId) is not var (queue, member))
            return Reply.NotFound<UnpauseQueueMemberResponse>("Queue member", request.PbxMemberId);
        member.Paused = false;
        member.PauseReason = null;
        return Reply.Ok(new UnpauseQueueMemberResponse { Member = ToDto(queue, member), Success = true });
    }

    public Task<GenericResponse<GetQueueLiveResponse>> GetQueueLive(GetQueueLiveRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        return queue == null ? Reply.NotFound<GetQueueLiveResponse>("Queue", request.PbxQueueId) : Reply.Ok(new GetQueueLiveResponse { LiveStats = LiveStats(queue) });
    }

    public Task<GenericResponse<ListQueueCallersResponse>> ListQueueCallers(ListQueueCallersRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<ListQueueCallersResponse>("Queue", request.PbxQueueId);
        var callers = Callers(queue);
        return Reply.Ok(new ListQueueCallersResponse { Callers = callers, TotalCount = callers.Count }, callers.Count);
    }

    /// <summary>The members with their live state.</summary>
    public Task<GenericResponse<ListQueueAgentsResponse>> ListQueueAgents(ListQueueAgentsRequest request, CallContext context = default)
    {
        var queue = FindQueue(request.PbxQueueId);
        if (queue == null)
            return Reply.NotFound<ListQueueAgentsResponse>("Queue", request.PbxQueueId);
        var agents = queue.Members.Select(m => ToDto(queue, m)).ToList();
        return Reply.Ok(new ListQueueAgentsResponse { Agents = agents, TotalCount = agents.Count }, agents.Count);
    }

    public Task<GenericResponse<GetLiveSnapshotResponse>> GetLiveSnapshot(GetLiveSnapshotRequest request, CallContext context = default) =>
        Reply.Unimplemented<GetLiveSnapshotResponse>();

    public IAsyncEnumerable<LiveStreamEvent> StreamLive(StreamLiveRequest request, CallContext context = default) =>
        throw Reply.UnimplementedError();

    private QueueMember NewMember(string userId, int? penalty, bool? enabled)
    {
        var extension = store.Find<PbxUser>(userId)?.ExtensionId;
        return extension == null ? null : new QueueMember
        {
            Id = store.NewId("member"), UserId = userId, ExtensionId = extension, Penalty = penalty ?? 0, Enabled = enabled ?? true,
        };
    }

    /// <summary>A new roster, or null when a user has no extension.</summary>
    private List<QueueMember> Roster(List<QueueMemberInputDto> inputs)
    {
        var roster = inputs.Select(m => NewMember(m.PbxUserId, m.Penalty, m.Enabled)).ToList();
        return roster.Contains(null) ? null : roster;
    }

    private (Queue, QueueMember)? Member(string queueId, string memberId) =>
        FindQueue(queueId) is { } queue && queue.Members.FirstOrDefault(m => m.Id == memberId) is { } member ? (queue, member) : null;

    private List<QueueCallerDto> Callers(Queue queue) =>
        (state.QueueCallers.GetValueOrDefault(queue.Settings.Name ?? string.Empty) ?? state.QueueCallers.GetValueOrDefault(queue.Id) ?? [])
            .OrderBy(c => c.Position).ToList();

    private QueueLiveStatsDto LiveStats(Queue queue)
    {
        var callers = Callers(queue);
        var agents = queue.Members.Select(m => ToDto(queue, m)).ToList();
        return new QueueLiveStatsDto
        {
            CallsWaiting = callers.Count, AvgWaitTime = callers.Count == 0 ? 0 : (int)callers.Average(c => c.WaitTime),
            LongestWait = callers.Select(c => c.WaitTime).DefaultIfEmpty(0).Max(), AgentsTotal = agents.Count,
            AgentsPaused = agents.Count(a => a.Paused == true), AgentsInCall = agents.Count(a => Reply.Is(a.CallState, "InCall")),
            AgentsAvailable = agents.Count(a => a.Enabled && a.Paused != true && Reply.Is(a.RegistrationState, "Registered") && !Reply.Is(a.CallState, "InCall")),
        };
    }

    private QueueDto ToDto(Queue queue, bool includeStats)
    {
        queue.Settings.MembersCount = queue.Members.Count;
        queue.Settings.LiveStats = includeStats ? LiveStats(queue) : null;
        return queue.Settings;
    }

    private QueueMemberDto ToDto(Queue queue, QueueMember member)
    {
        var extension = store.Find<Extension>(member.ExtensionId);
        var presence = state.PresenceOf(extension?.Number);
        return new QueueMemberDto
        {
            PbxMemberId = member.Id, PbxQueueId = queue.Id, ExtensionId = member.ExtensionId, ExtensionName = extension?.Name,
            ExtensionNumber = extension?.Number, UserName = store.Find<PbxUser>(member.UserId)?.Name, Penalty = member.Penalty,
            Enabled = member.Enabled, Paused = member.Paused, CallState = presence?.CallState, RegistrationState = presence?.RegistrationState,
            CreatedAt = member.CreatedAt,
        };
    }
}
