/*
 * InfiniDent model kinds; an unset value is 0, which is ModelTypeSingleTooth, while
 * ModelTypeUnknown is -1.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    public enum InfiniDentModelType
    {
        ModelTypeUnknown = -1,
        ModelTypeSingleTooth = 0,
        ModelTypeFullArch = 1,
        ModelPlain = 2,
        ModelWithArticulator = 3,
    }
}
