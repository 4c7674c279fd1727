using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RingGroup;
using cyvitix.telephony.contract.Models.RingGroupMember;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Defines Ring group management operations.
/// Requests and responses use <see cref="GenericResponse{T}"/> envelopes with query metadata.
/// </summary>
[ServiceContract]
public interface IRingGroupService
{
    
    /// <summary>
    /// Creates a ring group and populates its member roster.
    /// Provide <see cref="CreateRingGroupRequest.RingGroup"/> and optional <see cref="CreateRingGroupRequest.RingGroupMembers"/>.
    /// </summary>
    /// <remarks>
    /// The response mirrors <see cref="CreateQueueResponse"/>: a populated <c>Members</c>
    /// list and the created ring group. Like the queue service, ring groups can also be built incrementally by creating
    /// the queue first and adding extensions with the member endpoints below.
    /// </remarks>
    [OperationContract]
    Task<GenericResponse<CreateRingGroupResponse>> CreateRingGroup(CreateRingGroupRequest request, CallContext context = default);
    /// <summary>
    /// Updates a ring group and its member roster. Pass the full current member list in
    /// <see cref="UpdateRingGroupRequest.Members"/> to replace the roster; leave it null
    /// to leave membership untouched.
    /// Member conference unbinding/binding runs when <see cref="UpdateRingGroupRequest.Members"/> is non-null (the full roster).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateRingGroupResponse>> UpdateRingGroup(UpdateRingGroupRequest request, CallContext context = default);
    /// <summary>
    /// Gets a ring group and its roster by queue id.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetRingGroupResponse>> GetRingGroup(GetRingGroupRequest request, CallContext context = default);
    /// <summary>
    /// Gets all ring groups with pagination.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllRingGroupsResponse>> GetAllRingGroups(GetAllRingGroupsRequest request, CallContext context = default);
    /// <summary>
    /// Deletes a ring group (and its roster, via cascade).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteRingGroupResponse>> DeleteRingGroup(DeleteRingGroupRequest request, CallContext context = default);

    /// <summary>
    /// Returns the current member list for a ring group (optionally filtered by channel).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ListRingGroupMembersResponse>> ListRingGroupMembers(ListRingGroupMembersRequest request, CallContext context = default);

    /// <summary>
    /// Adds a single extension/channel to a ring group's member list.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<AddRingGroupMemberResponse>> AddRingGroupMember(AddRingGroupMemberRequest request, CallContext context = default);
}
