/*
 * Portal user kinds; Unknown, value zero, is what an unassigned field holds.
 */
namespace SiCommonPortalInterface
{
    public enum SiEPortalUserType
    {
        Unknown,
        DentistUser,
        LabUser,
    }
}
