/*
 * Columns of the order list, implicitly numbered from SelectOrder (0) to InfiniDentOrderId (9);
 * reordering the members changes their integers.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    public enum OrderListColumn
    {
        SelectOrder,
        OrderNumber,
        OrderDate,
        Receiver,
        Patient,
        Purchaser,
        RestorationInfo,
        ReturnDate,
        OrderState,
        InfiniDentOrderId,
    }
}
