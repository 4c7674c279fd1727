/*
 * Provides the paged extension list behind a lookup combobox at api/v1/pbx/extensions. GetAll
 * first checks search, shortCode and ids with ListLookupQuery.Validate and returns 400 with any
 * error text it gets back. It then resolves IExtensionService on each request and forwards the
 * filters after passing them through ListLookupQuery's Clean and Normalize. Results map as in the
 * other PBX controllers: unavailable, 400 for an error response or exception, and otherwise 200.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// List/lookup endpoints for PBX extensions. GET / backs the
    /// pbx-lookup extension combobox.
    /// </summary>
    [Authorize]
    [Route("api/v1/pbx/extensions")]
    public class PbxExtensionController : ApiController
    {
        /// <summary>
        /// Resolved on each request in GetAll, and the lookup may yield null.
        /// </summary>
        private readonly IDiscoverableService<IExtensionService> _extensionDiscovery;
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxExtensionController> _logger;

        public PbxExtensionController(
            IDiscoverableService<IExtensionService> extensionDiscovery,
            ILogger<PbxExtensionController> logger,
            IRequestData requestData)
            : base(logger)
        {
            _extensionDiscovery = extensionDiscovery;
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// List extensions for the tenant with optional search, short code
        /// and id filters and pagination, for the pbx-lookup combobox.
        /// </summary>
        [HttpGet]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Extension.GetAllExtensionsResponse>), 200)]
        public async Task<IActionResult> GetAll(
            [FromQuery] string? tenantCode,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            [FromQuery] string? search = null,
            [FromQuery] string? shortCode = null,
            [FromQuery] string[]? ids = null,
            CancellationToken cancellationToken = default)
        {
            // Runs before discovery, so an invalid filter is rejected without contacting the
            // service. A null return means the filters passed.
            var error = ListLookupQuery.Validate(search, shortCode, ids);
            if (error != null)
            {
                return BadRequest(error);
            }
            try
            {
                var svc = await _extensionDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (svc == null)
                {
                    return FormatResponse(new ServiceNotAvaliableResponse("IExtensionService"));
                }

                // The filters sent are the results of Clean and Normalize, not the raw query
                // values. tenantCode, page and pageSize go through unchanged, with page 1 and size
                // 50 when omitted.
                var response = await svc.GetAllExtensions(new cyvitix.telephony.contract.Models.Extension.GetAllExtensionsRequest
                {
                    TenantCode = tenantCode,
                    Page = page,
                    PageSize = pageSize,
                    Search = ListLookupQuery.Clean(search),
                    ShortCode = ListLookupQuery.Clean(shortCode),
                    Ids = ListLookupQuery.Normalize(ids)
                }, ConfigureCallContext(_requestData, cancellationToken)).ConfigureAwait(false);

                // Only an IsError of exactly true yields 400; any other value returns 200 with the
                // body.
                if (response.IsError == true)
                {
                    return BadRequest(response);
                }

                return Ok(response);
            }
            catch (Exception ex)
            {
                // Logs with a fixed message, and the client then gets that text, a period and
                // space, and the exception message.
                _logger.LogError(ex, "Failed to list extensions");
                return BadRequest("Failed to list extensions. " + ex.Message);
            }
        }
    }
}
