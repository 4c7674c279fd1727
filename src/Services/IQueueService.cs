using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Queue;
using cyvitix.telephony.contract.Models.QueueMember;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Defines Queue management operations, including AMI-backed live monitor calls.
/// Requests and responses use <see cref="GenericResponse{T}"/> envelopes with query metadata.
/// </summary>
[ServiceContract]
public interface IQueueService
{
    /// <summary>
    /// Creates a queue and populates its agent roster.
    /// Provide <see cref="CreateQueueRequest.Queue"/> and optional <see cref="CreateQueueRequest.QueueMembers"/>.
    /// Returns a <see cref="CreateQueueResponse"/> with the created queue and a populated <see cref="QueueMemberResult.Members"/> containing one entry per enrolled member, or empty Members if no members were provided.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<CreateQueueResponse>> CreateQueue(CreateQueueRequest request, CallContext context = default);
    /// <summary>
    /// Updates a queue and its roster. Pass the full current member list in
    /// <see cref="UpdateQueueRequest.QueueMembers"/> to replace the roster;
    /// leave it null to leave membership untouched. This is the heavier alternative to the
    /// focused member endpoints for callers that want a single atomic update.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateQueueResponse>> UpdateQueue(UpdateQueueRequest request, CallContext context = default);
    /// <summary>
    /// Gets a queue and its roster by queue id.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetQueueResponse>> GetQueue(GetQueueRequest request, CallContext context = default);
    /// <summary>
    /// Gets all queues with pagination.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllQueuesResponse>> GetAllQueues(GetAllQueuesRequest request, CallContext context = default);
    /// <summary>
    /// Deletes a queue (and its roster, via cascade).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteQueueResponse>> DeleteQueue(DeleteQueueRequest request, CallContext context = default);

    /// <summary>
    /// Returns the current roster for a queue (optionally filtered by channel).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ListQueueMembersResponse>> ListQueueMembers(ListQueueMembersRequest request, CallContext context = default);

    /// <summary>
    /// Replaces the full roster of a queue. Useful for bulk re-imports.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ReplaceQueueMembersResponse>> ReplaceQueueMembers(ReplaceQueueMembersRequest request, CallContext context = default);

    /// <summary>
    /// Adds a single extension/channel to a queue's roster.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<AddQueueMemberResponse>> AddQueueMember(AddQueueMemberRequest request, CallContext context = default);

    /// <summary>
    /// Updates a single roster entry. Identify the row by
    /// (<see cref="UpdateQueueMemberRequest.QueueId"/>, <see cref="UpdateQueueMemberRequest.ExtensionId"/>);
    /// a non-null <see cref="UpdateQueueMemberRequest.Channel"/> is treated as part of that key
    /// and lets a single extension hold separate penalties on multiple channels
    /// (for example <c>SIP/1001</c> and <c>PJSIP/1001</c> often differ in practice).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateQueueMemberResponse>> UpdateQueueMember(UpdateQueueMemberRequest request, CallContext context = default);

    /// <summary>
    /// Removes a single extension/channel from a queue's roster.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<RemoveQueueMemberResponse>> RemoveQueueMember(RemoveQueueMemberRequest request, CallContext context = default);

    /// <summary>
    /// Pauses a member indefinitely (AMI QueuePause with no PauseReason).
    /// The id form also pauses peers on other channels of the same extension.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<PauseQueueMemberResponse>> PauseQueueMember(PauseQueueMemberRequest request, CallContext context = default);

    /// <summary>
    /// Unpauses a member (AMI QueuePause with Paused=false and no PauseReason).
    /// The id form also unpauses peers on other channels of the same extension.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UnpauseQueueMemberResponse>> UnpauseQueueMember(UnpauseQueueMemberRequest request, CallContext context = default);

    /// <summary>
    /// Gets the live queue state for a queue tied to a company in this tenant. Returns
    /// <c>IsLive = false</c> with empty counts when Asterisk doesn't currently know this queue
    /// (incremental companies before the operator's first <c>QueueAdd</c>). Reads
    /// — no Asterisk dial-plan changes, no tenant config pushed.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetQueueLiveResponse>> GetQueueLive(GetQueueLiveRequest request, CallContext context = default);

    /// <summary>
    /// Gets callers currently waiting in the queue, with 0-based position.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ListQueueCallersResponse>> ListQueueCallers(ListQueueCallersRequest request, CallContext context = default);

    /// <summary>
    /// Gets per-agent live state for the queue.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ListQueueAgentsResponse>> ListQueueAgents(ListQueueAgentsRequest request, CallContext context = default);

    /// <summary>
    /// Returns the current custom queue snapshot (companies, members, live state, and active
    /// non-queue calls for members). Use once on connect, then apply each stream event's
    /// <see cref="LiveStreamEvent.Snapshot"/> when present.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetLiveSnapshotResponse>> GetLiveSnapshot(GetLiveSnapshotRequest request, CallContext context = default);

    /// <summary>
    /// Server-streaming live updates. Use <see cref="LiveStreamEvent.Snapshot"/> to replace
    /// local state; otherwise apply additive events. On reconnect, call <see cref="GetLiveSnapshot"/>
    /// to repair.
    /// </summary>
    [OperationContract]
    IAsyncEnumerable<LiveStreamEvent> StreamLive(
        StreamLiveRequest request,
        CallContext context = default);
}
