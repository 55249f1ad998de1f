/*
 * Pairs a customer state change status with its session id and implements IResult.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	[DataContract]
	public class wsSetCustomerStateResult : IResult
	{
		public wsSetCustomerStateResult(Guid sessionId)
		{
			SessionId = sessionId;
		}

		[DataMember]
		public SetCustomerStateResultCode Status { get; set; }

		[DataMember]
		public Guid SessionId { get; set; }

		/// <summary>
		/// Not marked DataMember, so DataContractSerializer leaves it out of the wire form.
		/// </summary>
		public bool OperationSuccessful { get; set; }
	}
}
