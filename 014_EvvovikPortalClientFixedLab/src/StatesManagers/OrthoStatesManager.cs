/*
 * Adapts the infrastructure ortho state manager to this assembly and exports it to MEF as a state
 * manager. Its constructor limits it to the ORTHO client type. Product builds the portal product
 * ID from the running assembly's file name. Requests for the order data view model contract are
 * redirected to the ortho view model.
 */
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using System;
using System.Collections.Generic;
using Evvovik.PortalClient.FixedLab.ViewModels;
using System.ComponentModel.Composition;
using System.Reflection;

namespace Evvovik.PortalClient.FixedLab.StatesManagers
{
    [Export(typeof(IStateManager))]
    public class OrthoStatesManager : InfrastructureService.OrthoStatesManager
    {
        #region Members

        /// <summary>
        /// MEF supplies each argument from its catalog by the contract type named in its Import
        /// attribute.
        /// </summary>
        [ImportingConstructor]
        public OrthoStatesManager([Import(typeof(IRuntimeData))] IRuntimeData runtimeData,
                             [Import(typeof(IMessageHandler))] IMessageHandler messageHandler,
                             [Import(typeof(IPortalClientData))] IPortalClientData portalClientData,
                             [Import(typeof(IUnityContainer))] IUnityContainer container,
                             [Import(typeof(IPortalManagerHub))] IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            // This manager handles the ORTHO client type; 011's CerecOrderStatesManager handles CEREC (CerecConnect).
            clientTypes = new List<SiCommonPortalInterface.SiEPortalClientType>() { SiCommonPortalInterface.SiEPortalClientType.ORTHO };
        }
        #endregion Members

        /// <summary>
        /// Returns the product ID which should be used in the collaboration portal.
        /// </summary>
        public override String Product
        {
            get
            {
                var assemblyFileName = System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().Location);
                var regionSolutionName = assemblyFileName.Split('.')[1].Split('@');
                return $"CEREC Ortho@{regionSolutionName[1]}";
            }
        }

        /// <summary>
        /// The product solution always overrides the standard order data view model.
        /// </summary>
        protected override T getViewModel<T>()
        {
            // True when T is IOrderDataViewModel, one of its base interfaces, or object; a
            // concrete class such as OrderDataViewModel gives false and falls through to the base
            // lookup.
            if (typeof(T).IsAssignableFrom(typeof(IOrderDataViewModel)))
            {
                return (T)(object)base.getViewModel<OrthoOrderDataViewModel>();
            }
            return base.getViewModel<T>();
        }

    }
}
