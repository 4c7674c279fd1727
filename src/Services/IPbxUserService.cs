using System.ServiceModel;
using cyvitix.telephony.contract.Models.User;
using cyvitix.telephony.contract.Models;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services;


/// <summary>
/// Tenant PBX user operations. Create, update and delete go through the Master Zone API and also
/// write to the database, while the get operations read only from the database. Each method name is
/// a gRPC operation name, so renaming one breaks existing clients.
/// </summary>
[ServiceContract]
public interface IPbxUserService
{
    /// <summary>
    /// Creates Asterisk user via Master Zone API and records details in database
    /// </summary>
    /// <param name="request">The request payload</param>
    /// <param name="context">Client console context - pass in if intercepting messages</param>
    /// <returns>Operation result</returns>
    [OperationContract]
    Task<GenericResponse<CreateUserResponse>> CreateUser(CreateUserRequest request, CallContext context = default);
    /// <summary>
    /// Gets a user by Id from database
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetUserResponse>> GetUser(GetUserRequest request, CallContext context = default);
    /// <summary>
    /// Gets all users from database
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllUsersResponse>> GetAllUsers(GetAllUsersRequest request, CallContext context = default);
    /// <summary>
    /// Updates Asterisk user via Master Zone API and records details in database
    /// </summary>
    /// <param name="request">The request payload</param>
    /// <param name="context">Client console context - pass in if intercepting messages</param>
    /// <returns>Operation result</returns>
    [OperationContract]
    Task<GenericResponse<UpdateUserResponse>> UpdateUser(UpdateUserRequest request, CallContext context = default);

    /// <summary>
    /// Deletes Asterisk user via Master Zone API and records details in database
    /// </summary>
    /// <param name="request">The request payload</param>
    /// <param name="context">Client console context - pass in if intercepting messages</param>
    /// <returns>Operation result</returns>
    [OperationContract]
    Task<GenericResponse<DeleteUserResponse>> DeleteUser(DeleteUserRequest request, CallContext context = default);

    /// <summary>
    /// Set the Outbound Caller ID for an Asterisk user
    /// </summary>
    /// <param name="request">The request payload</param>
    /// <param name="context">Client console context - pass in if intercepting messages</param>
    /// <returns>Operation result</returns>
    [OperationContract]
    Task<GenericResponse<SetOutboundCallerIdResponse>> SetOutboundCallerId(SetOutboundCallerIdRequest request, CallContext context = default);
    /// <summary>
    /// Gets the dial-out options for a specific user, including allowed trunk names,
    /// whether they can dial international numbers, and any custom caller ID configured.
    /// </summary>
    /// <param name="request">The request payload</param>
    /// <param name="context">Client console context - pass in if intercepting messages</param>
    /// <returns>The user's PBX dial-out options</returns>
    [OperationContract]
    Task<GenericResponse<GetUserPbxDialOutOptionsResponse>> GetUserPbxDialOutOptions(GetUserPbxDialOutOptionsRequest request, CallContext context = default);
}
