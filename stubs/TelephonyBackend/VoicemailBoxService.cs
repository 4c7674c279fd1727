// Stand-in telephony back end: voicemail boxes (IVoicemailBoxService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.VoicemailBox;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class VoicemailBox : Record
{
    public string MailboxNumber { get; set; }
    public string Name { get; set; }
    public string ExtensionId { get; set; }
    public string UserId { get; set; }
    public int? MaxMessageLength { get; set; }
    public int? MaxMessages { get; set; }
    public int? MinMessageLength { get; set; }
    public bool Enabled { get; set; } = true;
    public string GreetingAnnouncementId { get; set; }
    public string BusyGreetingAnnouncementId { get; set; }
    public List<string> ForwardEmails { get; set; } = [];

    public override IEnumerable<string> References => [GreetingAnnouncementId, BusyGreetingAnnouncementId];
}

public sealed class VoicemailBoxService(PbxStore store) : IVoicemailBoxService
{
    public Task<GenericResponse<CreateVoicemailBoxResponse>> CreateVoicemailBox(CreateVoicemailBoxRequest request, CallContext context = default)
    {
        var box = store.Add(new VoicemailBox
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, MailboxNumber = request.MailboxNumber, Name = request.Name,
            ExtensionId = request.ExtensionId, MaxMessageLength = request.MaxMessageLength, MaxMessages = request.MaxMessages,
            MinMessageLength = request.MinMessageLength, Enabled = request.Enabled, GreetingAnnouncementId = request.GreetingAnnouncementId,
            ForwardEmails = request.ForwardEmails ?? [],
        }, "voicemail");
        return Reply.Ok(new CreateVoicemailBoxResponse
        {
            VoicemailBoxId = box.Id, PbxTenantId = box.PbxTenantId, MailboxNumber = box.MailboxNumber, Name = box.Name,
            ExtensionId = box.ExtensionId, Success = true, CreatedAt = box.CreatedAt,
        });
    }

    public Task<GenericResponse<GetVoicemailBoxResponse>> GetVoicemailBox(GetVoicemailBoxRequest request, CallContext context = default)
    {
        var box = store.Find<VoicemailBox>(request.VoicemailBoxId);
        return box == null ? Reply.NotFound<GetVoicemailBoxResponse>("Voicemail box", request.VoicemailBoxId) : Reply.Ok(ToResponse(box));
    }

    /// <summary>Search looks in the name and mailbox number; the short code is the mailbox number.</summary>
    public Task<GenericResponse<GetAllVoicemailBoxesResponse>> GetAllVoicemailBoxes(GetAllVoicemailBoxesRequest request, CallContext context = default)
    {
        var boxes = store.OfTenant<VoicemailBox>(request.PbxTenantId)
            .Where(b => Reply.Matches(request.Search, b.Name, b.MailboxNumber))
            .Where(b => request.ShortCode == null || b.MailboxNumber == request.ShortCode)
            .Where(b => request.Ids == null || request.Ids.Contains(b.Id));
        var (items, total) = Reply.Page(boxes, request.Page, request.PageSize);
        return Reply.Ok(new GetAllVoicemailBoxesResponse
        {
            VoicemailBoxes = items.Select(ToResponse).ToList(), TotalCount = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }

    public Task<GenericResponse<UpdateVoicemailBoxResponse>> UpdateVoicemailBox(UpdateVoicemailBoxRequest request, CallContext context = default)
    {
        var box = store.Find<VoicemailBox>(request.VoicemailBoxId);
        if (box == null)
            return Reply.NotFound<UpdateVoicemailBoxResponse>("Voicemail box", request.VoicemailBoxId);
        box.Name = request.Name ?? box.Name;
        box.MailboxNumber = request.MailboxNumber ?? box.MailboxNumber;
        box.MaxMessageLength = request.MaxMessageLength ?? box.MaxMessageLength;
        box.MaxMessages = request.MaxMessages ?? box.MaxMessages;
        box.Enabled = request.Enabled ?? box.Enabled;
        box.GreetingAnnouncementId = request.GreetingAnnouncementId ?? box.GreetingAnnouncementId;
        box.BusyGreetingAnnouncementId = request.BusyGreetingAnnouncementId ?? box.BusyGreetingAnnouncementId;
        box.ForwardEmails = request.ForwardEmails ?? box.ForwardEmails;
        box.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateVoicemailBoxResponse { VoicemailBoxId = box.Id, Success = true, UpdatedAt = box.UpdatedAt.Value });
    }

    public Task<GenericResponse<DeleteVoicemailBoxResponse>> DeleteVoicemailBox(DeleteVoicemailBoxRequest request, CallContext context = default)
    {
        return store.Table<VoicemailBox>().TryRemove(request.VoicemailBoxId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteVoicemailBoxResponse { VoicemailBoxId = request.VoicemailBoxId, Success = true, DeletedAt = DateTime.UtcNow })
            : Reply.NotFound<DeleteVoicemailBoxResponse>("Voicemail box", request.VoicemailBoxId);
    }

    private GetVoicemailBoxResponse ToResponse(VoicemailBox box) => new()
    {
        VoicemailBoxId = box.Id, PbxTenantId = box.PbxTenantId, MailboxNumber = box.MailboxNumber, Name = box.Name,
        ExtensionId = box.ExtensionId, UserId = box.UserId, Enabled = box.Enabled, CreatedAt = box.CreatedAt, UpdatedAt = box.UpdatedAt,
        ForwardEmails = box.ForwardEmails, IsAssigned = box.ExtensionId != null || box.UserId != null,
        GreetingAnnouncementId = box.GreetingAnnouncementId,
        GreetingAnnouncementName = store.Find<Announcement>(box.GreetingAnnouncementId)?.Name,
        AssignedFlowIds = store.NamedBy(box.Id).Where(record => record is Flow or BuilderFlow).Select(flow => flow.Id).ToList(),
    };
}
