/*
 * Checks two lookups that the view models' helpers build for server queries: the sort key sent for
 * an order-list column, and the where-filters sent for a chat search. The chat test compares whole
 * filter sequences for each chat mode, so both the set of properties and their order are fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper;
using Xunit;

namespace Evvovik.Tests.PortalClientNavigationService
{
    /// <summary>
    /// The order lists ask the server for a sort key per column, and the chat lists for a search
    /// filter per chat mode; both are built by the view models' helpers.
    /// </summary>
    public class OrderListAndChatFilterTests
    {
        [Fact]
        public void Order_list_sorts_by_the_server_key_of_the_column()
        {
            // The helper is built with a null argument, and the test calls only its column-to-key
            // lookup.
            var helper = new OrderListHelper(null);

            Assert.Equal("DentistName", helper.GetSortParameterString(OrderListColumn.Purchaser));
            Assert.Equal("State", helper.GetSortParameterString(OrderListColumn.OrderState));
        }

        [Fact]
        public void A_column_without_a_server_key_is_refused()
        {
            // A column with no server key gives ArgumentOutOfRangeException instead of a key.
            Assert.Throws<ArgumentOutOfRangeException>(() => new OrderListHelper(null).GetSortParameterString(OrderListColumn.InfiniDentOrderId));
        }

        [Fact]
        public void Chat_search_matches_the_order_number_and_the_other_party()
        {
            List<WhereFilter> dentist = ChatHelper.GetWhereFilterForChatList("4711", ChatModes.ChatCerecConnect);
            List<WhereFilter> both = ChatHelper.GetWhereFilterForChatList("4711", ChatModes.ChatDual);

            Assert.Equal(new[] { "ConnectedOrder.OrderNumber", "ConnectedOrder.Contractor.Name" }, dentist.Select(f => f.PropertyName));
            // Assert.Equal compares the sequences element by element, so the dual mode must place
            // the purchaser filter between the order number and the contractor.
            Assert.Equal(new[] { "ConnectedOrder.OrderNumber", "ConnectedOrder.Purchaser.Name", "ConnectedOrder.Contractor.Name" }, both.Select(f => f.PropertyName));
            Assert.All(both, f => Assert.Equal("4711", f.Value));
            // An empty search text produces no filters at all, not filters with an empty value.
            Assert.Empty(ChatHelper.GetWhereFilterForChatList(string.Empty, ChatModes.ChatDual));
        }
    }
}
