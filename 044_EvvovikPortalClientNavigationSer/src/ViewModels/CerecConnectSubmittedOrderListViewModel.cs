/*
 * Loads a page of submitted orders into the list view and turns each order into a row view model
 * with its row commands wired up. The request uses the inherited paging, sorting and search state:
 * pageIndex, CurrentSortColumn, CurrentListSortDirection and currentSearchString. The call runs in
 * a fixed order. It sets isLoadingOrders, calls the loading callback, fetches and fills OrderList,
 * sets the no-results message, calls the completed callback and finally clears the flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class CerecConnectSubmittedOrderListViewModel : SubmittedOrderListViewModel, ICerecConnectSubmittedOrderListViewModel
    {
        #region init

        public CerecConnectSubmittedOrderListViewModel(IRuntimeData runtimeData,
            IMessageHandler messageHandler,
            IUnityContainer unityContainer,
            IPortalClientData portalClientData,
            IOrderListHelper orderListHelper)
            : base(runtimeData, messageHandler, unityContainer, portalClientData, orderListHelper)
        {
        }

        #endregion

        #region methods

        protected override async Task<int> loadOrderListAsync(List<OrderState> selectedStates)
        {
            int retVal = 0;
            isLoadingOrders = true;

            // An empty list with pageIndex above zero is refilled in one request. With
            // OrdersPerRequest 20 and pageIndex 2, it asks for page 0 with 60 orders, so every
            // page up to the current one comes back at once.
            int tmpPageIndex = pageIndex;
            int tmpOrdersPerRequest = runtimeData.OrdersPerRequest;

            if (OrderList.Count <= 0 && pageIndex > 0)
            {
                tmpPageIndex            = 0;
                tmpOrdersPerRequest = (pageIndex + 1) * runtimeData.OrdersPerRequest;
            }

            if (ordersLoadingAction != null)
            {
                ordersLoadingAction();
            }

            selectedOrderStates = selectedStates;
            SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;

            // A fresh result object stays in place if the request throws, so the code after the
            // catch still runs and resets the callbacks and the flag. The list is filled only if
            // Status reads successful.
            GetFlatPortalClientOrderListResult result = new GetFlatPortalClientOrderListResult();
            try
            {
                result = await portalClientData.GetFlatOrderListAsync(selectedStates, false, tmpPageIndex, tmpOrdersPerRequest, orderListHelper.GetSortParameterString(CurrentSortColumn),
                    CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, null,
                    currentSearchString);
            }
            catch (System.Exception ex)
            {
                // The exception goes to the message handler and is not rethrown, so a failed load
                // returns 0.
                messageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconError, PortalClientResourceManager.SiEStringResource.SiELABEL_ERROR, PortalClientResourceManager.SiEStringResource.SiEMESSAGE_NAVIGATIONSERVICE_ERROROCCOUREDWHILELOADINGORDERLIST, PortalClientResourceManager.SiEStringResource.SiEMESSAGE_ERROROCCOUREDCONTACTUSANDORRETRYLOADINGORDERLIST);
            }
            if (result.Status == GetOrderListResultCode.GetOrderListSuccessful)
            {
                totalOrdersCount = result.TotalCount;
                // This returns the total count the server reports, not the number of rows added by
                // this call.
                retVal = result.TotalCount;
                foreach (Order o in result.Orders)
                {
                    IOrderListEntryViewModel entryViewModel = unityContainer.Resolve<IOrderListEntryViewModel>();
                    entryViewModel.InitWithOrder(o);
                    entryViewModel.GetOrderAsyncRequested = GetOrderAsyncRequested;
                    entryViewModel.ShowOrderActionViewModel.Command = ShowOrderCommand;
                    entryViewModel.ChatActionViewModel.Command = ChatCommand;
                    entryViewModel.ShowWorkticketActionViewModel.Command = ShowWorkticketCommand;
                    // Rows are appended and OrderList is never cleared here, so each further page
                    // adds to the rows already shown.
                    OrderList.Add(entryViewModel);
                }
            }
            // The no-results message appears only when a search string is active and the list is
            // still empty. An empty list with no search keeps it hidden.
            if ((OrderList.Count == 0) && (!string.IsNullOrWhiteSpace(currentSearchString)))
            {
                SearchNoOrdersFoundMessageVisibility = Visibility.Visible;
            }
            else
            {
                SearchNoOrdersFoundMessageVisibility = Visibility.Collapsed;
            }

            if (ordersLoadingCompletedAction != null)
            {
                ordersLoadingCompletedAction();
            }

            isLoadingOrders = false;
            return retVal;
        }

        #endregion
    }
}
