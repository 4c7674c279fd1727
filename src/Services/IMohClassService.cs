/*
 * Declares a code-first gRPC contract, marked with the WCF-style ServiceContract and
 * OperationContract attributes used by protobuf-net.Grpc, for creating, reading, listing, updating
 * and deleting music-on-hold classes and the files filed under them. Each operation takes one
 * request message plus an optional CallContext and returns a Task of GenericResponse, so callers
 * read results from that envelope rather than from a bare payload.
 */
using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.MohClass;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Music on Hold class and file management. Mirrors Queue admin ops.
/// </summary>
[ServiceContract]
public interface IMohClassService
{
    [OperationContract]
    Task<GenericResponse<CreateMohClassResponse>> CreateMohClass(CreateMohClassRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<UpdateMohClassResponse>> UpdateMohClass(UpdateMohClassRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<GetMohClassResponse>> GetMohClass(GetMohClassRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<GetAllMohClassesResponse>> GetAllMohClasses(GetAllMohClassesRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<DeleteMohClassResponse>> DeleteMohClass(DeleteMohClassRequest request, CallContext context = default);

    /// <summary>
    /// Uploads are unary calls returning a single Task rather than a stream, so each upload travels
    /// as one request message.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UploadMohFileResponse>> UploadMohFile(UploadMohFileRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<GetMohFileResponse>> GetMohFile(GetMohFileRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<UpdateMohFileResponse>> UpdateMohFile(UpdateMohFileRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<DeleteMohFileResponse>> DeleteMohFile(DeleteMohFileRequest request, CallContext context = default);
}
