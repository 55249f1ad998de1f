namespace Evvovik.DentalPortal.Server.WebService.Core.Converters
{
    // Named by the usings of the RestModels; they use nothing from it.
}
