/*
 * Reads hardware identifiers through WMI and the .NET network API: a disk serial by drive index,
 * the disk count, the processor id, and a MAC address written as dash-separated pairs. Each method
 * queries on its own and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace Garlavel.Utils
{
    public class HardwareUtil
    {
        public string GetSerialNumber(int driverIndex)
        {
            string ret = string.Empty;
            // The LIKE pattern accepts any Tag containing PHYSICALDRIVE plus the index, so index 1
            // also matches PHYSICALDRIVE10. The first serial that is not null wins, and an empty
            // string is returned if none is found.
            ManagementObjectSearcher mos = new ManagementObjectSearcher(string.Format("SELECT SerialNumber FROM Win32_PhysicalMedia WHERE Tag LIKE '%PHYSICALDRIVE{0}%'", driverIndex));

            foreach (ManagementObject disk in mos.Get())
            {
                if (disk["SerialNumber"] != null) //verifica se o SerialNumber não é nulo
                {
                    //É colocado o objeto em formato de string Trim para eliminar os espaços em branco
                    ret = disk["SerialNumber"].ToString().Trim();
                    break;
                }
            }

            return ret;
        }

        public string GetCurrentSerialNumber()
        {
            return GetSerialNumber(0);
        }

        public int GetDriveCount()
        {
            int qtdDrives = 0;
            string sqlQuery = "SELECT * FROM Win32_DiskDrive";
            ManagementObjectSearcher query = new ManagementObjectSearcher(sqlQuery);
            foreach (ManagementObject wmi_HD in query.Get())
            {
                qtdDrives++;
            }
            return qtdDrives;
        }

        public string GetProcessadorID()
        {
            // Returns the first processor with a non-empty processorID, or an empty string.
            foreach (ManagementObject mo in new ManagementClass("win32_processor").GetInstances())
            {
                string _serial = mo.Properties["processorID"].Value.ToString();
                if (!string.IsNullOrEmpty(_serial))
                {
                    return _serial;
                }
            }
            return string.Empty;
        }

        public string GetMACAddress()
        {
            // Keeps interfaces whose address has more than four characters after trimming zeros
            // from both ends, which drops empty and all-zero addresses. The first match is used,
            // and the result is null when none qualifies.
            string macAddress = NetworkInterface.GetAllNetworkInterfaces()
                .Where(item => item.GetPhysicalAddress().ToString().Trim('0').Length > 4)
                .Select(item => item.GetPhysicalAddress().ToString())
                .FirstOrDefault();

            if (!string.IsNullOrEmpty(macAddress))
            {
                List<string> lMacAddress = new List<string>();
                String sRetorno = string.Empty;
                int i;

                // Splits the hex string into two-character chunks joined by '-', so "A1B2C3D4E5F6"
                // becomes "A1-B2-C3-D4-E5-F6". An odd trailing character is dropped.
                for (i = 0; i < macAddress.Length; i++)
                {
                    sRetorno += macAddress.Substring(i, 1);
                    if (sRetorno.Length == 2)
                    {
                        lMacAddress.Add(sRetorno);
                        sRetorno = string.Empty;
                    }
                }

                macAddress = string.Join("-", lMacAddress.ToArray<string>());
            }

            return macAddress;
        }
    }
}
