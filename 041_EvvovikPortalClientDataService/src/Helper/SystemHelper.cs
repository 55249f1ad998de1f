/*
 * Reads hardware identifiers through WMI queries: the processor ID, the MAC address of the first
 * adapter with AdapterTypeID 0, and a serial for the system drive. On most failures the public
 * methods return an empty string instead of throwing. The private helpers follow a try pattern:
 * they return false and set a null or default out value on null, empty or failing input. The disk
 * serial starts as the volume serial and is replaced by the physical media serial only when each
 * link of the LogicalDisk, DiskPartition, DiskDrive and PhysicalMedia chain yields an object.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;

namespace Evvovik.PortalClient.DataService.Helper
{
    /// <summary>
    /// Provides methods used to compare the metadata of the local system for system identification purposes
    /// </summary>
    public static class SystemHelper
    {
        /// <summary>
        /// Queries the local system's processor ID via WMI
        /// </summary>
        /// <returns>System processor id</returns>
        public static string GetCpuId()
        {
            var processorId = string.Empty;

            try
            {
                var mos = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");

                // Each processor overwrites the previous value, so with several processors the
                // last ID wins.
                foreach (ManagementObject mo in mos.Get())
                {
                    // If ProcessorId is null, Trim throws and the catch returns an empty string,
                    // even when an earlier processor gave a value.
                    processorId = ((string)mo["ProcessorId"]).Trim();
                }
            }
            catch
            {
                processorId = string.Empty;
            }

            return processorId;
        }

        /// <summary>
        /// Queries a MAC address to clearly identify the local system.
        /// </summary>
        /// <returns>Local system's MAC address</returns>
        public static string GetMacAddress()
        {
            var macAddresses = string.Empty;

            var mos = new ManagementObjectSearcher("SELECT MacAddress FROM Win32_NetworkAdapter where AdapterTypeID=0");

            // On failure the helper leaves the value null or a trimmed empty string, and this
            // reset makes the result an empty string.
            if (!getFirstItemsPropertyValue(mos.Get(), "MacAddress", out macAddresses))
                macAddresses = string.Empty;

            return macAddresses;
        }

        /// <summary>
        /// Querys the local volume serial number of the system drive.
        /// </summary>
        /// <returns>System farive serial number</returns>
        public static string GetSystemHardDiskSerialNumber()
        {
            // The volume serial is the fallback, kept if any lookup in the chain below fails or
            // throws.
            var systemHardDiskSerialNumber = getSystemHddSerial();

            try
            {
                var systemDrivePath = Environment.ExpandEnvironmentVariables("%SystemDrive%");
                // Backslashes and single quotes are escaped so the drive can sit inside a quoted
                // WQL literal; "C:" passes through unchanged.
                var escapedDrivePath = systemDrivePath.Replace("\\", "\\\\").Replace("'", "\\'");
                // The && operator stops at the first missing link, and each getFirstRelated call
                // follows an association from the object found in the step before it.
                if (!string.IsNullOrWhiteSpace(systemDrivePath)
                    && getFirst(new ManagementObjectSearcher(
                        "SELECT * FROM Win32_LogicalDisk "
                        + $"where DriveType=3 and DeviceId='{escapedDrivePath}'"
                        ).Get(), out var logicalDisksWmi)
                    && getFirstRelated(logicalDisksWmi, "Win32_DiskPartition", out var diskPartitionWmi)
                    && getFirstRelated(diskPartitionWmi, "Win32_DiskDrive", out var diskDriveWmi)
                    && getFirstRelated(diskDriveWmi, "Win32_PhysicalMedia", out var physicalMediaWmi))
                {
                    // If SerialNumber is missing or not a string, this sets null and replaces the
                    // fallback.
                    systemHardDiskSerialNumber = getTrimmedPropertyString(physicalMediaWmi, "SerialNumber");
                }
            }
            catch
            {
            }

            return systemHardDiskSerialNumber;
        }

        #region wmi query helper methods

        private static string getSystemHddSerial()
        {
            var systemHardDiskSerialNumber = string.Empty;

            try
            {
                // The appended quote closes the key, so "C:" yields the path
                // win32_logicaldisk.deviceid="C:".
                var systemDrivePath = Environment.ExpandEnvironmentVariables("%SystemDrive%") + "\"";
                var disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + systemDrivePath);
                disk.Get();
                // A missing VolumeSerialNumber makes ToString throw, and the catch returns an
                // empty string.
                systemHardDiskSerialNumber = disk["VolumeSerialNumber"].ToString().Trim();
            }
            catch
            {
            }

            return systemHardDiskSerialNumber;
        }

        /// <summary>
        /// Only the first item is examined, and the method returns false for a null or empty
        /// collection or for any exception.
        /// </summary>
        private static bool getFirst(ManagementObjectCollection sourceCollection, out ManagementObject firstItem)
        {
            firstItem = null;

            try
            {
                if (sourceCollection is null || sourceCollection.Count == 0) return false;

                var enumerator = sourceCollection.GetEnumerator();
                // The result of MoveNext is not checked because Count above guarantees at least
                // one item.
                enumerator.MoveNext();
                firstItem = enumerator.Current as ManagementObject;
                return firstItem is not null;
            }
            catch
            {
                return false;
            }
        }

        private static bool getFirstRelated(ManagementObject source, string relatedWmiClassName, out ManagementObject firstRelated)
        {
            firstRelated = null;

            try
            {
                if (source is null || string.IsNullOrWhiteSpace(relatedWmiClassName)) return false;

                return getFirst(source.GetRelated(relatedWmiClassName), out firstRelated);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when the property is missing, null, or not a string.
        /// </summary>
        private static string getTrimmedPropertyString(ManagementObject item, string propertyName)
        {
            if (getTypedPropertyValue<string>(item, propertyName, out var propertyValue))
            {
                propertyValue = propertyValue.Trim();
            }

            return propertyValue;
        }

        private static bool getTypedPropertyValue<TResult>(ManagementObject item, string propertyName, out TResult resultValue)
        {
            if (item is null || string.IsNullOrWhiteSpace(propertyName))
            {
                resultValue = default(TResult);
                return false;
            }
            try
            {
                var value = item[propertyName];
                if (value is not null)
                {
                    // This is a plain cast, not a conversion, so a value of another type throws
                    // and the catch reports false.
                    resultValue = (TResult)value;
                    return true;
                }
            }
            catch
            {
            }
            resultValue = default(TResult);
            return false;
        }

        private static bool getFirstItemsPropertyValue(ManagementObjectCollection sourceCollection, string propertyName, out string value)
        {
            var result = false;
            value = null;
            if (getFirst(sourceCollection, out var firstItem))
            {
                value = getTrimmedPropertyString(firstItem, propertyName);
                // A whitespace-only value counts as failure even though the out value is set to
                // the trimmed empty string.
                result = !string.IsNullOrWhiteSpace(value);
            }
            return result;
        }

        #endregion wmi query helper methods
    }
}
