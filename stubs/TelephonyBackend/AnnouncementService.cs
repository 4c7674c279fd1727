// Stand-in telephony back end: announcements (IAnnouncementService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Announcement;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class Announcement : Record
{
    public string Type { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Text { get; set; }
    public string VoicePreset { get; set; }
    public string AudioUrl { get; set; }
    public byte[] Audio { get; set; }
    public bool Enabled { get; set; } = true;
}

public sealed class AnnouncementService(PbxStore store) : IAnnouncementService
{
    public Task<GenericResponse<CreateAnnouncementResponse>> CreateAnnouncement(CreateAnnouncementRequest request, CallContext context = default)
    {
        if (request.AudioFile is not { Length: > 0 } && string.IsNullOrWhiteSpace(request.AudioUrl) && string.IsNullOrWhiteSpace(request.Text))
            return Reply.Fail<CreateAnnouncementResponse>("INVALID_INPUT", "An announcement needs audio, an audio URL or text.");
        var announcement = store.Add(new Announcement
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Type = request.AnnouncementType,
            Name = request.AnnouncementName, Text = request.Text, VoicePreset = request.VoicePreset,
            AudioUrl = request.AudioUrl, Audio = request.AudioFile,
        }, "announcement");
        return Reply.Ok(new CreateAnnouncementResponse
        {
            PbxAnnouncementId = announcement.Id, PbxTenantId = announcement.PbxTenantId, AnnouncementType = announcement.Type,
            AnnouncementName = announcement.Name, TenantCode = announcement.TenantCode, CreatedAt = announcement.CreatedAt, Success = true,
        });
    }

    public Task<GenericResponse<UpdateAnnouncementResponse>> UpdateAnnouncement(UpdateAnnouncementRequest request, CallContext context = default)
    {
        var announcement = store.Find<Announcement>(request.PbxAnnouncementId);
        if (announcement == null)
            return Reply.NotFound<UpdateAnnouncementResponse>("Announcement", request.PbxAnnouncementId);
        announcement.Name = request.Name ?? announcement.Name;
        announcement.Description = request.Description ?? announcement.Description;
        announcement.Enabled = request.Enabled ?? announcement.Enabled;
        announcement.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateAnnouncementResponse
        {
            PbxAnnouncementId = announcement.Id, PbxTenantId = announcement.PbxTenantId, Success = true,
            UpdatedAt = announcement.UpdatedAt.Value, Message = "Announcement updated.",
        });
    }

    /// <summary>By id, or else the tenant's first announcement of the type asked.</summary>
    public Task<GenericResponse<GetAnnouncementResponse>> GetAnnouncement(GetAnnouncementRequest request, CallContext context = default)
    {
        var announcement = !string.IsNullOrEmpty(request.PbxAnnouncementId)
            ? store.Find<Announcement>(request.PbxAnnouncementId)
            : store.OfTenant<Announcement>(request.PbxTenantId, request.TenantCode)
                .FirstOrDefault(a => Reply.Is(a.Type, request.AnnouncementType));
        if (announcement == null)
            return Reply.NotFound<GetAnnouncementResponse>("Announcement", request.PbxAnnouncementId ?? request.AnnouncementType);
        return Reply.Ok(new GetAnnouncementResponse
        {
            PbxAnnouncementId = announcement.Id, PbxTenantId = announcement.PbxTenantId, AnnouncementType = announcement.Type,
            TenantCode = announcement.TenantCode, Name = announcement.Name, Text = announcement.Text, VoicePreset = announcement.VoicePreset,
            AudioUrl = announcement.AudioUrl, Enabled = announcement.Enabled, CreatedAt = announcement.CreatedAt, UpdatedAt = announcement.UpdatedAt,
        });
    }

    public Task<GenericResponse<DeleteAnnouncementResponse>> DeleteAnnouncement(DeleteAnnouncementRequest request, CallContext context = default)
    {
        var announcement = store.Find<Announcement>(request.PbxAnnouncementId);
        if (announcement == null)
            return Reply.NotFound<DeleteAnnouncementResponse>("Announcement", request.PbxAnnouncementId);
        if (store.IsInUse(announcement.Id))
            return Reply.InUse<DeleteAnnouncementResponse>("Announcement", announcement.Id);
        store.Table<Announcement>().TryRemove(announcement.Id, out _);
        return Reply.Ok(new DeleteAnnouncementResponse
        {
            PbxAnnouncementId = announcement.Id, PbxTenantId = announcement.PbxTenantId, DeletedAt = DateTime.UtcNow, Success = true,
        });
    }

    public Task<GenericResponse<GetAllAnnouncementsResponse>> GetAllAnnouncements(GetAllAnnouncementsRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<Announcement>(request.PbxTenantId, request.TenantCode), request.Page, request.PageSize);
        return Reply.Ok(new GetAllAnnouncementsResponse
        {
            Announcements = items.Select(a => new AnnouncementDto
            {
                Id = a.Id, PbxTenantId = a.PbxTenantId, Name = a.Name, Description = a.Description, Type = a.Type,
                AudioUrl = a.AudioUrl, TtsText = a.Text, TtsVoice = a.VoicePreset, Enabled = a.Enabled,
                CreatedAt = a.CreatedAt.ToString("O"), UpdatedAt = a.UpdatedAt?.ToString("O") ?? string.Empty,
            }).ToList(),
            Total = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }
}
