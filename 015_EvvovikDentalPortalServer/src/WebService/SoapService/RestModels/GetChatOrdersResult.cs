/*
 * Page of chats with per-kind notification counts; TotalCount is held apart from Chats, so it can
 * differ from Chats.Count and both are filled separately.
 */
using System.Collections.Generic;
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetChatOrdersResult : IResult
    {
        public wsGetChatOrdersResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        public List<Chat> Chats { get; set; }

        public int[] NotificationsCount { get; set; }

        public int TotalCount { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
