// Stand-in telephony back end: phone numbers, each a DID with its caller id (IPhoneNumberService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.PhoneNumber;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class PhoneNumber : Record
{
    public string Number { get; set; }
    public string CallerIdId { get; set; }
    public string Description { get; set; }
    public string CallerIdName { get; set; }
    public bool Enabled { get; set; }
    public int Priority { get; set; }
    public string PhoneType { get; set; }
    public string UsedById { get; set; }
    public string UsedByType { get; set; }
    public string FlowId { get; set; }
    public string ExtensionId { get; set; }
    public string AllocationType { get; set; }
    public bool IsAssigned => !string.IsNullOrEmpty(UsedById);
}

public sealed class PhoneNumberService(PbxStore store) : IPhoneNumberService
{
    private PhoneNumber FindNumber(string pbxTenantId, string number) =>
        store.OfTenant<PhoneNumber>(pbxTenantId).FirstOrDefault(p => p.Number == number);

    public Task<GenericResponse<CreatePhoneNumberResponse>> CreatePhoneNumber(CreatePhoneNumberRequest request, CallContext context = default)
    {
        if (FindNumber(request.PbxTenantId, request.PhoneNumber) != null)
            return Reply.Fail<CreatePhoneNumberResponse>("PHONE_NUMBER_EXISTS", $"Phone number '{request.PhoneNumber}' already exists.");
        var number = store.Add(new PhoneNumber
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Number = request.PhoneNumber, CallerIdId = store.NewId("callerid"),
            Description = request.Description, CallerIdName = request.CallerIdName, Enabled = request.Enabled, Priority = request.Priority,
            PhoneType = request.PhoneType,
        }, "did");
        return Reply.Ok(new CreatePhoneNumberResponse
        {
            PbxDidId = number.Id, PbxCallerIdId = number.CallerIdId, PbxTenantId = number.PbxTenantId, PhoneNumber = number.Number,
            TenantCode = number.TenantCode, CreatedAt = number.CreatedAt, Success = true,
        });
    }

    public Task<GenericResponse<AssignPhoneNumberResponse>> AssignPhoneNumber(AssignPhoneNumberRequest request, CallContext context = default)
    {
        var number = FindNumber(request.PbxTenantId, request.PhoneNumber);
        if (number == null)
            return Reply.NotFound<AssignPhoneNumberResponse>("Phone number", request.PhoneNumber);
        number.UsedById = request.UsedById;
        number.UsedByType = request.UsedByType;
        number.FlowId = request.PbxFlowId;
        number.ExtensionId = request.ExtensionId;
        number.AllocationType = request.AllocationType;
        number.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new AssignPhoneNumberResponse
        {
            PbxDidId = number.Id, PbxCallerIdId = number.CallerIdId, PbxTenantId = number.PbxTenantId, PhoneNumber = number.Number,
            PbxFlowId = number.FlowId, ExtensionId = number.ExtensionId, UsedById = number.UsedById, UsedByType = number.UsedByType,
            AssignedAt = number.UpdatedAt.Value, Success = true,
        });
    }

    public Task<GenericResponse<ReleasePhoneNumberResponse>> ReleasePhoneNumber(ReleasePhoneNumberRequest request, CallContext context = default)
    {
        var number = FindNumber(request.PbxTenantId, request.PhoneNumber);
        if (number == null)
            return Reply.NotFound<ReleasePhoneNumberResponse>("Phone number", request.PhoneNumber);
        Release(number);
        return Reply.Ok(new ReleasePhoneNumberResponse
        {
            PbxDidId = number.Id, PbxCallerIdId = number.CallerIdId, PbxTenantId = number.PbxTenantId, PhoneNumber = number.Number,
            ReleasedAt = number.UpdatedAt.Value, Success = true,
        });
    }

    private static void Release(PhoneNumber number)
    {
        number.UsedById = number.UsedByType = number.FlowId = number.ExtensionId = number.AllocationType = null;
        number.UpdatedAt = DateTime.UtcNow;
    }

    /// <summary>An assigned number is released first when ForceDelete is set, and refused otherwise.</summary>
    public Task<GenericResponse<DeletePhoneNumberResponse>> DeletePhoneNumber(DeletePhoneNumberRequest request, CallContext context = default)
    {
        var number = store.Find<PhoneNumber>(request.PbxDidId);
        if (number == null)
            return Reply.NotFound<DeletePhoneNumberResponse>("Phone number", request.PbxDidId);
        var wasAssigned = number.IsAssigned;
        if (wasAssigned && !request.ForceDelete)
            return Reply.Fail<DeletePhoneNumberResponse>("PHONE_NUMBER_ASSIGNED", $"Phone number '{number.Number}' is assigned; release it or force the delete.");
        Release(number);
        store.Table<PhoneNumber>().TryRemove(number.Id, out _);
        return Reply.Ok(new DeletePhoneNumberResponse
        {
            PbxDidId = number.Id, PbxCallerIdId = number.CallerIdId, PbxTenantId = number.PbxTenantId, PhoneNumber = number.Number,
            DidDeleted = true, CallerIdDeleted = true, WasReleased = wasAssigned, DeletedAt = DateTime.UtcNow, Success = true,
        });
    }

    public Task<GenericResponse<GetAllPhoneNumbersResponse>> GetAllPhoneNumbers(GetAllPhoneNumbersRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<PhoneNumber>(request.PbxTenantId, request.TenantCode), request.Page, request.PageSize);
        return Reply.Ok(new GetAllPhoneNumbersResponse
        {
            PhoneNumbers = items.Select(p => new PhoneNumberDto
            {
                PbxDidId = p.Id, PhoneNumber = p.Number, Description = p.Description, PbxFlowId = p.FlowId, Enabled = p.Enabled,
                PbxTenantId = p.PbxTenantId, CreatedAt = p.CreatedAt, UpdatedAt = p.UpdatedAt, UsedById = p.UsedById,
                UsedByType = p.UsedByType, UsedByName = store.Find<PbxUser>(p.UsedById)?.Name, IsAssigned = p.IsAssigned, PhoneType = p.PhoneType,
            }).ToList(),
            Total = total, Page = request.Page, PageSize = request.PageSize, PbxTenantId = request.PbxTenantId, Success = true,
            Message = $"{total} phone numbers.",
        }, total);
    }
}
