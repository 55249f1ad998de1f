/*
 * Builds the list of "like" filters used to search the chat list for a search string. The order
 * number is always filtered. Which party names are also matched depends on the chat mode.
 */
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper
{
    public class ChatHelper
    {
        public static List<WhereFilter> GetWhereFilterForChatList(string searchString, ChatModes chatMode)
        {
            List<WhereFilter> whereFilters = new List<WhereFilter>();
            // An empty search string returns an empty list. A null string is not equal to
            // string.Empty, so it still produces filters whose Value is null.
            if (searchString != string.Empty)
            {
                whereFilters.Add(new WhereFilter { Operator = Operator.Like, PropertyName = "ConnectedOrder.OrderNumber", Value = searchString });

                // ChatDual matches both purchaser and contractor names. The mode excluded in the
                // else-if matches only the contractor name. Every other mode matches only the
                // purchaser name.
                if (chatMode == ChatModes.ChatDual)
                {
                    whereFilters.Add(new WhereFilter { Operator = Operator.Like, PropertyName = "ConnectedOrder.Purchaser.Name", Value = searchString });
                    whereFilters.Add(new WhereFilter { Operator = Operator.Like, PropertyName = "ConnectedOrder.Contractor.Name", Value = searchString });
                }
                else if (chatMode != ChatModes.ChatCerecConnect)
                {
                    whereFilters.Add(new WhereFilter { Operator = Operator.Like, PropertyName = "ConnectedOrder.Purchaser.Name", Value = searchString });
                }
                else
                {
                    whereFilters.Add(new WhereFilter { Operator = Operator.Like, PropertyName = "ConnectedOrder.Contractor.Name", Value = searchString });
                }
            }
            return whereFilters;
        }
    }
}
