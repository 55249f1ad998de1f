/*
 * Defines two result shapes for the flat order list: the DataContract class sent over WCF and a
 * twin used with a finder. Each carries the status, the orders, the per-state counts, a total
 * count and the session id. Each class has a constructor that takes the other, so results convert
 * both ways by copying properties. Orders and CountOrderStates are assigned by reference, so after
 * a conversion both objects share one list and one counts instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class moGetFlatOrderListResult : IResult
    {
        #region Constructor
        /// <summary>
        /// Starts with an empty moCountOrderStates so CountOrderStates is never null after this
        /// constructor, while Orders stays null until a caller assigns it.
        /// </summary>
        public moGetFlatOrderListResult(Guid sessionId)
        {
            SessionId = sessionId;
            CountOrderStates = new moCountOrderStates();
        }

        /// <summary>
        /// No new counts object is made here, so if the source's CountOrderStates is null, this
        /// one's is null too. OperationSuccessful is not copied and stays false.
        /// </summary>
        public moGetFlatOrderListResult(moGetFlatOrderListWithFinderResult resultObject)
        {
            Status = resultObject.Status;
            Orders = resultObject.Orders;
            CountOrderStates = resultObject.CountOrderStates;
            TotalCount = resultObject.TotalCount;
            SessionId = resultObject.SessionId;
        }
        #endregion

        #region Public Properties

        [DataMember]
        public GetFlatOrderListResultCode Status { get; set; }

        [DataMember]
        public List<moFlatOrder> Orders { get; set; }

        [DataMember]
        public moCountOrderStates CountOrderStates { get; set; }

        /// <summary>
        /// TotalCount is set on its own and is not derived from Orders.Count.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        // fuer WCF eigentlich nicht noetig, jedoch von IResult vorgeschrieben.
        public bool OperationSuccessful { get; set; }
        #endregion
    }

    /// <summary>
    /// Carries no [DataContract] attribute, unlike moGetFlatOrderListResult. Its only constructor
    /// takes a list result, so an instance can only be built from an existing
    /// moGetFlatOrderListResult.
    /// </summary>
    public class moGetFlatOrderListWithFinderResult : IResult
    {
        /// <summary>
        /// CountOrderStates is copied by reference, so the counts object is shared with the
        /// source.
        /// </summary>
        public moGetFlatOrderListWithFinderResult(moGetFlatOrderListResult resultObject)
        {
            // Orders is shared in the same way as the counts, so adding to one object's list
            // changes the other's. OperationSuccessful is not copied and starts false.
            Status = resultObject.Status;
            Orders = resultObject.Orders;
            CountOrderStates = resultObject.CountOrderStates;
            TotalCount = resultObject.TotalCount;
            SessionId = resultObject.SessionId;
        }

        #region Public Properties
        [DataMember]
        public GetFlatOrderListResultCode Status { get; set; }

        [DataMember]
        public List<moFlatOrder> Orders { get; set; }

        [DataMember]
        public moCountOrderStates CountOrderStates { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        // fuer WCF eigentlich nicht noetig, jedoch von IResult vorgeschrieben.
        public bool OperationSuccessful { get; set; }
        #endregion
    }
}
