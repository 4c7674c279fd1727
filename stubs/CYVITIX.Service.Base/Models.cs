// Stand-in for the platform library's models: only the members the telephony module calls.
using System.Runtime.Serialization;

namespace CYVITIX.Service.Base.Models
{
    /// <summary>Error carried in a gRPC response.</summary>
    [DataContract]
    public class GrpcError
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string Details { get; set; }

        [DataMember(Order = 3)]
        public string ErrorCode { get; set; }
    }

    /// <summary>Base of the responses that carry data or an error; the derived type sets the contract.</summary>
    public abstract class GrpcDataResponse<T>
    {
        public virtual GrpcError Error { get; set; }

        public virtual T Data { get; set; }
    }
}

namespace CYVITIX.Service.Base.Models.Responses
{
    /// <summary>Answer given when discovery finds no back end for a service.</summary>
    public class ServiceNotAvaliableResponse(string serviceName)
    {
        public string ServiceName { get; } = serviceName;

        public string Message => $"{ServiceName} is not available.";
    }
}

namespace CYVITIX.Service.Base.Models.Discovery
{
    /// <summary>Describes a service for discovery.</summary>
    public interface IServiceContract
    {
        string ServiceName { get; }

        string ServiceVersion { get; }

        string SecurityKey { get; }

        string ServiceUrl { get; }

        string GatewayUrl { get; }
    }
}
