/*
 * Workflow with a Uid, a name, a visibility filter and a MasterToken string, all four marked
 * DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	[DataContract]
	public class wsWorkflow
	{
		[DataMember]
		public Guid Uid { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public wsVisibilityFilter VisibilityFilter { get; set; }

		[DataMember]
		public string MasterToken { get; set; }
    }
}
