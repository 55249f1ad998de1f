/*
 * Builds a message-box request from a caption, text and optional type, error code and trace, then
 * hands it with a reply callback to the WorkstationMessage subscribers. Each ShowMessage overload
 * raises the event and returns the result a handler reports through that callback. With no
 * subscriber, the call returns ok without showing anything. UnLoad detaches all handlers.
 */
using SiCommonPortalInterface;
using System;

namespace Evvovik.PortalClient
{
    public class MessageBox
    {
        /// <summary>
        /// The second argument is typed as Delegate, so a handler must cast it to
        /// Action&lt;SiSPortalMessageBoxData&gt; before calling it with the answered data.
        /// </summary>
        public event Action<SiSPortalMessageBoxData, Delegate> WorkstationMessage;

        public SiSPortalMessageBoxData.EPortalMessageBoxResult ShowMessage(string msgCaption, string msgText)
        {
            var msgData = new SiSPortalMessageBoxData
            {
                sCaption = msgCaption,
                sText = msgText
            };

            // This default answer stays when nobody handles the event or no handler calls the
            // callback.
            var dataResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.ok;

            if (WorkstationMessage != null)
            {
                // The lambda writes into a captured local, so an answer counts only if a handler
                // calls it before this event call returns. With several subscribers, the last call
                // wins.
                WorkstationMessage(msgData, (Action<SiSPortalMessageBoxData>)(x =>
                {
                    dataResult = x.eResult;
                }));
            }

            return dataResult;
        }

        public SiSPortalMessageBoxData.EPortalMessageBoxResult ShowMessage(string msgCaption, string msgText, SiSPortalMessageBoxData.EPortalMessageBoxType msgType)
        {
            var msgData = new SiSPortalMessageBoxData
            {
                sCaption = msgCaption,
                sText = msgText,
                eType = msgType
            };

            var dataResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.ok;

            if (WorkstationMessage != null)
            {
                WorkstationMessage(msgData, (Action<SiSPortalMessageBoxData>)(x =>
                {
                    dataResult = x.eResult;
                }));
            }

            return dataResult;
        }

        public SiSPortalMessageBoxData.EPortalMessageBoxResult ShowMessage(string msgCaption, string msgText, SiSPortalMessageBoxData.EPortalMessageBoxType msgType, string sExcHistoryTrace, string errorCode)
        {
            var msgData = new SiSPortalMessageBoxData
            {
                sCaption = msgCaption,
                sText = msgText,
                eType = msgType,
                sErrorCode = errorCode,
                sExcHistoryTrace = sExcHistoryTrace
            };

            var dataResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.ok;

            if(WorkstationMessage != null)
            {
                WorkstationMessage(msgData, (Action<SiSPortalMessageBoxData>)(x =>
                {
                    dataResult = x.eResult;
                }));
            }

            return dataResult;
        }

        public void UnLoad()
        {
            WorkstationMessage = null;
        }
    }
}
