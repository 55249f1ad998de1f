/*
 * Selects which localization overlay applies; Standard is 0 and so is the value of any field left
 * unset.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum L10nOverlayType
    {
        [EnumMember] Standard = 0,
        [EnumMember] ShadeL10nOverlay = 1,
        [EnumMember] NotificationTemplateL10nOverlay = 2,
        [EnumMember] RoleL10nOverlay = 3
    }
}
