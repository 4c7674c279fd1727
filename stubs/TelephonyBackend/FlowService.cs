// Stand-in telephony back end: the legacy call flows (IFlowService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Flow;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class Flow : Record
{
    public string Name { get; set; }
    public string Description { get; set; }
    public List<FlowStep> Steps { get; set; } = [];
    public bool Enabled { get; set; } = true;
    public string OwnerUserId { get; set; }

    /// <summary>A step argument may name a record (an announcement, a time group, ...).</summary>
    public override IEnumerable<string> References =>
        Steps.Where(step => step.Arguments != null).SelectMany(step => step.Arguments.Values).Select(value => value?.ToString());
}

public sealed class FlowService(PbxStore store) : IFlowService
{
    /// <summary>A user's main flow: ring the extension, then voicemail.</summary>
    public static Flow MainFlow(PbxUser user, Extension extension) => new()
    {
        PbxTenantId = user.PbxTenantId, TenantCode = user.TenantCode, Name = $"{user.Name} main", OwnerUserId = user.Id,
        Steps =
        [
            new FlowStep { Application = "Dial", Arguments = new() { ["extension"] = extension.Number } },
            new FlowStep { Application = "Voicemail", Arguments = new() { ["voicemailBoxId"] = user.VoicemailBoxId ?? string.Empty } },
        ],
    };

    public Task<GenericResponse<CreateFlowResponse>> CreateFlow(CreateFlowRequest request, CallContext context = default)
    {
        var flow = store.Add(new Flow
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Name = request.Name, Description = request.Description,
            Steps = request.Steps ?? [],
        }, "flow");
        return Reply.Ok(new CreateFlowResponse { PbxFlowId = flow.Id, PbxTenantId = flow.PbxTenantId, Name = flow.Name, Success = true });
    }

    public Task<GenericResponse<GetFlowResponse>> GetFlow(GetFlowRequest request, CallContext context = default)
    {
        var flow = store.Find<Flow>(request.PbxFlowId);
        if (flow == null)
            return Reply.NotFound<GetFlowResponse>("Flow", request.PbxFlowId);
        return Reply.Ok(new GetFlowResponse
        {
            PbxFlowId = flow.Id, PbxTenantId = flow.PbxTenantId, Name = flow.Name, Description = flow.Description, Steps = flow.Steps,
            Enabled = flow.Enabled, CreatedAt = flow.CreatedAt.ToString("O"), UpdatedAt = flow.UpdatedAt?.ToString("O"),
        });
    }

    public Task<GenericResponse<UpdateFlowResponse>> UpdateFlow(UpdateFlowRequest request, CallContext context = default)
    {
        var flow = store.Find<Flow>(request.PbxFlowId);
        if (flow == null)
            return Reply.NotFound<UpdateFlowResponse>("Flow", request.PbxFlowId);
        flow.Name = request.Name ?? flow.Name;
        flow.Description = request.Description ?? flow.Description;
        flow.Steps = request.Steps ?? flow.Steps;
        flow.Enabled = request.Enabled ?? flow.Enabled;
        flow.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateFlowResponse { PbxFlowId = flow.Id, PbxTenantId = flow.PbxTenantId, Success = true, Message = "Flow updated." });
    }

    public Task<GenericResponse<DeleteFlowResponse>> DeleteFlow(DeleteFlowRequest request, CallContext context = default)
    {
        return store.Table<Flow>().TryRemove(request.PbxFlowId ?? string.Empty, out var flow)
            ? Reply.Ok(new DeleteFlowResponse { PbxFlowId = flow.Id, PbxTenantId = flow.PbxTenantId, Success = true, Message = "Flow deleted." })
            : Reply.NotFound<DeleteFlowResponse>("Flow", request.PbxFlowId);
    }

    public Task<GenericResponse<GetAllFlowsResponse>> GetAllFlows(GetAllFlowsRequest request, CallContext context = default)
    {
        var (items, total) = Reply.Page(store.OfTenant<Flow>(null, request.TenantCode), request.Page, request.PageSize);
        return Reply.Ok(new GetAllFlowsResponse
        {
            Flows = items.Select(f => new FlowDto
            {
                Id = f.Id, PbxTenantId = f.PbxTenantId, Name = f.Name, Description = f.Description, Steps = f.Steps, Enabled = f.Enabled,
                CreatedAt = f.CreatedAt.ToString("O"), UpdatedAt = f.UpdatedAt?.ToString("O"),
            }).ToList(),
            Total = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }
}
