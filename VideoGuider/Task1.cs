/*
 * The check passes only when some subkey of one registry class key carries a DriverDesc value and
 * no subkey of the current user's webcam consent store has a LastUsedTimeStop of zero. AnySubKey
 * does both scans.
 */
namespace VideoGuider
{
    using Microsoft.Win32;
    using System;

    /// <summary>
    /// Driver and device: an imaging device's driver is registered, and no program holds the camera.
    /// </summary>
    public class Task1 : BHTask
    {
        public Task1() : base("Seccess")
        {
        }

        protected override bool Check()
        {
            bool found = AnySubKey(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Class\{6bdd1fc6-810f-11d0-bec7-08002be2092f}",
                key => key.GetValue("DriverDesc") != null);
            // Windows leaves LastUsedTimeStop at 0 while a program has the camera open.
            bool inUse = AnySubKey(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam\NonPackaged",
                key =>
                {
                    object stop = key.GetValue("LastUsedTimeStop");
                    // Convert.ToInt64 accepts a stored number or numeric text; any other text
                    // throws, which Run reports as "Exception".
                    return stop != null && Convert.ToInt64(stop) == 0;
                });
            return found && !inUse;
        }

        /// <summary>
        /// Opens root\path read-only and returns true at the first subkey that passes test. A
        /// missing path or no match gives false, and every opened key is disposed before returning.
        /// </summary>
        private static bool AnySubKey(RegistryKey root, string path, Func<RegistryKey, bool> test)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                if (key == null)
                {
                    return false;
                }
                foreach (string name in key.GetSubKeyNames())
                {
                    using (RegistryKey sub = key.OpenSubKey(name))
                    {
                        if (sub != null && test(sub))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
