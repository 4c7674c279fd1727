using System.Runtime.Serialization;
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Generic Response
/// </summary>
[DataContract]
public class GenericResponse<T> : GrpcDataResponse<T>
{
	/// <summary>
	/// Error
	/// </summary>
	[DataMember(Order = 1)]
	public override GrpcError Error { get; set; }

	/// <summary>
	/// Data
	/// </summary>
	[DataMember(Order = 2)]
	public override T Data { get; set; }

	/// <summary>
	/// Total
	/// </summary>
	[DataMember(Order = 3)]
	public int? TotalItems { get; set; }

	/// <summary>
	/// Is Error
	/// </summary>
	[DataMember(Order = 4)]
	public bool? IsError { get; set; }

	/// <summary>
	/// GenericResponseResponse
	/// </summary>
	public GenericResponse(T data)
	{
		// This constructor marks success, so IsError is explicitly false rather than left null.
		// Error stays unset.
		Data = data;
		IsError = false;
	}

	/// <summary>
	/// GenericResponseResponse
	/// </summary>
	public GenericResponse(GrpcError error)
	{
		// This constructor marks failure, so IsError is true and Data keeps its default. Callers
		// can branch on IsError without inspecting Error for null.
		Error = error;
		IsError = true;
	}

	/// <summary>
	/// DataResponse
	/// </summary>
	protected GenericResponse() { }
}
