// Stand-in telephony back end: users, each with an extension, a voicemail box and a main flow
// (IPbxUserService), and the extension list (IExtensionService).
using System.Security.Cryptography;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Extension;
using cyvitix.telephony.contract.Models.Flow;
using cyvitix.telephony.contract.Models.User;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class PbxUser : Record
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string ShortCode { get; set; }
    public string Timezone { get; set; }
    public bool Enabled { get; set; } = true;
    public string ExtensionId { get; set; }
    public string VoicemailBoxId { get; set; }
    public string VoicemailPin { get; set; }
    public bool? SimultaneousRing { get; set; }
}

public sealed class Extension : Record
{
    public string UserId { get; set; }
    public string Number { get; set; }
    public string Name { get; set; }
    public string SipUsername { get; set; }
    public string SipPassword { get; set; }
    public string CallerIdName { get; set; }
    public string CallerIdNum { get; set; }
    public int? RingTimeout { get; set; }
    public bool? VoicemailEnabled { get; set; }
    public bool? DndEnabled { get; set; }
    public bool? Enabled { get; set; } = true;
}

public sealed class PbxUserService(PbxStore store) : IPbxUserService
{
    /// <summary>Extension numbers are given out from 1000 up, the first one the tenant does not use.</summary>
    private const int FirstExtensionNumber = 1000;

    public Task<GenericResponse<CreateUserResponse>> CreateUser(CreateUserRequest request, CallContext context = default)
    {
        var taken = store.OfTenant<Extension>(request.PbxTenantId).Select(e => e.Number).ToHashSet();
        var number = request.ExtensionNumber;
        if (number != null && taken.Contains(number))
            return Reply.Fail<CreateUserResponse>("EXTENSION_IN_USE", $"Extension {number} is already in use.");
        number ??= Enumerable.Range(FirstExtensionNumber, taken.Count + 1).Select(n => n.ToString()).First(n => !taken.Contains(n));

        var name = $"{request.FirstName} {request.LastName}".Trim();
        var user = store.Add(new PbxUser
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Name = name, Email = request.Email,
            Timezone = request.Timezone, VoicemailPin = request.VoicemailPin,
        }, "user");
        var extension = store.Add(new Extension
        {
            PbxTenantId = user.PbxTenantId, TenantCode = user.TenantCode, UserId = user.Id, Number = number, Name = name,
            SipUsername = $"{number}_{user.TenantCode ?? user.PbxTenantId}", SipPassword = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)),
            CallerIdName = name, CallerIdNum = number, VoicemailEnabled = request.VoicemailEnabled,
        }, "ext");
        user.ExtensionId = extension.Id;
        if (request.VoicemailEnabled)
        {
            user.VoicemailBoxId = store.Add(new VoicemailBox
            {
                PbxTenantId = user.PbxTenantId, TenantCode = user.TenantCode, MailboxNumber = number, Name = name,
                ExtensionId = extension.Id, UserId = user.Id,
            }, "voicemail").Id;
        }

        var mainFlow = request.CreateFlows ? store.Add(FlowService.MainFlow(user, extension), "flow") : null;
        return Reply.Ok(new CreateUserResponse
        {
            TenantCode = user.TenantCode, PbxUserId = user.Id, PbxTenantId = user.PbxTenantId, ExtensionId = extension.Id,
            ExtensionNumber = number, MainFlowId = mainFlow?.Id ?? string.Empty, SipUsername = extension.SipUsername,
            SipPassword = extension.SipPassword, Success = true, CreatedAt = user.CreatedAt, VoicemailBoxId = user.VoicemailBoxId,
        });
    }

    public Task<GenericResponse<GetUserResponse>> GetUser(GetUserRequest request, CallContext context = default)
    {
        var user = store.Find<PbxUser>(request.PbxUserId);
        return user == null ? Reply.NotFound<GetUserResponse>("User", request.PbxUserId) : Reply.Ok(ToResponse(user));
    }

    public Task<GenericResponse<GetAllUsersResponse>> GetAllUsers(GetAllUsersRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<PbxUser>(request.PbxTenantId), request.Page, request.PageSize);
        return Reply.Ok(new GetAllUsersResponse
        {
            Users = items.Select(ToResponse).ToList(), TotalCount = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }

    public Task<GenericResponse<UpdateUserResponse>> UpdateUser(UpdateUserRequest request, CallContext context = default)
    {
        var user = store.Find<PbxUser>(request.PbxUserId);
        if (user == null)
            return Reply.NotFound<UpdateUserResponse>("User", request.PbxUserId);
        user.Name = request.Name ?? user.Name;
        user.ShortCode = request.ShortCode ?? user.ShortCode;
        user.Timezone = request.Timezone ?? user.Timezone;
        user.Enabled = request.Enabled ?? user.Enabled;
        user.ExtensionId = request.ExtensionId ?? user.ExtensionId;
        user.VoicemailPin = request.VoicemailPin ?? user.VoicemailPin;
        user.SimultaneousRing = request.SimultaneousRing ?? user.SimultaneousRing;
        user.UpdatedAt = DateTime.UtcNow;
        if (store.Find<Extension>(user.ExtensionId) is { } extension)
        {
            extension.Number = request.ExtensionNumber ?? extension.Number;
            extension.VoicemailEnabled = request.VoicemailEnabled ?? extension.VoicemailEnabled;
            extension.RingTimeout = request.RingTimeout ?? extension.RingTimeout;
            extension.Name = request.Name ?? extension.Name;
            extension.UpdatedAt = user.UpdatedAt;
        }

        return Reply.Ok(new UpdateUserResponse
        {
            PbxUserId = user.Id, PbxTenantId = user.PbxTenantId, Success = true, UpdatedAt = user.UpdatedAt.Value, Message = "User updated.",
        });
    }

    public Task<GenericResponse<DeleteUserResponse>> DeleteUser(DeleteUserRequest request, CallContext context = default)
    {
        if (!store.Table<PbxUser>().TryRemove(request.PbxUserId ?? string.Empty, out var user))
            return Reply.NotFound<DeleteUserResponse>("User", request.PbxUserId);
        if (request.DeleteFlows)
        {
            foreach (var flow in store.Table<Flow>().Values.Where(f => f.OwnerUserId == user.Id))
                store.Table<Flow>().TryRemove(flow.Id, out _);
        }

        if (request.DeleteExtension)
        {
            store.Table<Extension>().TryRemove(user.ExtensionId ?? string.Empty, out _);
            store.Table<VoicemailBox>().TryRemove(user.VoicemailBoxId ?? string.Empty, out _);
        }

        return Reply.Ok(new DeleteUserResponse
        {
            PbxUserId = user.Id, PbxTenantId = user.PbxTenantId, Success = true, DeletedAt = DateTime.UtcNow, Message = "User deleted.",
            FlowsDeleted = request.DeleteFlows, ExtensionDeleted = request.DeleteExtension,
        });
    }

    /// <summary>Gives the user's extension a new caller id number, kept as a caller-id record of its own.</summary>
    public Task<GenericResponse<SetOutboundCallerIdResponse>> SetOutboundCallerId(SetOutboundCallerIdRequest request, CallContext context = default)
    {
        var user = store.Find<PbxUser>(request.UserId);
        var extension = store.Find<Extension>(user?.ExtensionId);
        if (extension == null)
            return Reply.NotFound<SetOutboundCallerIdResponse>("User extension", request.UserId);
        var oldNumber = extension.CallerIdNum ?? string.Empty;
        extension.CallerIdNum = request.NewPhoneNumber;
        extension.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new SetOutboundCallerIdResponse
        {
            CallerIdId = store.NewId("callerid"), ExtensionId = extension.Id, OldPhoneNumber = oldNumber, NewPhoneNumber = request.NewPhoneNumber,
            Message = $"Outbound caller id changed from {oldNumber} to {request.NewPhoneNumber}.",
        });
    }

    /// <summary>The tenant's enabled numbers that are free or assigned to the user.</summary>
    public Task<GenericResponse<GetUserPbxDialOutOptionsResponse>> GetUserPbxDialOutOptions(GetUserPbxDialOutOptionsRequest request, CallContext context = default)
    {
        var options = store.OfTenant<PhoneNumber>(null, request.TenantCode)
            .Where(p => p.Enabled && (!p.IsAssigned || p.UsedById == request.UamUserId))
            .Select(p => new PbxDialOutOptionDto
            {
                Id = p.Id, PhoneNumber = p.Number, AllocationType = p.AllocationType, PhoneType = p.PhoneType,
                UsedByType = p.UsedByType, UsedById = p.UsedById, DisplayName = p.CallerIdName ?? p.Description,
            }).ToList();
        return Reply.Ok(new GetUserPbxDialOutOptionsResponse { Options = options, Count = options.Count }, options.Count);
    }

    private GetUserResponse ToResponse(PbxUser user)
    {
        var extension = store.Find<Extension>(user.ExtensionId);
        return new GetUserResponse
        {
            PbxUserId = user.Id, PbxTenantId = user.PbxTenantId, Name = user.Name, ShortCode = user.ShortCode ?? string.Empty,
            Timezone = user.Timezone, Enabled = user.Enabled, ExtensionId = extension?.Id, ExtensionNumber = extension?.Number,
            VoicemailEnabled = extension?.VoicemailEnabled, RingTimeout = extension?.RingTimeout, SimultaneousRing = user.SimultaneousRing,
            SipUsername = extension?.SipUsername, CreatedAt = user.CreatedAt.ToString("O"), UpdatedAt = user.UpdatedAt?.ToString("O"),
        };
    }
}

public sealed class ExtensionService(PbxStore store) : IExtensionService
{
    /// <summary>Search looks in the name, number and SIP user name; the short code is the extension number.</summary>
    public Task<GenericResponse<GetAllExtensionsResponse>> GetAllExtensions(GetAllExtensionsRequest request, CallContext context = default)
    {
        var extensions = store.OfTenant<Extension>(null, request.TenantCode)
            .Where(e => Reply.Matches(request.Search, e.Name, e.Number, e.SipUsername))
            .Where(e => request.ShortCode == null || e.Number == request.ShortCode)
            .Where(e => request.Ids == null || request.Ids.Contains(e.Id));
        var (items, total) = Reply.Page(extensions, request.Page, request.PageSize);
        return Reply.Ok(new GetAllExtensionsResponse
        {
            Extensions = items.Select(e => new ExtensionDto
            {
                PbxExtensionId = e.Id, PbxTenantId = e.PbxTenantId, PbxUserId = e.UserId, ExtensionNumber = e.Number, Name = e.Name,
                SipUsername = e.SipUsername, PhoneNumber = store.OfTenant<PhoneNumber>(e.PbxTenantId).FirstOrDefault(p => p.ExtensionId == e.Id)?.Number,
                CallerIdName = e.CallerIdName, CallerIdNum = e.CallerIdNum, RingTimeout = e.RingTimeout, VoicemailEnabled = e.VoicemailEnabled,
                DndEnabled = e.DndEnabled, Enabled = e.Enabled, CreatedAt = e.CreatedAt, UpdatedAt = e.UpdatedAt,
            }).ToList(),
            TotalCount = total, Page = request.Page, PageSize = request.PageSize,
            PbxTenantId = TelephonyService.FindTenant(store, request.TenantCode)?.Id,
        }, total);
    }
}
