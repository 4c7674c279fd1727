/*
 * Defines the code-first gRPC contract for IVR menus and the options inside them. The first five
 * operations manage whole menus, and the last four manage options through list, create, update and
 * delete. There is no call to get a single option, so a caller reads options through the list
 * call. Every method takes an optional CallContext and returns a GenericResponse.
 */
using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.IvrMenu;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the IVR Menus microservice for managing interactive voice response menus and their options.
    /// </summary>
    [ServiceContract]
    public interface IIvrMenuService
    {
        [OperationContract]
        public Task<GenericResponse<CreateIvrMenuResponse>> CreateIvrMenu(CreateIvrMenuRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateIvrMenuResponse>> UpdateIvrMenu(UpdateIvrMenuRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetIvrMenuResponse>> GetIvrMenu(GetIvrMenuRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetAllIvrMenusResponse>> GetAllIvrMenus(GetAllIvrMenusRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteIvrMenuResponse>> DeleteIvrMenu(DeleteIvrMenuRequest request, CallContext context = default);

        /// <summary>
        /// Options have no single-item get, so this list is the only read path for them, and
        /// clients that edit one option read it from here first.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<ListIvrOptionsResponse>> ListIvrOptions(ListIvrOptionsRequest request, CallContext context = default);

        /// <summary>
        /// The option calls use their own request types, separate from the menu calls above, and
        /// the contract itself does not show how an option is tied to its menu.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<CreateIvrOptionResponse>> CreateIvrOption(CreateIvrOptionRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateIvrOptionResponse>> UpdateIvrOption(UpdateIvrOptionRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteIvrOptionResponse>> DeleteIvrOption(DeleteIvrOptionRequest request, CallContext context = default);
    }
}
