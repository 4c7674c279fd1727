/*
 * Defines the code-first gRPC contract for creating, updating, reading, deleting and listing
 * announcements. Each operation takes its own request type and an optional CallContext and returns
 * a GenericResponse that wraps a result type specific to that operation. With the ServiceContract
 * and OperationContract attributes, protobuf-net.Grpc can host or proxy these methods, and a
 * caller that passes no context gets the default.
 */
using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.Announcement;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the Announcements microservice for managing announcements.
    /// </summary>
    [ServiceContract]
    public interface IAnnouncementService
    {
        [OperationContract]
        public Task<GenericResponse<CreateAnnouncementResponse>> CreateAnnouncement(CreateAnnouncementRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateAnnouncementResponse>> UpdateAnnouncement(UpdateAnnouncementRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetAnnouncementResponse>> GetAnnouncement(GetAnnouncementRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteAnnouncementResponse>> DeleteAnnouncement(DeleteAnnouncementRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetAllAnnouncementsResponse>> GetAllAnnouncements(GetAllAnnouncementsRequest request, CallContext context = default);
    }
}
