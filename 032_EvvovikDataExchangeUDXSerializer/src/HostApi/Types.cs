// Host API of the data-exchange formatters (Evvovik.DataExchange.Api / .Common), written from the
// calls of UDXFormatter: the output formats, the items a formatter collects, the model kinds, and
// the progress callback.
namespace Evvovik.DataExchange.Common.Types
{
    public enum CadCamOutputFormat
    {
        UDX
    }

    /// <summary>The parts of a case that the host hands to a formatter one by one.</summary>
    public enum CadCamFormatItem
    {
        Metadata,
        LowerJaw,
        UpperJaw,
        MarginLine
    }

    /// <summary>Model kinds; the name less its four-letter prefix is the key in the models dictionary.</summary>
    public enum EModelType
    {
        EMT_LowerJaw,
        EMT_UpperJaw,
        EMT_ScanbodyLower,
        EMT_ScanbodyUpper,
        EMT_GingivaMaskLower,
        EMT_GingivaMaskUpper,
        EMT_BiogenRefLower,
        EMT_BiogenRefUpper,
        EMT_PreOpLower,
        EMT_PreOpUpper
    }
}

namespace Evvovik.DataExchange.Api.Interfaces
{
    /// <summary>Progress of an export, in percent.</summary>
    public interface IProgress
    {
        /// <summary>Raises the progress to the given percentage.</summary>
        void Increase(int percent);
    }
}

namespace Evvovik.DataExchange.Api.Exceptions
{
    using System;

    /// <summary>A case that a formatter cannot export.</summary>
    public class DataExchangeException : Exception
    {
        public DataExchangeException(string message) : base(message) { }
    }
}
