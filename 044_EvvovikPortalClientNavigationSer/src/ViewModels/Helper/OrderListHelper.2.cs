/*
 * Builds the localized texts an order list shows: a heading for the chosen order states, a count
 * line for the orders in the chosen time range, a label for a single state, and the sort-field
 * name for a column. Every text comes from PortalClientResourceManager.Instance by resource key.
 * The helper only picks which key to ask for and, for count lines, fills the template with
 * string.Format. The choice depends on how many states are selected and which comes first, on the
 * client type (Manager and Technician are always treated alike), on the useCerecNames flag and on
 * the list range. CreateOrderCountWithListRangeText routes to protected virtual create* builders
 * that a subclass can override one at a time, and no method keeps state between calls.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper
{
    /// <summary>
    /// Implements IOrderListHelper. Its one field is the handler passed to the constructor. Each
    /// method works from its arguments, and the text methods also read the resource manager
    /// singleton.
    /// </summary>
    public class OrderListHelper : IOrderListHelper
    {
        private readonly IMessageHandler messageHandler;

        public OrderListHelper(IMessageHandler messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Returns the list heading. Exactly one selected state picks a state-specific heading. Any
        /// other count, including an empty list, falls to the general headings. Manager and
        /// Technician get lab-side wording and other client types get own-orders wording. A single
        /// state other than Cart, Commissioned, Accepted or Declined leaves the result null. The
        /// other text methods here return an empty string when nothing matches.
        /// </summary>
        public string CreateHeaderText(List<OrderState> selectedOrderStates, PortalClientType clientType, bool useCerecNames = false)
        {
            // Null stays the result when none of the branches below assigns a value.
            string outString = null;

            // With zero states or two or more, the else branch picks a general heading instead of
            // a state-specific one.
            if (selectedOrderStates.Count() == 1)
            {
                // Cart has its own if rather than starting the else-if chain. For a Cart
                // selection, the Commissioned, Accepted and Declined checks below still run but
                // none match, so the Cart heading stands.
                if (selectedOrderStates.First() == OrderState.Cart)
                {
                    if (clientType == PortalClientType.Manager || clientType == PortalClientType.Technician)
                    { //Case1
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Case1);
                    }
                    else
                    { //My Order Cart
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MyOrderCart);
                    }
                }
                // For Commissioned, useCerecNames changes the wording only for Manager and
                // Technician. Other client types always get the in-progress heading.
                if (selectedOrderStates.First() == OrderState.Commissioned)
                {
                    if (clientType == PortalClientType.Manager || clientType == PortalClientType.Technician)
                    {
                        // The test is negated, so false gives CasesInLab and true gives
                        // LabsOrdersInProgress.
                        if (!useCerecNames)
                        { //Cases in Lab
                            outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CasesInLab);
                        }
                        else
                        {
                            outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LabsOrdersInProgress);
                        }
                    }
                    else
                    { // My Orders in Progress
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MyOrdersInProgress);
                    }
                }
                else if (selectedOrderStates.First() == OrderState.Accepted)
                {
                    // Accepted and Declined ignore the client type. Only useCerecNames chooses
                    // between the two headings.
                    if (useCerecNames)
                    {// Orders returned by InLab
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.InLab_OrdersReturnedByInLab);
                    }
                    else
                    { // Orders returned by CERECAPP.com
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.OrdersReturnedbyCERECAPP_com);
                    }
                }
                else if (selectedOrderStates.First() == OrderState.Declined)
                {
                    if (useCerecNames)
                    {// Cases returned by InLab not acceepted by Me
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.InLab_CasesReturnedbyInLabnotacceepted);
                    }
                    else
                    { //Orders returned by CERECAPP.com not acceepted by me
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.OrdersReturnedbyCERECAPP_comnotacceepted);
                    }
                }
            }
            else
            { //My Orders
                // Example: two states with Technician and useCerecNames false give AllCases. The
                // same call with useCerecNames true gives MyCases. Any client type other than
                // Manager or Technician gives MyOrders whatever the flag.
                if (clientType == PortalClientType.Manager || clientType == PortalClientType.Technician)
                {
                    if (!useCerecNames)
                    { //All Cases
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.AllCases);
                    }
                    else
                    {
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MyCases);
                    }
                }
                else
                {
                    outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MyOrders);
                }
            }
            // Null reaches the caller when the single state matched none of the checks, e.g. a
            // list holding only OrderState.All.
            return outString;
        }

        /// <summary>
        /// Returns the count line shown with the list. One or two selected states are routed by
        /// state, and three or more use the general all-orders text. Returns an empty string when
        /// the deciding state matches none of the handled ones. The method and every builder it
        /// calls are virtual, so a subclass can replace any one wording.
        /// </summary>
        public virtual string CreateOrderCountWithListRangeText(int orderCount, List<OrderState> selectedOrderStates, Listrange listrange, PortalClientType type, bool useCerecNames = false)
        {
            var ordersText = string.Empty;

            // The threshold here is two, not one as in CreateHeaderText, so a pair of states still
            // gets a state-specific count line. Callers must pass at least one state: an empty
            // list passes this check, misses Cart, and First() then throws
            // InvalidOperationException.
            if(selectedOrderStates.Count() <= 2)
            {
                // Cart anywhere in the list wins, so Cart plus Commissioned gives the cart text.
                // Without Cart, only the first element decides and a second state is ignored.
                // Example: [Accepted, Declined] yields the accepted text.
                if (selectedOrderStates.Contains(OrderState.Cart))
                {
                    ordersText = createOrdersCartText(orderCount, listrange, type);
                }
                else if (selectedOrderStates.First() == OrderState.Commissioned)
                {
                    // Commissioned wording also depends on client type and useCerecNames, so both
                    // are passed on. The Accepted and Declined builders need only the count and
                    // range.
                    ordersText = createCommissionedOrdersText(orderCount, listrange, type, useCerecNames);
                }
                else if (selectedOrderStates.First() == OrderState.Accepted)
                {
                    ordersText = createAcceptedOrdersText(orderCount, listrange);
                }
                else if (selectedOrderStates.First() == OrderState.Declined)
                {
                    ordersText = createDeclinedOrdersText(orderCount, listrange);
                }
            }
            else
            {
                // Example: [Cart, Commissioned, Accepted] has three states, so this branch runs
                // even though Cart is present, and the general text is used.
                ordersText = createAllOrdersText(orderCount, listrange);
            }
            return ordersText;
        }

        /// <summary>
        /// Builds the cart count line from the count and client type. The listrange argument is not
        /// read, so the cart text carries no time period. Manager and Technician get the case
        /// wording and other clients the order-item wording.
        /// </summary>
        protected virtual string createOrdersCartText(int orderCount, Listrange listrange, PortalClientType type)
        {
            var ordersText = string.Empty;

            if (type == PortalClientType.Manager || type == PortalClientType.Technician)
            {
                // Only exactly 1 takes the singular key. Zero, negative and every larger count
                // take the plural key. Example: orderCount 0 formats the plural template with 0.
                if (orderCount == 1)
                {
                    ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_MyInLabCart), orderCount);
                }
                else
                {
                    ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_MyInLabCartPlural), orderCount);
                }
            }
            else
            {
                if (orderCount == 1)
                {
                    ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_CartOrderItem), orderCount);
                }
                else
                {
                    ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_CartOrderItemsPlural), orderCount);
                }
            }

            return ordersText;
        }

        /// <summary>
        /// Formats the general count line used for three or more states. Each range picks a days or
        /// months template and passes two format arguments: the count, then the period length (30
        /// for LastThirtyondays; 3, 6 or 12 for the month ranges). All uses a template that gets
        /// the count only. A range outside these five yields an empty string.
        /// </summary>
        protected virtual string createAllOrdersText(int orderCount, Listrange listrange)
        {
            var ordersText = string.Empty;

            // The singular and plural branches run the same range switch and differ only in the
            // resource keys.
            if (orderCount == 1)
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        // Example: orderCount 1 with LastThirtyondays formats
                        // XOrders_OfLastDaysOrder with arguments 1 and 30.
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastDaysOrder), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        // The three month ranges share one template and differ only in the month
                        // number passed as the second argument.
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonthOrder), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonthOrder), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonthOrder), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_Order), orderCount);
                        break;
                    // Reached for any Listrange value not listed above. The empty string then goes
                    // back through CreateOrderCountWithListRangeText unchanged.
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            else
            {
                // Example: orderCount 5 with LastSixmonths formats XOrders_OfLastMonth with
                // arguments 5 and 6.
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastDays), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonth), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonth), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_OfLastMonth), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_Orders), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            return ordersText;
        }

        /// <summary>
        /// Chooses between the lab wording and the Cerec wording for commissioned orders, then
        /// delegates the range and count formatting to that builder.
        /// </summary>
        protected virtual string createCommissionedOrdersText(int orderCount, Listrange listrange, PortalClientType clientType, bool useCerecNames)
        {
            var ordersText = string.Empty;
            if (clientType == PortalClientType.Manager || clientType == PortalClientType.Technician)
            {
                // For Manager or Technician, useCerecNames true gives the Cerec text and false the
                // lab text. This matches CreateHeaderText, where the same flag switches between
                // CasesInLab and LabsOrdersInProgress.
                ordersText = useCerecNames ? createCommissionedOrdersCerecText(orderCount, listrange) : createCommissionedOrdersInLabText(orderCount, listrange);
            }
            else
            {
                // Other client types always get the Cerec text, and useCerecNames is not read on
                // this path.
                ordersText = createCommissionedOrdersCerecText(orderCount, listrange);
            }
            return ordersText;
        }

        /// <summary>
        /// Count line for commissioned orders in the lab wording, reached only for Manager or
        /// Technician with useCerecNames false. It uses the same range-to-period mapping as
        /// createAllOrdersText: 30 days, or 3, 6 or 12 months, with All getting the count only.
        /// Unknown ranges give an empty string.
        /// </summary>
        protected virtual string createCommissionedOrdersInLabText(int orderCount, Listrange listrange)
        {
            var ordersText = string.Empty;
            // Example: orderCount 1 with LastTwelvemonths formats XCases_InLabOfLastMonthsOrder
            // with 1 and 12. With orderCount 2 and the same range, it uses
            // XCases_InLabOfLastMonths with 2 and 12.
            if (orderCount == 1)
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastDaysOrder), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonthsOrder), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonthsOrder), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonthsOrder), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOrder), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            else
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastDays), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonths), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonths), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOfLastMonths), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XCases_InLabOrder), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            return ordersText;
        }

        /// <summary>
        /// Count line for commissioned orders in the Cerec wording. It is reached for client types
        /// other than Manager and Technician, and for those two when useCerecNames is set. A count
        /// of exactly 1 takes the singular keys, and the period numbers match the other range
        /// builders.
        /// </summary>
        protected virtual string createCommissionedOrdersCerecText(int orderCount, Listrange listrange)
        {
            var ordersText = string.Empty;
            // Example: orderCount 3 with LastThreemonths formats XOrders_InCerecAppComOfLastMonths
            // with 3 and 3.
            if (orderCount == 1)
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastDaysOrder), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonthsOrder), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonthsOrder), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonthsOrder), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOrder), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            else
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastDays), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonths), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonths), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOfLastMonths), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_InCerecAppComOrder), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            return ordersText;
        }

        /// <summary>
        /// Count line when the first selected state is Accepted and Cart is not selected. Neither
        /// client type nor useCerecNames is read, so every client gets the same text. It uses the
        /// same range mapping and empty-string default as the other builders.
        /// </summary>
        protected virtual string createAcceptedOrdersText(int orderCount, Listrange listrange)
        {
            var ordersText = string.Empty;
            // Example: orderCount 1 with All formats XOrders_YouRecievedItem with the count only.
            // With 4 and LastThirtyondays, it formats XOrders_YouRecievedOfLastDaysItems with 4
            // and 30.
            if (orderCount == 1)
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastDaysItem), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItem), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItem), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItem), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedItem), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            else
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastDaysItems), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItems), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItems), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedOfLastMonthsItems), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouRecievedItems), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            return ordersText;
        }

        /// <summary>
        /// Count line when the first selected state is Declined and Cart is absent. Like the
        /// accepted builder, it depends only on count and range.
        /// </summary>
        protected virtual string createDeclinedOrdersText(int orderCount, Listrange listrange)
        {
            var ordersText = string.Empty;
            // Example: orderCount 0 is not 1, so with LastSixmonths it formats the plural
            // XOrders_YouNotRecievedOfLastMonths with 0 and 6.
            if (orderCount == 1)
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastDaysOrder), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonthsOrder), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonthsOrder), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonthsOrder), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOrder), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            else
            {
                switch (listrange)
                {
                    case Listrange.LastThirtyondays:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastDays), orderCount, 30);
                        break;
                    case Listrange.LastThreemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonths), orderCount, 3);
                        break;
                    case Listrange.LastSixmonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonths), orderCount, 6);
                        break;
                    case Listrange.LastTwelvemonths:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOfLastMonths), orderCount, 12);
                        break;
                    case Listrange.All:
                        ordersText = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.XOrders_YouNotRecievedOrders), orderCount);
                        break;
                    default:
                        ordersText = string.Empty;
                        break;
                }
            }
            return ordersText;
        }

        /// <summary>
        /// Returns the label for one order state. Only Commissioned looks at client type and
        /// useCerecNames. All, Cart, Accepted and Declined each map to one fixed resource whatever
        /// the client.
        /// </summary>
        public string CreateOrderStateText(OrderState orderState, PortalClientType clientType, bool useCerecNames = false)
        {
            // Starting from an empty string means a state not handled below returns an empty
            // string rather than null, unlike CreateHeaderText.
            string outString = string.Empty;

            switch (orderState)
            {
                case OrderState.All:
                    outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.All);
                    break;
                case OrderState.Cart:
                    outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.myordercart);
                    break;
                case OrderState.Commissioned:
                    // The lab label needs both conditions: Manager or Technician, and
                    // useCerecNames false. Example: Technician with useCerecNames true, or any
                    // other client type, gets MyOrderscommissioned.
                    if ((clientType == PortalClientType.Manager || clientType == PortalClientType.Technician) && !useCerecNames)
                    {
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Inlabinprogress);
                    }
                    else
                    {
                        outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MyOrderscommissioned);
                    }
                    break;
                case OrderState.Accepted:
                    outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Returnedfrominlab);
                    break;
                case OrderState.Declined:
                    outString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Declinedfrominlab);
                    break;
                // Any other OrderState value leaves the empty string as the result.
                default:
                    break;
            }
            return outString;
        }

        /// <summary>
        /// Maps a list column to the fixed field name returned as the sort parameter. Changing a
        /// literal here changes the sort parameter for that column. Unlike the text methods, no
        /// resource lookup is involved, so these strings are not localized.
        /// </summary>
        public string GetSortParameterString(OrderListColumn column)
        {
            string sortString = string.Empty;

            switch (column)
            {
                case OrderListColumn.OrderReference:
                    sortString = "InfiniDentOrderID";
                    break;
                case OrderListColumn.LaboratoryName:
                    sortString = "LabName";
                    break;
                case OrderListColumn.CreateDate:
                    sortString = "OrderDate";
                    break;
                case OrderListColumn.CerecOrderNumber:
                    sortString = "OrderNumber";
                    break;
                case OrderListColumn.OrderState:
                    sortString = "State";
                    break;
                case OrderListColumn.Patient:
                    sortString = "PatientName";
                    break;
                case OrderListColumn.Dentist:
                    sortString = "DentistName";
                    break;
                case OrderListColumn.DueDate:
                    sortString = "ReturnDate";
                    break;
                default:
                    // A column with no case, including a value added to OrderListColumn later,
                    // throws here instead of returning an empty sort string. Each column that can
                    // be sorted therefore needs its own case above.
                    throw new ArgumentOutOfRangeException(string.Format("Argument not valid: {0}", column));
            }
            return sortString;
        }
    }
}
