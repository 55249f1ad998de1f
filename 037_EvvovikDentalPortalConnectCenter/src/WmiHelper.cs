using System;
using System.Management;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    /// <summary>
    /// Helper getting wmi properties
    /// </summary>
    internal class WmiHelper
    {
        #region Fields

        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Fields

        #region Methods

        /// <summary>
        /// Gets the first related property name's value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="relatedWmiClassName">Name of the related WMI class.</param>
        /// <param name="firstRelated">first related item</param>
        /// <returns>true if successful</returns>
        public static bool GetFirstRelated(ManagementObject source, string relatedWmiClassName, out ManagementObject firstRelated)
        {
            // Assigned before the try so the out value is null on every failing path, including
            // exceptions.
            firstRelated = null;

            try
            {
                if (source == null || string.IsNullOrWhiteSpace(relatedWmiClassName))
                {
                    return false;
                }

                // GetRelated and the collection read can throw; any exception is logged and
                // reported as false, so callers only see success or failure.
                return GetFirst(source.GetRelated(relatedWmiClassName), out firstRelated);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception in GetFirstRelated: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the first property name's value.
        /// </summary>
        /// <param name="sourceCollection">The source collection.</param>
        /// <param name="firstItem">first item</param>
        /// <returns>true if successful</returns>
        public static bool GetFirst(ManagementObjectCollection sourceCollection, out ManagementObject firstItem)
        {
            firstItem = null;

            try
            {
                //-- exits if sourceCollection is empty
                if (sourceCollection == null || sourceCollection.Count == 0)
                {
                    return false;
                }

                ManagementObjectCollection.ManagementObjectEnumerator diskDriveEnumerator = sourceCollection.GetEnumerator();

                // Count was checked above, so MoveNext finds an item; Count on a WMI collection
                // may run the query once more.
                diskDriveEnumerator.MoveNext();
                // An item that is not a ManagementObject gives null here and therefore false.
                firstItem = diskDriveEnumerator.Current as ManagementObject;

                return firstItem != null;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in GetFirst: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the first item's property name's value.
        /// </summary>
        /// <param name="sourceCollection">The source collection.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">requested value</param>
        /// <returns>true if successful</returns>
        public static bool GetFirstItemsPropertyValue(ManagementObjectCollection sourceCollection, string propertyName, out string value)
        {
            value = null;

            ManagementObject firstItem;
            if (!GetFirst(sourceCollection, out firstItem))
            {
                return false;
            }

            value = GetTrimmedPropertyString(firstItem, propertyName);
            // An empty or all-blank property counts as a failure even though the item was found.
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Gets the trimmed property string.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>value of property, string.Empty or null</returns>
        public static string GetTrimmedPropertyString(ManagementObject item, string propertyName)
        {
            string value;

            // A property that is not a string makes the cast throw; this method has no catch, so
            // the exception reaches the caller.
            if (!GetTypedPropertyValue(item, propertyName, out value))
            {
                return null;
            }

            // value is non-null here because a null property already returned false.
            return value.Trim();
        }

        /// <summary>
        /// Gets the type property value.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="item">The item.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="resultValue">The result value.</param>
        /// <returns>value of property</returns>
        public static bool GetTypedPropertyValue<TResult>(ManagementObject item, string propertyName, out TResult resultValue)
        {
            if (item == null || string.IsNullOrWhiteSpace(propertyName))
            {
                resultValue = default(TResult);
                return false;
            }

            // An unknown property name makes the indexer throw rather than return null; only a
            // present but unset property takes the null path.
            var propertyValue = item[propertyName];

            if (propertyValue != null)
            {
                // Direct unboxing cast: TResult must match the stored WMI type exactly, e.g. a
                // UInt32 property read as int throws InvalidCastException.
                resultValue = (TResult)propertyValue;
                return true;
            }
            
            //-- not found
            resultValue = default(TResult);
            return false;
        }
        #endregion Methods
    }
}
