/*
 * An AutoMapper converter that builds a domain Order from the flat web service order record. It
 * copies the scalar fields and spreads the flat lab, dentist and patient fields into new nested
 * Lab, Dentist and Patient objects.
 */
using System;
using AutoMapper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public class WsFlatPortalClientOrderToOrderTypeConverter : ITypeConverter<wsFlatPortalClientOrder, Order>
    {
        public Order Convert(ResolutionContext context)
        {
            Order Transformation = null;

            // A null source produces a null Order instead of an empty one.
            if (context.IsSourceValueNull)
                return Transformation;

            // The comparison is an exact type match, so any other source type, including a derived
            // one, falls through and yields null.
            if (context.SourceType == typeof(wsFlatPortalClientOrder))
            {
                wsFlatPortalClientOrder Source = (wsFlatPortalClientOrder)context.SourceValue;
                Transformation = new Order();
                Transformation.Uid = Source.Uid;
                Transformation.OrderNumber = Source.OrderNumber;
                // The state is converted through the static Mapper, so a map from the flat state
                // type to OrderState must already be registered when this converter runs.
                Transformation.State = Mapper.Map<OrderState>(Source.State);
                Transformation.OrderDate = Source.OrderDate;
                Transformation.ReturnDate = Source.ReturnDate;
                Transformation.ReturnTimeIsMandatory = Source.ReturnTimeIsMandatory;
                Transformation.AbstractRestorationString = Source.AbstractRestorationString;
                Transformation.InfiniDentOrderId = Source.InfinidentOrderID;
                Transformation.PatientName = Source.PatientName;
                Transformation.IsDentalCasefileArchived = Source.IsDentalCasefileArchived;
                Transformation.Lab = new Lab();
                Transformation.Lab.Uid = Source.LabUid;
                Transformation.Lab.CompanyName = Source.LabName;
                Transformation.Dentist = new Dentist();
                Transformation.Dentist.Uid = Source.DentistUid;
                Transformation.Dentist.CompanyName = Source.DentistName;
                Transformation.Patient = new Patient();
                Transformation.Patient.FirstName = Source.PatientFirstName;
                Transformation.Patient.LastName = Source.PatientLastName;
                // Of the dental case file, only FileType is set, to File; its uid and every other
                // field keep their default values.
                Transformation.DentalCaseFile = new File();
                Transformation.DentalCaseFile.FileType = FileType.File;
            }
            return Transformation;
        }
    }
}
