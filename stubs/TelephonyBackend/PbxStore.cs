// Stand-in telephony back end: the one in-memory store every service shares.
using System.Collections.Concurrent;
using Grpc.Core;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using CYVITIX.Service.Base.Models;

namespace TelephonyBackend;

/// <summary>A stored PBX record of one tenant.</summary>
public abstract class Record
{
    public string Id { get; set; }
    public string PbxTenantId { get; set; }
    public string TenantCode { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }

    /// <summary>The ids of other records this one names; a named record is in use.</summary>
    public virtual IEnumerable<string> References => [];
}

public sealed class PbxStore
{
    private readonly ConcurrentDictionary<Type, object> _tables = new();
    private long _lastId;

    public string NewId(string prefix) => $"{prefix}-{Interlocked.Increment(ref _lastId)}";

    /// <summary>The records of one kind, by id.</summary>
    public ConcurrentDictionary<string, T> Table<T>() =>
        (ConcurrentDictionary<string, T>)_tables.GetOrAdd(typeof(T), _ => new ConcurrentDictionary<string, T>());

    /// <summary>Stores a new record under a new id; a tenant id or code left out is filled from the stored tenant.</summary>
    public T Add<T>(T record, string prefix) where T : Record
    {
        record.Id = NewId(prefix);
        var tenant = TelephonyService.FindTenant(this, string.IsNullOrEmpty(record.PbxTenantId) ? record.TenantCode : record.PbxTenantId);
        record.PbxTenantId = string.IsNullOrEmpty(record.PbxTenantId) ? tenant?.Id : record.PbxTenantId;
        record.TenantCode = string.IsNullOrEmpty(record.TenantCode) ? tenant?.Code : record.TenantCode;
        record.CreatedAt = DateTime.UtcNow;
        Table<T>()[record.Id] = record;
        return record;
    }

    public T Find<T>(string id) where T : Record =>
        id != null && Table<T>().TryGetValue(id, out var record) ? record : null;

    /// <summary>The records of a tenant, by its id or else by its code (all when neither is given), oldest first.</summary>
    public IEnumerable<T> OfTenant<T>(string pbxTenantId, string tenantCode = null) where T : Record =>
        Table<T>().Values
            .Where(r => !string.IsNullOrEmpty(pbxTenantId) ? r.PbxTenantId == pbxTenantId
                : string.IsNullOrEmpty(tenantCode) || Reply.Is(r.TenantCode, tenantCode))
            .OrderBy(r => r.CreatedAt);

    private IEnumerable<Record> Records => _tables.Values.SelectMany(table => ((System.Collections.IDictionary)table).Values.OfType<Record>());

    /// <summary>The stored records of any kind that name <paramref name="id"/>.</summary>
    public IEnumerable<Record> NamedBy(string id) => Records.Where(record => record.References.Contains(id));

    /// <summary>True when a stored record of any kind names <paramref name="id"/>.</summary>
    public bool IsInUse(string id) => NamedBy(id).Any();

    /// <summary>Removes every stored record of a tenant.</summary>
    public void RemoveTenantRecords(string pbxTenantId)
    {
        foreach (var table in _tables.Values.Cast<System.Collections.IDictionary>())
        {
            foreach (var record in table.Values.OfType<Record>().Where(r => r.PbxTenantId == pbxTenantId).ToList())
                table.Remove(record.Id);
        }
    }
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

    public static Task<GenericResponse<T>> InUse<T>(string what, string id) =>
        Fail<T>("PBX_ASSET_IN_USE", $"{what} '{id}' is in use by another record.");

    public static Task<GenericResponse<T>> Unimplemented<T>() => throw UnimplementedError();

    /// <summary>The answer to an operation that no controller calls.</summary>
    public static RpcException UnimplementedError() =>
        new(new Status(StatusCode.Unimplemented, "The stand-in back end does not serve this operation."));

    /// <summary>One page of items (pages count from 1) and the total before paging.</summary>
    public static (List<T> Items, int Total) Page<T>(IEnumerable<T> items, int page, int pageSize)
    {
        var all = items.ToList();
        var size = pageSize > 0 ? pageSize : all.Count;
        return (all.Skip(Math.Max(page - 1, 0) * size).Take(size).ToList(), all.Count);
    }

    /// <summary>True when two PBX state names (directions, call states, ...) are the same, ignoring case.</summary>
    public static bool Is(string value, string expected) => string.Equals(value, expected, StringComparison.OrdinalIgnoreCase);

    /// <summary>True when <paramref name="value"/> holds <paramref name="search"/>, ignoring case; no search matches all.</summary>
    public static bool Matches(string search, params string[] values) =>
        string.IsNullOrEmpty(search) || values.Any(v => v?.Contains(search, StringComparison.OrdinalIgnoreCase) == true);

    /// <summary>
    /// Copies to <paramref name="target"/> each value of <paramref name="source"/> that was sent (not
    /// null, not an empty string) and that a property of the same name and type can hold.
    /// </summary>
    public static T Apply<T>(object source, T target)
    {
        foreach (var property in source.GetType().GetProperties())
        {
            var value = property.GetValue(source);
            var to = typeof(T).GetProperty(property.Name);
            if (value is null or "" || to is not { CanWrite: true } || !to.PropertyType.IsInstanceOfType(value))
                continue;
            to.SetValue(target, value);
        }

        return target;
    }

    /// <summary>A metadata value that the module's ConfigureCallContext forwarded.</summary>
    public static string Caller(CallContext context, string key) => context.RequestHeaders?.GetValue(key);
}
