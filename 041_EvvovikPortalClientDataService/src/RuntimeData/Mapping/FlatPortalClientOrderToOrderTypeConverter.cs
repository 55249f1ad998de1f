using System.Linq;
using AutoMapper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// Builds a domain Order from a row of the REST order list, as WsFlatPortalClientOrderToOrderTypeConverter
    /// does for the older SOAP row: the receiver becomes the Contractor and the purchaser the
    /// Purchaser, each with only its id and name; the patient gets only its names; the case file
    /// only its type. A null row gives null. No file held it; written from its caller
    /// (SoapServiceInterfaceProfile) and that older converter.
    /// </summary>
    public class FlatPortalClientOrderToOrderTypeConverter : ITypeConverter<RestModels.FlatPortalClientOrder, Order>
    {
        public Order Convert(RestModels.FlatPortalClientOrder source, Order destination, ResolutionContext context)
        {
            if (source == null)
                return null;

            var order = new Order();
            order.Uid = source.Uid;
            order.OrderNumber = source.OrderNumber;
            order.State = context.Mapper.Map<OrderState>(source.State);
            order.OrderDate = source.OrderDate;
            order.ReturnDate = source.ReturnDate;
            order.ReturnTimeIsMandatory = source.ReturnTimeIsMandatory;
            order.AbstractRestorationString = source.AbstractRestorationString;
            order.InfiniDentOrderId = source.InfinidentOrderID;
            order.PatientName = source.PatientName;
            order.PatientInternalId = source.PatientInternalId;
            order.IsDentalCasefileArchived = source.IsDentalCasefileArchived;
            order.OriginalOrderUid = source.OriginalOrder?.Uid;
            if (source.FollowUpOrderNumbers != null)
                order.FollowUpOrderNumberString = string.Join(", ", source.FollowUpOrderNumbers.Select(number => number.ToString()));
            order.Contractor = new Company { Uid = source.ReceiverUid, Name = source.ReceiverName };
            order.Purchaser = new Company { Uid = source.PurchaserUid, Name = source.PurchaserName };
            order.Patient = new Patient { FirstName = source.PatientFirstName, LastName = source.PatientLastName };
            order.DentalCaseFile = new File { FileType = FileType.DentalCaseFile };
            return order;
        }
    }
}
