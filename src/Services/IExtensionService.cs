using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.Extension;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the Extensions microservice for managing extension records.
    /// </summary>
    [ServiceContract]
    public interface IExtensionService
    {
        /// <summary>
        /// The Extensions contract only provides listing; it has no create, update or delete
        /// operations.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<GetAllExtensionsResponse>> GetAllExtensions(GetAllExtensionsRequest request, CallContext context = default);
    }
}
