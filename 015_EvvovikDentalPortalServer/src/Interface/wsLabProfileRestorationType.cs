namespace Evvovik.DentalPortal.Server.Interface
{
	using System.Linq;
	using System.Runtime.Serialization;

	/// <summary>
	/// A restoration type is intended to give the dentist a guideline from which restorations you can produce (which has nothing to do with what the labs are already doing)
	/// </summary>
	[DataContract]
    public class wsLabProfileRestorationType : wsRestorationType
    {
    }
}
