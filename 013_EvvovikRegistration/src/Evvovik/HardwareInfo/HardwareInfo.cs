// Evvovik.HardwareInfo is not in the code base; written from ServiceProvider's call.
namespace Evvovik.HardwareInfo
{
    public interface IHardwareFingerprint
    {
        string Fingerprint { get; }
    }
}
