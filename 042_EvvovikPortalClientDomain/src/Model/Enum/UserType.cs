namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the user type
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// unknown is 0, so it is the value until a type is assigned.
        /// </summary>
        unknown = 0,
        DentistUser = 1,
        LabUser = 2
    }
}
