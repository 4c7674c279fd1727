using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.PhoneNumber;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Manages DID phone numbers for Asterisk extensions.
/// </summary>
[ServiceContract]
public interface IPhoneNumberService
{
    /// <summary>Creates a new DID phone number.</summary>
    [OperationContract]
    Task<GenericResponse<CreatePhoneNumberResponse>> CreatePhoneNumber(CreatePhoneNumberRequest request, CallContext context = default);

    /// <summary>Assigns a DID to an extension.</summary>
    [OperationContract]
    Task<GenericResponse<AssignPhoneNumberResponse>> AssignPhoneNumber(AssignPhoneNumberRequest request, CallContext context = default);

    /// <summary>Releases a DID from its extension.</summary>
    [OperationContract]
    Task<GenericResponse<ReleasePhoneNumberResponse>> ReleasePhoneNumber(ReleasePhoneNumberRequest request, CallContext context = default);

    /// <summary>Deletes a DID phone number record.</summary>
    [OperationContract]
    Task<GenericResponse<DeletePhoneNumberResponse>> DeletePhoneNumber(DeletePhoneNumberRequest request, CallContext context = default);

    /// <summary>Retrieves all phone numbers for the tenant.</summary>
    [OperationContract]
    Task<GenericResponse<GetAllPhoneNumbersResponse>> GetAllPhoneNumbers(GetAllPhoneNumbersRequest request, CallContext context = default);
}
