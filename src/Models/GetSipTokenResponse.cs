using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Signed SIP token (HS256) for WebRTC softphone / telephony partner. Register via ingress using digest auth with username = Jti and password = Token.
/// </summary>
[DataContract]
public class GetSipTokenResponse
{
	/// <summary>Signed JWT for SIP authentication.</summary>
	[DataMember(Order = 4)]
	public string Token { get; set; } = string.Empty;

	/// <summary>'username' claim in the token — the SIP AOR identifier used in to/from/contact URIs and digest computation. Produced by CallDirectoryCore formatting as 'username_domain'.</summary>
	[DataMember(Order = 1)]
	public string Jti { get; set; }

	/// <summary>User identifier (JWT sub or unique_name).</summary>
	[DataMember(Order = 2)]
	public string Username { get; set; }

	/// <summary>SIP / tenant domain (multi-tenant routing).</summary>
	[DataMember(Order = 3)]
	public string Domain { get; set; }

	/// <summary>Unix seconds when the token was issued.</summary>
	[DataMember(Order = 5)]
	public long? IssuedAt { get; set; }

	/// <summary>Unix seconds when the token expires.</summary>
	[DataMember(Order = 6)]
	public long? ExpiresAt { get; set; }

	/// <summary>
	/// Short-lived SIP Authorization header (WebSocket): client may open the WebSocket first (101), then send INVITE / REGISTER / etc. including this header on every request. Retransmissions after auth (PRACK, re-INVITE, CANCEL) must use the same header; mint a new token if needed.
	/// </summary>
	[DataMember(Order = 7)]
	public string AuthorizationHeader { get; set; }

	/// <summary>
	/// Websocket SIP server address
	/// </summary>
	[DataMember(Order = 8)]
	public string SipHost { get; set; }
}
