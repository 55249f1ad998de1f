/*
 * Log entry types, numbered in declaration order from Info (0) to Fatal (3).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum LogType
    {
        Info,
        Warn,
        Error,
        Fatal,
    }
}
