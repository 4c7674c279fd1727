/*
 * Serves one authorized GET endpoint that fetches VoIP connection details from a remote service
 * located at request time. GetConnection asks the discovery wrapper for the service, sends it an
 * empty request with a call context built from the per-request data and the cancellation token,
 * and turns the returned envelope into a 200 or 400 result. The logger is shared with the base
 * controller through the constructor.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.VoipRocketPbx;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// Mobile VoIP controller exposing a method to retrieve the VoIP connection.
    /// </summary>
    [Authorize]
    public class VoipRocketPbxController : ApiController
    {
        /// <summary>
        /// The service is looked up through this wrapper on each request, not held as an instance,
        /// and a null lookup result is handled before any remote call.
        /// </summary>
        private readonly IDiscoverableService<IVoipRocketPbxService> _discovery;
        /// <summary>
        /// Per-request data that ConfigureCallContext combines with the cancellation token into the
        /// context sent with the remote call.
        /// </summary>
        private readonly IRequestData _requestData;
        private readonly ILogger<VoipRocketPbxController> _logger;

        public VoipRocketPbxController(
            IDiscoverableService<IVoipRocketPbxService> discovery,
            ILogger<VoipRocketPbxController> logger,
            IRequestData requestData)
            : base(logger)
        {
            _discovery = discovery;
            _requestData = requestData;
            _logger = logger;
        }

        [HttpGet("connection")]
        [ProducesResponseType(typeof(GenericResponse<VoipRocketPbxConnectionResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<VoipRocketPbxConnectionResponse>), 400)]
        public async Task<IActionResult> GetConnection(CancellationToken cancellationToken = default)
        {
            try
            {
                IVoipRocketPbxService service = await _discovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                // A null service means discovery returned no instance, so the method returns the
                // formatted not-available response without calling anything.
                if (service is null)
                {
                    return FormatResponse(new ServiceNotAvaliableResponse(nameof(IVoipRocketPbxService)), nameof(GetConnection));
                }

                _logger.LogInformation("[{Method}]", nameof(GetConnection));

                // The request object carries no fields set here, so everything the remote side
                // needs must come from the call context.
                GenericResponse<VoipRocketPbxConnectionResponse> response = await service
                    .GetConnection(new GetVoipRocketPbxConnectionRequest(), ConfigureCallContext(_requestData, cancellationToken))
                    .ConfigureAwait(false);

                // Only an IsError of exactly true gives 400, and any other value returns 200; both
                // results carry the same envelope.
                if (response.IsError == true)
                {
                    return BadRequest(response);
                }

                return Ok(response);
            }
            catch (Exception ex)
            {
                // Any exception ends up here, including cancellation through the token, and the
                // 400 body is then a plain string with the exception message rather than the
                // generic envelope.
                _logger.LogError(ex, "[{Method}] Mobile VoIP connection request failed", nameof(GetConnection));
                return BadRequest($"Mobile VoIP connection request failed. {ex.Message}");
            }
        }
    }
}
