/*
 * Holds settings objects for the telephony providers: plain classes without data-contract
 * attributes, filled by setting properties, such as from the configuration section named by
 * RocketPbxMiddlewareConfiguration.SectionName. PbxConfigurations nests a RocketCellCallConfig and
 * an array of SipRewriteItem, while the RocketPbx, RocketCellHttp, Telnyx and middleware classes
 * stand alone. Only the middleware class names its section path. Collections and nested objects
 * start empty rather than null, so reading them needs no null check when nothing sets them.
 */
using System;
using System.Collections.Generic;

namespace cyvitix.telephony.contract.Models.Configurations
{
    public class PbxConfigurations
    {
        public string? UserEndpointUrl { get; set; }
        public string? GroupEndpointUrl { get; set; }
        public string? GroupMemberEndpointUrl { get; set; }
        /// <summary>
        /// OwnerAccountSid and OwnerAuthToken have no initializer, so they are null until a value
        /// is set, despite their non-nullable type.
        /// </summary>
        public string OwnerAccountSid { get; set; }
        public string OwnerAuthToken { get; set; }
        /// <summary>
        /// Nullable, so an unset expiry is distinguishable from zero seconds.
        /// </summary>
        public int? TokenExpirationInSecond { get; set; }
        public string? CallStatusEndpoint { get; set; }
        public string? ForwardEndpoint { get; set; }
        public string? IncomingCallEndpoint { get; set; }
        public string? AdminUsername { get; set; }
        public string? AdminPassword { get; set; }
        /// <summary>
        /// Empty array and dictionary defaults mean that, when nothing sets them, there are no
        /// rewrite rules or error values instead of null.
        /// </summary>
        public SipRewriteItem[] SipRewrite { get; set; } = Array.Empty<SipRewriteItem>();
        public Dictionary<string, string> ErrorValues { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Created eagerly so RocketCell can be read without a null check after construction.
        /// </summary>
        public RocketCellCallConfig RocketCell { get; set; } = new RocketCellCallConfig();
    }
    public class RocketCellCallConfig
    {
        public string? RCAccountSid { get; set; }
        public string? RCAuthToken { get; set; }
        public string? RtaspEndpoint { get; set; }
        public string? SipEndpoint { get; set; }
        public string? RcCallStatusEndpoint { get; set; }
        public string? RcInboundClass5Extension { get; set; }
        public string? RcOutboundClass5Extension { get; set; }
        public Dictionary<string, string> RocketCellEndPointInfo { get; set; } = new Dictionary<string, string>();
    }

    public class SipRewriteItem
    {
        /// <summary>
        /// Each rewrite item holds a Type with a Current and a New value; this type applies nothing
        /// itself.
        /// </summary>
        public string? Type { get; set; }
        public string? Current { get; set; }
        public string? New { get; set; }
    }

    public class RocketPbxConfiguration
    {
        public string BaseUrl { get; set; } = string.Empty;
        public string ApiKey { get; set; } = string.Empty;
        /// <summary>
        /// TimeoutSeconds defaults to 30 in each of the four classes here that declare it.
        /// </summary>
        public int TimeoutSeconds { get; set; } = 30;
        /// <summary>
        /// 720 hours is 30 days.
        /// </summary>
        public int TokenExpiryHours { get; set; } = 720;
        public string AudioForkUrl { get; set; } = string.Empty;
        public string WebhookUrl { get; set; } = string.Empty;
        public string WebhookSecret { get; set; } = string.Empty;
        public string VoicemailWebhookUrl { get; set; } = string.Empty;
        public string? VoicemailWebhookSecret { get; set; }
        public string? Domain { get; set; }
        public string SipHost { get; set; } = string.Empty;
        public string SipPasswordRotatePath { get; set; } = string.Empty;
    }

    public class RocketCellHttpConfiguration
    {
        public string BaseUrl { get; set; } = string.Empty;
        public string ApiKey { get; set; } = string.Empty;
        public int TimeoutSeconds { get; set; } = 30;
        public string[] Environments { get; set; } = Array.Empty<string>();
        /// <summary>
        /// Endpoint templates are relative paths; {msisdn} and {destination} are brace placeholders
        /// that this type does not fill.
        /// </summary>
        public string OverridesEndpoint { get; set; } = "api/overrides/{msisdn}";
        public string OverridesCreateEndpoint { get; set; } = "api/overrides";
        public string MappingsEndpoint { get; set; } = "api/mappings/{destination}";
    }

    public class TelnyxProviderConfiguration
    {
        /// <summary>
        /// BaseUrl defaults to the Telnyx API v2 root, so a configuration may leave it out.
        /// </summary>
        public string BaseUrl { get; set; } = "https://api.telnyx.com/v2";
        public string ApiKey { get; set; } = string.Empty;
        public string ConnectionId { get; set; } = string.Empty;
        public int TimeoutSeconds { get; set; } = 30;
    }

    public class RocketPbxMiddlewareConfiguration
    {
        /// <summary>
        /// A colon-separated section path in the Microsoft.Extensions.Configuration key style,
        /// locating these settings under VoipProviders, then RocketPbx, then RocketPbxMiddleware.
        /// </summary>
        public const string SectionName = "VoipProviders:RocketPbx:RocketPbxMiddleware";
        public string AdminBaseUrl { get; set; } = string.Empty;
        public string ApiKey { get; set; } = string.Empty;
        public int TimeoutSeconds { get; set; } = 30;
    }
}
