// Stand-in telephony back end: music-on-hold classes and their files, which keep the uploaded
// bytes (IMohClassService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.MohClass;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class MohFile
{
    public MohFileDto Dto { get; set; }
    public byte[] Audio { get; set; }
    public string AudioUrl { get; set; }
}

public sealed class MohClass : Record
{
    public MohClassDto Settings { get; set; }
    public List<MohFile> Files { get; set; } = [];

    public MohClassDto ToDto()
    {
        Settings.Files = Files.OrderBy(f => f.Dto.DisplayOrder).Select(f => f.Dto).ToList();
        Settings.FileCount = Files.Count;
        return Settings;
    }
}

public sealed class MohClassService(PbxStore store) : IMohClassService
{
    public Task<GenericResponse<CreateMohClassResponse>> CreateMohClass(CreateMohClassRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.Name))
            return Reply.Fail<CreateMohClassResponse>("INVALID_INPUT", "A MOH class needs a name.");
        var mohClass = store.Add(new MohClass
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Settings = Reply.Apply(request, new MohClassDto { Enabled = true }),
        }, "moh");
        mohClass.Settings.PbxMohClassId = mohClass.Id;
        mohClass.Settings.PbxTenantId = mohClass.PbxTenantId;
        mohClass.Settings.CreatedAt = mohClass.CreatedAt;
        return Reply.Ok(new CreateMohClassResponse { MohClass = mohClass.ToDto(), Success = true });
    }

    public Task<GenericResponse<GetMohClassResponse>> GetMohClass(GetMohClassRequest request, CallContext context = default)
    {
        var mohClass = store.Find<MohClass>(request.PbxMohClassId);
        return mohClass == null ? Reply.NotFound<GetMohClassResponse>("MOH class", request.PbxMohClassId) : Reply.Ok(new GetMohClassResponse { MohClass = mohClass.ToDto() });
    }

    public Task<GenericResponse<GetAllMohClassesResponse>> GetAllMohClasses(GetAllMohClassesRequest request, CallContext context = default)
    {
        var classes = store.OfTenant<MohClass>(request.PbxTenantId).Where(c => !request.EnabledOnly || c.Settings.Enabled != false);
        var (items, total) = Reply.Page(classes, request.Page, request.PageSize);
        return Reply.Ok(new GetAllMohClassesResponse
        {
            MohClasses = items.Select(c => c.ToDto()).ToList(), TotalCount = total, Page = request.Page, PageSize = request.PageSize,
            PbxTenantId = request.PbxTenantId,
        }, total);
    }

    public Task<GenericResponse<UpdateMohClassResponse>> UpdateMohClass(UpdateMohClassRequest request, CallContext context = default)
    {
        var mohClass = store.Find<MohClass>(request.PbxMohClassId);
        if (mohClass == null)
            return Reply.NotFound<UpdateMohClassResponse>("MOH class", request.PbxMohClassId);
        Reply.Apply(request, mohClass.Settings);
        mohClass.Settings.UpdatedAt = mohClass.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateMohClassResponse { MohClass = mohClass.ToDto(), Success = true });
    }

    public Task<GenericResponse<DeleteMohClassResponse>> DeleteMohClass(DeleteMohClassRequest request, CallContext context = default)
    {
        var mohClass = store.Find<MohClass>(request.PbxMohClassId);
        if (mohClass == null)
            return Reply.NotFound<DeleteMohClassResponse>("MOH class", request.PbxMohClassId);
        if (store.IsInUse(mohClass.Id))
            return Reply.InUse<DeleteMohClassResponse>("MOH class", mohClass.Id);
        store.Table<MohClass>().TryRemove(mohClass.Id, out _);
        return Reply.Ok(new DeleteMohClassResponse { Success = true });
    }

    public Task<GenericResponse<UploadMohFileResponse>> UploadMohFile(UploadMohFileRequest request, CallContext context = default)
    {
        var mohClass = store.Find<MohClass>(request.PbxMohClassId);
        if (mohClass == null)
            return Reply.NotFound<UploadMohFileResponse>("MOH class", request.PbxMohClassId);
        if (request.AudioFile is not { Length: > 0 } && string.IsNullOrWhiteSpace(request.AudioUrl))
            return Reply.Fail<UploadMohFileResponse>("INVALID_INPUT", "Either AudioFile or AudioUrl must be provided.");
        var fileName = request.FileName ?? Path.GetFileName(request.AudioUrl?.Split('?', '#')[0]);
        var file = new MohFile
        {
            Audio = request.AudioFile, AudioUrl = request.AudioUrl,
            Dto = new MohFileDto
            {
                PbxFileId = store.NewId("mohfile"), PbxMohClassId = mohClass.Id, Filename = fileName,
                FormatOriginal = Path.GetExtension(fileName)?.TrimStart('.').ToLowerInvariant(), FilesizeBytes = request.AudioFile?.LongLength,
                DisplayOrder = mohClass.Files.Count + 1, Enabled = true, CreatedAt = DateTime.UtcNow,
            },
        };
        mohClass.Files.Add(file);
        return Reply.Ok(new UploadMohFileResponse { File = file.Dto, Success = true });
    }

    private MohFile FindFile(string classId, string fileId) =>
        store.Find<MohClass>(classId)?.Files.FirstOrDefault(f => f.Dto.PbxFileId == fileId);

    public Task<GenericResponse<GetMohFileResponse>> GetMohFile(GetMohFileRequest request, CallContext context = default)
    {
        var file = FindFile(request.PbxMohClassId, request.PbxFileId);
        return file == null ? Reply.NotFound<GetMohFileResponse>("MOH file", request.PbxFileId) : Reply.Ok(new GetMohFileResponse { File = file.Dto });
    }

    public Task<GenericResponse<UpdateMohFileResponse>> UpdateMohFile(UpdateMohFileRequest request, CallContext context = default)
    {
        var file = FindFile(request.PbxMohClassId, request.PbxFileId);
        if (file == null)
            return Reply.NotFound<UpdateMohFileResponse>("MOH file", request.PbxFileId);
        file.Dto.Enabled = request.Enabled ?? file.Dto.Enabled;
        file.Dto.DisplayOrder = request.DisplayOrder ?? file.Dto.DisplayOrder;
        return Reply.Ok(new UpdateMohFileResponse { File = file.Dto, Success = true });
    }

    public Task<GenericResponse<DeleteMohFileResponse>> DeleteMohFile(DeleteMohFileRequest request, CallContext context = default)
    {
        var file = FindFile(request.PbxMohClassId, request.PbxFileId);
        return file != null && store.Find<MohClass>(request.PbxMohClassId).Files.Remove(file)
            ? Reply.Ok(new DeleteMohFileResponse { Success = true })
            : Reply.NotFound<DeleteMohFileResponse>("MOH file", request.PbxFileId);
    }
}
