using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.FlowBuilder;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Flow builder: flows and their steps, the step applications the PBX offers, and whole flow
/// definitions saved, validated, replaced or diverted in one call.
/// </summary>
[ServiceContract]
public interface ICallFlowBuilderService
{
    /// <summary>
    /// Creates a flow with no steps.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<CreateFlowBuilderResponse>> CreateFlow(CreateFlowBuilderRequest request, CallContext context = default);

    /// <summary>
    /// Gets a flow and its steps.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetFlowBuilderResponse>> GetFlow(GetFlowBuilderRequest request, CallContext context = default);

    /// <summary>
    /// Lists a tenant's flows with their steps, filtered and paged.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllFlowsBuilderResponse>> GetAllFlows(GetAllFlowsBuilderRequest request, CallContext context = default);

    /// <summary>
    /// Renames or re-describes a flow, or turns it on or off.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateFlowBuilderResponse>> UpdateFlow(UpdateFlowBuilderRequest request, CallContext context = default);

    /// <summary>
    /// Deletes a flow and its steps.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteFlowBuilderResponse>> DeleteFlow(DeleteFlowBuilderRequest request, CallContext context = default);

    /// <summary>
    /// Lists a flow's steps in priority order.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ListFlowStepsResponse>> ListFlowSteps(ListFlowStepsRequest request, CallContext context = default);

    /// <summary>
    /// Adds a step to a flow.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<CreateFlowStepResponse>> CreateFlowStep(CreateFlowStepRequest request, CallContext context = default);

    /// <summary>
    /// Changes the fields of a step that are sent.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateFlowStepResponse>> UpdateFlowStep(UpdateFlowStepRequest request, CallContext context = default);

    /// <summary>
    /// Removes a step from its flow.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteFlowStepResponse>> DeleteFlowStep(DeleteFlowStepRequest request, CallContext context = default);

    /// <summary>
    /// Lists the step applications the PBX offers.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllFlowApplicationsResponse>> GetAllApplications(GetAllFlowApplicationsRequest request, CallContext context = default);

    /// <summary>
    /// Gets one step application by name.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetFlowApplicationResponse>> GetApplication(GetFlowApplicationRequest request, CallContext context = default);

    /// <summary>
    /// Saves a whole definition as the flows and steps it describes.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<SaveFlowDefinitionResponse>> SaveFlowDefinition(SaveFlowDefinitionRequest request, CallContext context = default);

    /// <summary>
    /// Checks a definition without saving it; takes the same request as SaveFlowDefinition.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ValidateFlowDefinitionResponse>> ValidateFlowDefinition(SaveFlowDefinitionRequest request, CallContext context = default);

    /// <summary>
    /// Reports whether an entity has its entry and handoff flows.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetEntityFlowReadinessResponse>> GetEntityFlowReadiness(GetEntityFlowReadinessRequest request, CallContext context = default);

    /// <summary>
    /// Replaces an entity's definition with a new one.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ReplaceFlowDefinitionResponse>> ReplaceFlowDefinition(ReplaceFlowDefinitionRequest request, CallContext context = default);

    /// <summary>
    /// Adds the step that diverts the calling entity's calls to another entity.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<ApplyCallDivertResponse>> ApplyCallDivert(ApplyCallDivertRequest request, CallContext context = default);
}
