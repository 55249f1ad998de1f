/*
 * Builds the display strings for an order list: a header for the selected order-state filter, a
 * sentence combining the order count with the chosen time range, a short label per order state,
 * and a sort key per column. Each text comes from resources through the statically imported
 * Instance and, where a count or a number of days or months is shown, is filled in with
 * string.Format. CreateOrderCountWithListRangeText picks one of the protected virtual create
 * methods from the selected states. Each of those chooses a singular or plural resource by
 * orderCount and a format argument by Listrange. Between calls the helper holds only the message
 * handler given to its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper
{
    /// <inheritdoc />
    public class OrderListHelper : IOrderListHelper
	{
        /// <summary>
        /// Assigned once in the constructor and readonly afterwards.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="messageHandler">Passed to <see cref="IMessageHandler" />.</param>
        public OrderListHelper(IMessageHandler messageHandler)
        {
            // Stored as given, with no null check.
            this.messageHandler = messageHandler;
        }

        /// <inheritdoc />
		public string CreateHeaderText(List<OrderState> selectedOrderStates, PortalClientType clientType,
			bool useCerecNames = false)
		{
			// Starts as null, so a path that matches no branch returns null rather than an empty
			// string, unlike CreateOrderStateText.
			var headerText = default(string);
			// Exactly one selected state gives a state-specific header. Zero states or two or more
			// fall to the all-orders branch, so an empty list yields an all-orders header and not
			// an error.
			if (selectedOrderStates.Count() == 1)
			{
				// For Ordered, InLab and InLabOrder clients get the incoming-orders wording and
				// other clients get the new-orders wording. This if is separate from the chain
				// below, and Ordered matches none of its conditions, so this result is kept.
				if (selectedOrderStates.First() == OrderState.Ordered)
				{
					if (clientType == PortalClientType.InLab ||
						clientType == PortalClientType.InLabOrder)
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_IncomingOrdersTake);
					}
					else
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_NewOrders);
					}
				}

				if (selectedOrderStates.First() == OrderState.Processing)
				{
					if (clientType == PortalClientType.InLab ||
						clientType == PortalClientType.InLabOrder)
					{
						// For InLab client types, false selects s_CerecOrders and true goes to the
						// open-orders wording below.
						if (useCerecNames == false)
						{
							headerText = Instance.GetResourceString(SiEStringResource.s_CerecOrders);
						}
						else
						{
                            // Inside this branch the client type is already InLab or InLabOrder,
                            // so the condition holds and s_OpenOrders is the value taken.
                            headerText = clientType == PortalClientType.InLab ||  clientType == PortalClientType.InLabOrder
                                ? Instance.GetResourceString(SiEStringResource.s_OpenOrders)
                                : Instance.GetResourceString(SiEStringResource.s_OpenOrdersCEREC);
                        }
					}
					else
					{
						// Reached only for client types other than InLab and InLabOrder, so this
						// test is false and s_OpenOrdersInLab is the value taken.
						if (clientType == PortalClientType.InLab ||
							clientType == PortalClientType.InLabOrder)
						{
							headerText = Instance.GetResourceString(SiEStringResource.s_OpenOrders);
						}
						else
						{
							headerText = Instance.GetResourceString(SiEStringResource.s_OpenOrdersInLab);
						}
					}
				}
				else if (selectedOrderStates.First() == OrderState.Accepted)
				{
					// Accepted and Declined headers depend only on useCerecNames, not on the
					// client type.
					if (useCerecNames == true)
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AcceptedCerecOrders);
					}
					else
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AcceptedOrders1);
					}
				}
				else if (selectedOrderStates.First() == OrderState.Declined)
				{
					if (useCerecNames == true)
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_DeclinedCerecOrders);
					}
					else
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_DeclinedOrders);
					}
				}
			}
			else
			{
				if (clientType == PortalClientType.InLab ||
					clientType == PortalClientType.InLabOrder)
				{
					// As with Processing, false selects s_AllCerecOrders and true selects
					// s_AllCerecOrders1 for InLab client types.
					if (useCerecNames == false)
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AllCerecOrders);
					}
					else
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AllCerecOrders1);
					}
				}
				else
				{
					// Reached only for other client types, so this test is false and
					// s_AllOrdersInLab is the value taken.
					if (clientType == PortalClientType.InLab ||
						clientType == PortalClientType.InLabOrder)
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AllOrders);
					}
					else
					{
						headerText = Instance.GetResourceString(SiEStringResource.s_AllOrdersInLab);
					}
				}
			}

			return headerText;
		}

        /// <inheritdoc />
		public virtual string CreateOrderCountWithListRangeText(int orderCount, List<OrderState> selectedOrderStates,
			Listrange listrange,
			PortalClientType type, bool useCerecNames = false)
		{
			var resultText = string.Empty;
			// One or two selected states choose a state-specific text, and three or more give the
			// all-orders text. Example: [Processing] with 4 orders over ThirtyDays goes to
			// createCommissionedOrdersText(4, ThirtyDays, type, useCerecNames).
			if (selectedOrderStates.Count() <= 2)
			{
				// Contains checks the whole list, so Ordered anywhere takes priority: [Processing,
				// Ordered] gives the cart text. Past this test only the first element decides, so
				// [Accepted, Declined] gives the accepted text. An empty list also reaches
				// First(), which throws InvalidOperationException.
				if (selectedOrderStates.Contains(OrderState.Ordered))
				{
					resultText = createOrdersCartText(orderCount, listrange, type);
				}
				else if (selectedOrderStates.First() == OrderState.Processing)
				{
					// Client type and useCerecNames matter only on this path and the cart path;
					// the accepted and declined texts use just the count and range.
					resultText = createCommissionedOrdersText(orderCount, listrange, type, useCerecNames);
				}
				else if (selectedOrderStates.First() == OrderState.Accepted)
				{
					resultText = createAcceptedOrdersText(orderCount, listrange);
				}
				else if (selectedOrderStates.First() == OrderState.Declined)
				{
					resultText = createDeclinedOrdersText(orderCount, listrange);
				}
			}
			else
			{
				// Any three or more states give the all-orders text, whichever states they are.
				resultText = createAllOrdersText(orderCount, listrange);
			}

			// One or two states whose first element (with no Ordered present) matches none of the
			// four cases return string.Empty.
			return resultText;
		}

        /// <summary>
        /// Creates the orders cart text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <param name="type">The client type.</param>
        /// <returns></returns>
        protected virtual string createOrdersCartText(int orderCount, Listrange listrange, PortalClientType type)
		{
			string text;

			// The cart wording depends on the client type and on whether the count is exactly 1. A
			// count of 0 takes the plural resource. Example: a non-InLab client with 3 orders
			// gives string.Format(s_ThereNewOrdersAreInTheCarts, 3).
			if (type == PortalClientType.InLab ||
				type == PortalClientType.InLabOrder)
			{
				if (orderCount == 1)
				{
					text = string.Format(
						Instance.GetResourceString(SiEStringResource.s_ThereIncomingOrdersAreInTheCart),
						orderCount);
				}
				else
				{
					text = string.Format(Instance.GetResourceString(SiEStringResource.s_ThereIncomingOrdersAreInTheCarts),
						orderCount);
				}
			}
			else
			{
				if (orderCount == 1)
				{
					text = string.Format(
						Instance.GetResourceString(SiEStringResource.s_ThereNewOrdersAreInTheCart),
						orderCount);
				}
				else
				{
					text = string.Format(Instance.GetResourceString(SiEStringResource.s_ThereNewOrdersAreInTheCarts),
						orderCount);
				}
			}

			return text;
		}

        /// <summary>
        /// Creates the all orders text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <returns></returns>
        protected virtual string createAllOrdersText(int orderCount, Listrange listrange)
		{
			string text;

			// Only a count of exactly 1 uses the singular resources; 0 and larger counts use the
			// plural ones.
			if (orderCount == 1)
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1Orders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						// ThreeMonths, SixMonths and TwelveMonths share one resource and differ
						// only in the second format argument, so that resource must take the month
						// count as {1}. Example: SixMonths with 1 order gives
						// string.Format(s_TheLast1Orders3Months, 1, 6).
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1Orders3Months)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1Orders3Months)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1Orders3Months)
							, orderCount, 12);
						break;
					// Listrange.all passes only the count, so its resource may use only {0}; a {1}
					// placeholder would make string.Format throw FormatException.
					case Listrange.all:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1Orders)
							, orderCount);
						break;
					// Any Listrange value not listed yields an empty string.
					default:
						text = string.Empty;
						break;
				}
			}
			else
			{
				// Example: ThirtyDays with 12 orders gives string.Format(s_TheLastOrders30, 12,
				// 30).
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOrders30), orderCount
							, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOrders3Months),
							orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOrders3Months),
							orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOrders3Months),
							orderCount, 12);
						break;
					case Listrange.all:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOrders),
							orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}

			return text;
		}

        /// <summary>
        /// Creates the commissioned orders text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <param name="clientType">Type of the client.</param>
        /// <param name="useCerecNames">if set to <c>true</c> [use cerec names].</param>
        /// <returns></returns>
        protected virtual string createCommissionedOrdersText(int orderCount, Listrange listrange,
			PortalClientType clientType, bool useCerecNames)
		{
			var resultText = string.Empty;
			// For InLab and InLabOrder clients, useCerecNames true selects the Cerec wording and
			// false the in-lab wording.
			if (clientType == PortalClientType.InLab ||
				clientType == PortalClientType.InLabOrder)
			{
				resultText = useCerecNames
					? createCommissionedOrdersCerecText(orderCount, listrange)
					: createCommissionedOrdersInLabText(orderCount, listrange);
			}
			else
			{
				// Every other client type gets the Cerec wording, whatever useCerecNames is.
				resultText = createCommissionedOrdersCerecText(orderCount, listrange);
			}

			return resultText;
		}

        /// <summary>
        /// Creates the commissioned orders in lab text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <returns></returns>
        protected virtual string createCommissionedOrdersInLabText(int orderCount, Listrange listrange)
		{
			var text = string.Empty;
			// Follows the same scheme as createAllOrdersText. The three month ranges share
			// s_TheLast1OpenOrdersInLab3 or s_TheLastOpenOrdersInLab3, with 3, 6 or 12 as the
			// second argument, and an unknown range gives an empty string.
			if (orderCount == 1)
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenOrdersInLab30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenOrdersInLab3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenOrdersInLab3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenOrdersInLab3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text =
							string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenOrdersInLab),
								orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}
			else
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenOrdersInLab30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenOrdersInLab3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenOrdersInLab3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenOrdersInLab3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text = string.Format(
							Instance.GetResourceString(SiEStringResource.s_TheLastOpenOrdersInLab),
							orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}

			return text;
		}

        /// <summary>
        /// Creates the commissioned orders cerec text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <returns></returns>
        protected virtual string createCommissionedOrdersCerecText(int orderCount, Listrange listrange)
		{
			string text;

			// Follows the same singular and plural and range scheme as the in-lab variant, using
			// the Cerec resources. Example: TwelveMonths with 7 orders gives
			// string.Format(s_TheLastOpenCEREOrders3, 7, 12).
			if (orderCount == 1)
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenCEREOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenCEREOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenCEREOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenCEREOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text =
							string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1OpenCEREOrders),
								orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}
			else
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenCEREOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenCEREOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenCEREOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenCEREOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastOpenCEREOrders),
							orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}

			return text;
		}

        /// <summary>
        /// Creates the accepted orders text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <returns></returns>
        protected virtual string createAcceptedOrdersText(int orderCount, Listrange listrange)
		{
			string text;

			// Follows the same scheme with the accepted-order resources; the month ranges share
			// the resources ending in 3.
			if (orderCount == 1)
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1AcceptedOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1AcceptedOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1AcceptedOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1AcceptedOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text =
							string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1AcceptedOrders),
								orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}
			else
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastAcceptedOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastAcceptedOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastAcceptedOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastAcceptedOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text = string.Format(
							Instance.GetResourceString(SiEStringResource.s_TheLastAcceptedOrders),
							orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}

			return text;
		}

        /// <summary>
        /// Creates the declined orders text.
        /// </summary>
        /// <param name="orderCount">The order count.</param>
        /// <param name="listrange">The listrange.</param>
        /// <returns></returns>
        protected virtual string createDeclinedOrdersText(int orderCount, Listrange listrange)
		{
			var text = string.Empty;
			// Follows the same scheme with the declined-order resources. An unknown Listrange
			// leaves the initial empty string.
			if (orderCount == 1)
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1DeclinedOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1DeclinedOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1DeclinedOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1DeclinedOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text =
							string.Format(Instance.GetResourceString(SiEStringResource.s_TheLast1DeclinedOrders),
								orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}
			else
			{
				switch (listrange)
				{
					case Listrange.ThirtyDays:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastDeclinedOrders30)
							, orderCount, 30);
						break;
					case Listrange.ThreeMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastDeclinedOrders3)
							, orderCount, 3);
						break;
					case Listrange.SixMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastDeclinedOrders3)
							, orderCount, 6);
						break;
					case Listrange.TwelveMonths:
						text = string.Format(Instance.GetResourceString(SiEStringResource.s_TheLastDeclinedOrders3)
							, orderCount, 12);
						break;
					case Listrange.all:
						text = string.Format(
							Instance.GetResourceString(SiEStringResource.s_TheLastDeclinedOrders),
							orderCount);
						break;
					default:
						text = string.Empty;
						break;
				}
			}

			return text;
		}
        
        /// <summary>
        /// Returns a short state label for a single order. Only Processing depends on the client
        /// type and useCerecNames; the other states map to one resource each.
        /// </summary>
        public string CreateOrderStateText(OrderState orderState, PortalClientType clientType, bool useCerecNames = false)
        {
            string orderStateText = string.Empty;

            switch (orderState)
            {
                case OrderState.Ordered:
                    orderStateText = Instance.GetResourceString(SiEStringResource.s_Sent);
                    break;
                case OrderState.Processing:
                    if (clientType == PortalClientType.InLab ||
                        clientType == PortalClientType.InLabOrder)
                    {
                        // For InLab and InLabOrder clients, false gives s_Cerec and true gives
                        // s_Lab. Every other client type gets s_Lab.
                        if (useCerecNames == false)
                        {
                            orderStateText = Instance.GetResourceString(SiEStringResource.s_Cerec);
                        }
                        else
                        {
                            orderStateText = Instance.GetResourceString(SiEStringResource.s_Lab);
                        }
                    }
                    else
                    {
                        orderStateText = Instance.GetResourceString(SiEStringResource.s_Lab);
                    }

                    break;
                case OrderState.Accepted:
                    orderStateText = Instance.GetResourceString(SiEStringResource.s_Accepted);
                    break;
                case OrderState.Declined:
                    orderStateText = Instance.GetResourceString(SiEStringResource.s_Declined);
                    break;
            }

            // A state matching none of the cases returns an empty string, not null.
            return orderStateText;
        }

        /// <summary>
        /// Maps a column to a fixed literal sort key, which is not localized. Receiver maps to
        /// LabName, Purchaser to DentistName and OrderState to State; the other columns keep their
        /// own names.
        /// </summary>
        public string GetSortParameterString(OrderListColumn column)
        {
            string sortParameter = String.Empty;

            switch (column)
            {
                case OrderListColumn.Receiver:
                    sortParameter = "LabName";
                    break;
                case OrderListColumn.OrderDate:
                    sortParameter = "OrderDate";
                    break;
                case OrderListColumn.OrderNumber:
                    sortParameter = "OrderNumber";
                    break;
                case OrderListColumn.OrderState:
                    sortParameter = "State";
                    break;
                case OrderListColumn.Patient:
                    sortParameter = "PatientName";
                    break;
                case OrderListColumn.Purchaser:
                    sortParameter = "DentistName";
                    break;
                case OrderListColumn.ReturnDate:
                    sortParameter = "ReturnDate";
                    break;
                default:
                    // Any column without a case throws, so each new OrderListColumn value needs
                    // its own case here.
                    throw new ArgumentOutOfRangeException("Argument not valid: " + column);
            }

            return sortParameter;
        }
    }
}
