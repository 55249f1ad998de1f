using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces
{
    /// <summary>
    /// Defines an interface for formatting order list header text and spring sort direction property according to user type.
    /// </summary>
    public interface IOrderListHelper
    {
        /// <summary>
        /// Creates a header text depedning on the selected order states and the portal client type.
        /// </summary>
        /// <param name="selectedOrderStates">The selected order states.</param>
        /// <param name="clientType">The portal client type.</param>
        /// <param name="useCerecNames">Indicates wether or not to use Cerec naming conventions.</param>
        /// <returns>A formatted header text.</returns>
        string CreateHeaderText(List<OrderState> selectedOrderStates, PortalClientType clientType, bool useCerecNames = false);

        /// <summary>
        /// Creates an order count text string depending on the amount of orders, the listrange and the portal client type.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="selectedOrderStates">The currently selected order states.</param>
        /// <param name="listrange">The currently selected listrange.</param>
        /// <param name="type">The portal client type.</param>
        /// <param name="useCerecNames">Indicates wether or not to use Cerec naming conventions.</param>
        /// <returns>A string containing the formatted number of orders and listrange.</returns>
        string CreateOrderCountWithListRangeText(int orderCount, List<OrderState> selectedOrderStates, Listrange listrange, PortalClientType type, bool useCerecNames = false);

        /// <summary>
        /// Creates an order state text for a given order state and portal client type.
        /// </summary>
        /// <param name="orderState">The order state.</param>
        /// <param name="clientType">The portal client type.</param>
        /// <param name="useCerecNames">Indicates wether or not to use Cerec naming conventions.</param>
        /// <returns>The order state text.</returns>
        string CreateOrderStateText(OrderState orderState, PortalClientType clientType, bool useCerecNames = false);

        /// <summary>
        /// Gets the sort parameter string.
        /// </summary>
        /// <param name="column">The column to get the string for.</param>
        /// <returns>The string value of the sort parameter.</returns>
        string GetSortParameterString(OrderListColumn column);
    }
}
