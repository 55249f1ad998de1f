namespace Evvovik.PortalClient.Domain.Model.Nova
{
    using System;

    /// <summary>
    /// The server time that the common-context manager (043) sends to the host as the JSON of a
    /// date-time common-context message.
    /// </summary>
    public class DateTimeJso
    {
        public DateTimeJso(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; set; }
    }

    /// <summary>
    /// The workstation's Connect Direct context that the common-context manager (043) sends to the
    /// host as the JSON of a connect-direct common-context message.
    /// </summary>
    public class ConnectDirectContextJso
    {
        public ConnectDirectContextJso(bool isConnectDirectAc, bool isExportStlAllowed)
        {
            IsConnectDirectAc = isConnectDirectAc;
            IsExportStlAllowed = isExportStlAllowed;
        }

        public bool IsConnectDirectAc { get; set; }

        public bool IsExportStlAllowed { get; set; }
    }
}
