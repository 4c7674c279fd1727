// Stand-in telephony back end: the one in-memory store every service shares.
using System.Collections.Concurrent;
using Grpc.Core;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using CYVITIX.Service.Base.Models;

namespace TelephonyBackend;

public sealed class PbxStore
{
    private readonly ConcurrentDictionary<Type, object> _tables = new();
    private long _lastId;

    public string NewId(string prefix) => $"{prefix}-{Interlocked.Increment(ref _lastId)}";

    /// <summary>The records of one kind, by id.</summary>
    public ConcurrentDictionary<string, T> Table<T>() =>
        (ConcurrentDictionary<string, T>)_tables.GetOrAdd(typeof(T), _ => new ConcurrentDictionary<string, T>());
}

/// <summary>Answers shared by the stand-in services.</summary>
public static class Reply
{
    public static Task<GenericResponse<T>> Ok<T>(T data, int? total = null) =>
        Task.FromResult(new GenericResponse<T>(data) { TotalItems = total });

    public static Task<GenericResponse<T>> Fail<T>(string errorCode, string details) =>
        Task.FromResult(new GenericResponse<T>(new GrpcError { Title = errorCode, Details = details, ErrorCode = errorCode }));

    public static Task<GenericResponse<T>> NotFound<T>(string what, string id) =>
        Fail<T>("NOT_FOUND", $"{what} '{id}' was not found.");

    public static Task<GenericResponse<T>> Unimplemented<T>() =>
        throw new RpcException(new Status(StatusCode.Unimplemented, "The stand-in back end does not serve this operation."));

    /// <summary>One page of items (pages count from 1) and the total before paging.</summary>
    public static (List<T> Items, int Total) Page<T>(IEnumerable<T> items, int page, int pageSize)
    {
        var all = items.ToList();
        var size = pageSize > 0 ? pageSize : all.Count;
        return (all.Skip(Math.Max(page - 1, 0) * size).Take(size).ToList(), all.Count);
    }

    /// <summary>A metadata value that the module's ConfigureCallContext forwarded.</summary>
    public static string Caller(CallContext context, string key) => context.RequestHeaders?.GetValue(key);
}
