using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Xml.Serialization;

using UsbHelper = Mivotor.Torrerix.DDK.IC.Common.Communication.UsbHelper;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Provides easy access to a shared list of all configured instruments
    /// </summary>
    public static class MasterList
    {
        /// <summary>
        /// Adds the information for an instrument to the master list
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'deviceInfo' is null.</exception>
        public static void AddDevice(DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            // The named mutex is shared by every process on the machine, so the whole load, change
            // and save cycle on the file is serialized.
            using (var mutex = new Mutex(false, s_MutexName))
            {
                // The mutex is released in the finally block once the file has been saved.
                mutex.WaitOne();
                try
                {

                // Load returns an empty list when the file is missing or cannot be read, so such a
                // failure wipes out the other entries on save.
                var masterList = Load();
                // Remove old entries of the same tray (avoid duplicates)
                masterList.RemoveAll(item => item.UsbAddress == deviceInfo.UsbAddress);

                // Add new entry
                masterList.Add(deviceInfo);

                // Grab info from process
                try
                {
                    // The process data is written into the object already added to the list, so
                    // the saved entry includes it; if this fails, the entry is saved with zero
                    // values and GetConfiguredDevices ignores it.
                    using (var process = Process.GetCurrentProcess())
                    {
                        deviceInfo.DriverProcessId = process.Id;
                        deviceInfo.DriverStartTime = process.StartTime.ToUniversalTime();
                    }
                }
                catch
                {
                }

                Save(masterList);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Removes the existing entry for an instrument from the master list
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'deviceInfo' is null.</exception>
        public static void RemoveDevice(DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            using (var mutex = new Mutex(false, s_MutexName))
            {
                mutex.WaitOne();
                try
                {

                var masterList = Load();
                // Remove old entries of the same tray (avoid duplicates)
                masterList.RemoveAll(item => item.UsbAddress == deviceInfo.UsbAddress);

                Save(masterList);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Loads the list from the disk
        /// </summary>
        private static List<DeviceInfo> Load()
        {
            // Starts empty, so a missing file counts as an empty list.
            var deviceInfo = new List<DeviceInfo>();
            if (File.Exists(s_MasterListFilePath))
            {
                try
                {
                    using (var reader = new FileStream(s_MasterListFilePath, FileMode.Open))
                    {
                        var serializer = new XmlSerializer(typeof (List<DeviceInfo>));
                        // The "as" cast can give null if the content is not a List<DeviceInfo>,
                        // and the caller then gets null.
                        deviceInfo = serializer.Deserialize(reader) as List<DeviceInfo>;
                    }
                }
                catch (IOException ex)
                {
                    var message = "Failed to load " + s_MasterListFilePath;
                    Trace.WriteLine(message);
                }
                catch
                {
                }
            }

            return deviceInfo;
        }

        /// <summary>
        /// Saves the list to the disk
        /// <remarks>
        /// According to MSDN documentation the FileMode has no impact on the security settings set on the file.
        /// Thats why we are using Directory.CreateDirectory and Directory.GetAccessControl
        /// to ensure we have the right security settings.
        /// </remarks>
        /// </summary>
        private static void Save(List<DeviceInfo> masterList)
        {
            // The file is only written when the cache folder exists or could be created.
            if(TryCreateCacheFolder())
            {
                // Retries up to s_MaxRetries times with s_RetryDelay in between, at most about 1
                // second, but only for IOException; any other error moves on to the next try at
                // once.
                for (int i = 0; i < s_MaxRetries; ++i)
                {
                    try
                    {
                        // StreamWriter overwrites the whole file each time, so the list on disk is
                        // always a complete snapshot.
                        using (TextWriter writer = new StreamWriter(s_MasterListFilePath))
                        {
                            var serializer = new XmlSerializer(typeof (List<DeviceInfo>));
                            serializer.Serialize(writer, masterList);
                            return;
                        }
                    }
                    catch (IOException ex)
                    {
                        Thread.Sleep(s_RetryDelay);
                    }
                    catch
                    {
                    }
                }
                var message = "Failed to save MasterList";
                Trace.WriteLine(message);
            }
            else
            {
                var message = "Failed to create cache folder for MasterList";
                Trace.WriteLine(message);
            }
        }

        /// <summary>
        /// Creates the cache folder inside the common application data if it does not already exist
        /// This is since the folder "...\Mivotor\Torrerix\Cache" is not automatically deployed with the installation
        /// </summary>
        private static bool TryCreateCacheFolder()
        {
            // The cache folder is the parent of the list file, and its parent is expected to
            // contain a Log folder.
            var cacheFolder = Directory.GetParent(s_MasterListFilePath).FullName;
            try
            {
                if (!Directory.Exists(cacheFolder))
                {

                    var torrerixFolder = Directory.GetParent(cacheFolder).FullName;
                    var logFolder = torrerixFolder + "\\Log";

                    // The new folder gets the access rules of the sibling Log folder; if Log is
                    // missing, this throws and the method returns false.
                    var logFolderAccessControl = Directory.GetAccessControl(logFolder);

                    Directory.CreateDirectory(cacheFolder, logFolderAccessControl);
                }

                return true;
            }
            catch (IOException ex)
            {
                // An IOException may mean another process is creating the folder at the same
                // moment, so after a short wait its existence counts as success.
                Thread.Sleep(s_RetryDelay);
                return Directory.Exists(cacheFolder);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns all configured devices that match the given device id.
        /// <para>Devices that are no longer running (i.e. process ID does not exist or start time does not match) are ignored.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static IList<DeviceInfo> GetConfiguredDevices(string vidPid)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            using (var mutex = new Mutex(false, s_MutexName))
            {
                mutex.WaitOne();
                try
                {

                var masterList = Load();

                //Get those still running
                return masterList.FindAll(item => item.VidPid == vidPid).Where(item =>
                {
                    try
                    {
                        // Throws when no process has this id, and the entry then counts as not
                        // running.
                        var process = Process.GetProcessById(item.DriverProcessId);
                        using (process)
                        {
                            var StartTime = process.StartTime;
                            return (StartTime.ToUniversalTime() == item.DriverStartTime);
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }).ToList();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns all available Usb addresses that match the specified vendor and product id.
        /// <para>This means all that are not currently used.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static IEnumerable<string> GetAvailableUsbAddresses(string vidPid)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            // The cast assumes UsbHelper returns a List<string>; any other collection type throws
            // InvalidCastException here.
            var availableAddresses = (List<string>)UsbHelper.GetUsbAddresses(vidPid);
            var configuredAddresses = GetConfiguredDevices(vidPid).Select(item => item.UsbAddress);
            // Leaves only the addresses not held by a running configured driver.
            availableAddresses.RemoveAll(item => configuredAddresses.Contains(item));

            return availableAddresses;
        }

        /// <summary>
        /// Returns the serial numbers of all configured instruments.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static IEnumerable<string> GetConfiguredSerialNumbers(string vidPid)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            return GetConfiguredDevices(vidPid).Select(item => item.SerialNumber);
        }

        /// <summary>
        /// Returns the firmware versions of all configured instruments.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static IEnumerable<string> GetConfiguredFirmwareVersions(string vidPid)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            return GetConfiguredDevices(vidPid).Select(item => item.FirmwareVersion);
        }

        /// <summary>
        /// Returns the Usb addresses of all configured instruments.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static IEnumerable<string> GetConfiguredUsbAddresses(string vidPid)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            return GetConfiguredDevices(vidPid).Select(item => item.UsbAddress);
        }

        /// <summary>
        /// Returns Usb addresses to use by send/receive commands.
        /// <para>The configured Usb address has highest priority.
        /// Followed by all non-configured intruments in case there will be a configuration change.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when 'vidPid' is null.</exception>
        public static string GetSendReceiveUsbAddresses(string vidPid, string configuredUsbAddress)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }
            // The result is a single string of addresses separated by CommonConstants.Delimiter,
            // with the configured address first.
            string addressString = string.Empty;
            // Create a list of all available USB addresses (those not used by a running configured instrument)
            var usbAddresses = new List<string>(GetAvailableUsbAddresses(vidPid));

            //Check if the passed configured USB address is valid in the available USB addresses(for the case of just being plugged-in)
            if (!string.IsNullOrEmpty(configuredUsbAddress) &&
                UsbHelper.GetUsbAddresses(vidPid).Contains(configuredUsbAddress))
            {
                addressString = configuredUsbAddress;
            }

            //Append the remaining available addresses
            foreach(var item in usbAddresses)
            {
                // Adds a delimiter only between entries, so the string never starts with one. For
                // example, configured A and free B, C give "A" + delimiter + "B" + delimiter +
                // "C".
                if(!string.IsNullOrEmpty(addressString))
                {
                    addressString += CommonConstants.Delimiter;
                }
                addressString += item;
            }
            return addressString;
        }

        private static readonly int s_RetryDelay = 200; // In milliseconds
        private static readonly int s_MaxRetries = 5;
        private static readonly string s_MutexName = "Mivotor.Torrerix.DDK.IC.Common.MasterListMutex";
        private static readonly string s_MasterListFilePath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mivotor\\Torrerix\\Cache\\ICMasterList.xml");
    }
}
