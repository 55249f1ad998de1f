/*
 * Reads and writes settings as registry values. The scope picks HKLM or HKCU, and the key path is
 * built from basePath plus the caller's path. Reads open the key read-only, while writes create it
 * when it is missing. Booleans are stored and read as DWORD 0 or 1, so the bool and int calls
 * share the same values.
 */
using System;
using Microsoft.Win32;

namespace SiCommonPortalController
{
    /// <summary>
    /// Settings of the portal client in the Windows registry: values under basePath + the given path,
    /// machine-wide (System, HKLM) or per user (User, HKCU). A missing key or value gives the default.
    /// </summary>
    public static class LanreLixPortalRegistryHelper
    {
        public enum SiERegistryScope
        {
            System,
            User,
        }

        /// <summary>Settings tree, written with '/' separators (e.g. "Software/.../Settings/").</summary>
        public static String basePath;

        public static String GetConfigString(SiERegistryScope scope, String path, String name, String defaultValue)
        {
            object value = getValue(scope, path, name);
            // Any stored kind is turned into text, so a DWORD 5 reads as "5".
            return value == null ? defaultValue : Convert.ToString(value);
        }

        public static int GetConfigInt(SiERegistryScope scope, String path, String name, int defaultValue)
        {
            object value = getValue(scope, path, name);
            int result;
            // A DWORD comes back boxed as int and is returned directly; a string such as "42" is
            // parsed, and text that is not a number gives the default.
            if (value is int)
            {
                return (int)value;
            }
            return value != null && int.TryParse(Convert.ToString(value), out result) ? result : defaultValue;
        }

        public static bool GetConfigBool(SiERegistryScope scope, String path, String name, bool defaultValue)
        {
            // Any nonzero stored value reads as true, for example DWORD 2 or "2"; the default goes
            // in as 1 or 0, so a missing value returns it unchanged.
            return GetConfigInt(scope, path, name, defaultValue ? 1 : 0) != 0;
        }

        public static void SetConfigString(SiERegistryScope scope, String path, String name, String value)
        {
            setValue(scope, path, name, value, RegistryValueKind.String);
        }

        public static void SetConfigInt(SiERegistryScope scope, String path, String name, int value)
        {
            setValue(scope, path, name, value, RegistryValueKind.DWord);
        }

        public static void SetConfigBool(SiERegistryScope scope, String path, String name, bool value)
        {
            // true is stored as DWORD 1 and false as DWORD 0.
            setValue(scope, path, name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        private static RegistryKey rootKey(SiERegistryScope scope)
        {
            return scope == SiERegistryScope.User ? Registry.CurrentUser : Registry.LocalMachine;
        }

        private static String keyPath(String path)
        {
            // Plain concatenation, so basePath needs its own trailing '/': "Software/A/" plus
            // "Connect" gives "Software\A\Connect"; a null basePath counts as empty.
            return ((basePath ?? String.Empty) + path).Replace('/', '\\');
        }

        private static object getValue(SiERegistryScope scope, String path, String name)
        {
            // OpenSubKey gives null for a missing key, which getValue reports as null, just like a
            // missing value.
            using (RegistryKey key = rootKey(scope).OpenSubKey(keyPath(path)))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        private static void setValue(SiERegistryScope scope, String path, String name, object value, RegistryValueKind kind)
        {
            // CreateSubKey opens the key for writing and creates it, along with any missing
            // parents.
            using (RegistryKey key = rootKey(scope).CreateSubKey(keyPath(path)))
            {
                key.SetValue(name, value, kind);
            }
        }
    }
}
