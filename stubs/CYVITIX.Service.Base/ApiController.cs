// Stand-in for the platform library's controller base.
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using Grpc.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;

namespace CYVITIX.Service.Base.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public abstract class ApiController(ILogger logger) : ControllerBase
    {
        protected ILogger Logger { get; } = logger;

        /// <summary>503 for a missing service, 400 for a response whose IsError is true, else 200.</summary>
        protected IActionResult FormatResponse(object response, string method = null)
        {
            if (response is ServiceNotAvaliableResponse)
            {
                Logger.LogWarning("[{Method}] service not available", method);
                return StatusCode(StatusCodes.Status503ServiceUnavailable, response);
            }

            var isError = response?.GetType().GetProperty("IsError")?.GetValue(response) is true;
            return isError ? BadRequest(response) : Ok(response);
        }

        protected IActionResult FormatDataResponse<T>(GrpcDataResponse<T> response, string method = null)
            => FormatResponse(response, method);

        /// <summary>A call context that carries the cancellation token and the caller as metadata.</summary>
        public static CallContext ConfigureCallContext(IRequestData requestData, CancellationToken cancellationToken)
        {
            var headers = new Metadata();
            AddHeader(headers, "x-user-id", requestData?.UserId);
            AddHeader(headers, "x-user-email", requestData?.Email);
            AddHeader(headers, "x-tenant-code", requestData?.TenantCode);
            return new CallContext(new CallOptions(headers, cancellationToken: cancellationToken));
        }

        private static void AddHeader(Metadata headers, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                headers.Add(key, value);
            }
        }
    }
}
