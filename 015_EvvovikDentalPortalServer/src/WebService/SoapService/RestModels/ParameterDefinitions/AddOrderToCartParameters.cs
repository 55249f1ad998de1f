/*
 * Parameters for adding an order to the cart: case file, receiver, return date and instructions,
 * on top of the inherited order, anonymisation and session values.
 */
using System;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class AddOrderToCartParameters : CreateOrderParameters
    {
        public Guid DentalCaseFileId { get; set; }
        public Guid ReceiverId { get; set; }
        public DateTime ReturnDate { get; set; }
        public bool ReturnTimeIsMandatory { get; set; }
        public string Instructions { get; set; }
    }
}
