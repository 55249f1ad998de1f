namespace Evvovik.PortalClient.Domain.Model.Nova
{
    /// <summary>
    /// This struct stores dongle information
    /// </summary>
    public class DongleInfo
    {
        
        /// <summary>
        /// Kept as a string, not parsed into System.Guid, so any text is accepted.
        /// </summary>
        public string Guid { get; private set; }

        /// <summary>
        /// Null is accepted and stored as is.
        /// </summary>
        public DongleInfo(string guid)
        {
            Guid = guid;
        }
    }

    /// <summary>
    /// This struct provides all information related to the acquisition unit
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// This property defines the number of CPU's in the AU 
        /// </summary>
        public int CpuCount { get; private set; }
        
        /// <summary>
        /// No unit is fixed here; the value is stored as the caller passes it.
        /// </summary>
        public int CpuSpeed { get; private set; }
        
        /// <summary>
        /// This property defines the features of the AU 
        /// </summary>
        public string Feature { get; private set; }

        /// <summary>
        /// This property defines the machine name of the Windows AU 
        /// </summary>
        public string MachineName { get; private set; }
        
        /// <summary>
        /// This property defines the model name of the  AU, for general and command independent usage
        /// </summary>
        public string ModelName { get; private set; }
        
        /// <summary>
        /// This property defines the operating system of the AU 
        /// </summary>
        public string OperationSystem { get; private set; }
        
        /// <summary>
        /// This property defines the vendor name of the  AU
        /// </summary>
        public string VendorName { get; private set; }

        /// <summary>
        ///  This property defines the information about the overall system vendor 
        /// </summary>
        public string HwInfoVendor { get; private set; }
        
        /// <summary>
        /// This property defines the name of the HW/SW system 
        /// </summary>
        public string HwInfoName { get; private set; }
        
        /// <summary>
        /// This property defines the HW/SW version of the system 
        /// </summary>
        public string HwInfoVersion { get; private set; }
        
        /// <summary>
        /// Identifying a HW component (unique over all installed Evvovik products)
        /// </summary>
        public string HwInfoIdentifyingNumber { get; private set; }

        /// <summary>
        /// Eleven positional arguments, nine of them strings; order must match the parameter list
        /// exactly, since a swap still compiles. Values are stored unchecked and fixed afterwards.
        /// </summary>
        public SystemInfo(  int cpuCount, int cpuSpeed, string feature, string machineName, string modelName,
                            string operationSystem, string vendorName, string hwInfoVendor, string hwInfoName, 
                            string hwInfoVersion, string hwInfoIdentifyingNumber)
        {
            CpuCount = cpuCount;
            CpuSpeed = cpuSpeed;
            Feature = feature;
            MachineName = machineName;
            ModelName = modelName;
            OperationSystem = operationSystem;
            VendorName = vendorName;
            HwInfoVendor = hwInfoVendor;
            HwInfoName = hwInfoName;
            HwInfoVersion = hwInfoVersion;
            HwInfoIdentifyingNumber = hwInfoIdentifyingNumber;
        }
    }
}
