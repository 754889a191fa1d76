/*
 * Collects hardware identifiers for the machine: disk serials and drive counts through a native
 * GetDiskSerial.dll, a processor-based key through WMI (with a volume-serial fallback through
 * COM), and the list of MAC addresses. The constructor registers the library key, so drive queries
 * are made on an instance created that way. Each public method queries the system again on every
 * call, and no results are cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Garlavel
{
	/// <summary>
	/// Classe com utilitários para leitura de informações dos hardwares
	/// </summary>
	public class HardwareUtil
	{
		public HardwareUtil()
		{
			// The native library receives this key before any GetDriveCount or GetDriveInfo call
			// on the instance.
			SetLicenseKey("YOUR-GETDISKSERIAL-LICENSE-KEY");
		}
		[DllImport("GetDiskSerial.dll", EntryPoint = "SetLicenseKey", CallingConvention = CallingConvention.StdCall)]
		static extern void SetLicenseKey(string RegCode);

		[DllImport("GetDiskSerial.dll", EntryPoint = "GetDriveCount", CallingConvention = CallingConvention.StdCall)]
		static extern int GetDriveCount();

		[DllImport("GetDiskSerial.dll", EntryPoint = "GetDriveInfo", CallingConvention = CallingConvention.StdCall)]
		static extern int GetDriveInfo(int DriveIndex, ref DiskInfo DiskInfo);
		/// <summary>
		/// The field order, types and ByValTStr sizes give the layout that GetDriveInfo fills by
		/// reference. Changing any of them shifts the fields that follow.
		/// </summary>
		struct DiskInfo
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
			public string SerialNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
			public string ModelNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string FirmwareRev;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
			public string InterfaceType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
			public string MediaType;
			public int BufferSize;
			public int Cylinders;
			public int Heads;
			public int Sectors;
			public int SectorsPerTrack;
			public int BytesPerSector;

			public DiskInfo(
				string SerialNumber,
				string ModelNumber,
				string FirmwareRev,
				string InterfaceType,
				string MediaType,
				int BufferSize,
				int Cylinders,
				int Heads,
				int Sectors,
				int SectorsPerTrack,
				int BytesPerSector
			)
			{
				this.SerialNumber = SerialNumber;
				this.ModelNumber = ModelNumber;
				this.FirmwareRev = FirmwareRev;
				this.InterfaceType = InterfaceType;
				this.MediaType = MediaType;
				this.BufferSize = BufferSize;
				this.Cylinders = Cylinders;
				this.Heads = Heads;
				this.Sectors = Sectors;
				this.SectorsPerTrack = SectorsPerTrack;
				this.BytesPerSector = BytesPerSector;
			}
		}

		public string GetSerialNumber(int driverIndex)
		{
			DiskInfo info = new DiskInfo();
			try {
				// The int returned by GetDriveInfo is not checked. If the call throws, the
				// exception is shown to the user and info keeps its defaults, so SerialNumber
				// comes back null.
				GetDriveInfo(driverIndex, ref info);
			} catch (Exception ex) {
				MessageBox.Show(ex.ToString());
			}

			return info.SerialNumber;
		}

		/// <summary>
		/// Recebe o número serial do HD primário
		/// </summary>
		public string GetCurrentSerialNumber()
		{
			string retNumber = GetSerialNumber(0);
			return retNumber;
		}

		/// <summary>
		/// Recebe o número de discos disponibilizados
		/// </summary>
		public int GetDriversCount()
		{
			int retNumber = GetDriveCount();
			return retNumber;
		}

		/// <summary>
		/// Recebe a chave do processador
		/// </summary>
		public string GetProcessadorID()
		{
			string chaveProcessador = "";
			// Only the first processor instance with a non-empty ProcessorID is used, because of
			// the break below.
			foreach (System.Management.ManagementObject queryObj in new System.Management.ManagementClass("win32_processor").GetInstances()) {
				string vNsp = queryObj.Properties["ProcessorID"].Value.ToString();
				string vHost = queryObj.Properties["SystemName"].Value.ToString();
				if ((!string.IsNullOrEmpty(vNsp))) {
					if (vNsp.Length >= 8) {
						// This keeps the last 8 characters of the ID, and the last 4 characters of
						// SystemName are appended below. For example, ID "BFEBFBFF000306A9" with
						// host "PC-AB12" gives "000306A9AB12".
						chaveProcessador = vNsp.Substring(vNsp.Length - 8, 8);
					} else {
						chaveProcessador.PadLeft(8, '0');
					}
					if ((vHost.Length > 4)) {
						vHost = vHost.Substring(vHost.Length - 4, 4);
					}
					chaveProcessador += vHost;
					break;
				}
			}

			// For this one exact key, the host part is replaced. The first 8 characters of the
			// 12-character key are kept, and the last 4 characters of the volume serial are
			// appended.
			if (chaveProcessador == "000206A7IDOR") {
				string vVol = fVolumeHD();
				if ((vVol.Length > 4)) {
					vVol = vVol.Substring(vVol.Length - 4, 4);
				}
                chaveProcessador = chaveProcessador.Substring(chaveProcessador.Length - 8, 8) + vVol;
			}

			return chaveProcessador;
		}

		private string fVolumeHD()
        {
			// This fixed value is returned if the COM ProgID is missing or any late-bound call
			// throws.
			string retorno = "A1B2C3D4";
			try {

				Type objFso = Type.GetTypeFromProgID("Scripting.FileSystemObject");
				if (objFso != null) {
					//initialize new insance
					//of the type
					object obj = Activator.CreateInstance(objFso);
					if (obj != null) {
						// These late-bound calls go from a path to its drive name, then to the
						// drive object, then to its SerialNumber property. Each call depends on
						// the previous result.
						object drive_path = objFso.InvokeMember("GetAbsolutePathName", System.Reflection.BindingFlags.InvokeMethod, null, obj, new object[] {
								0
							});
						object drive = objFso.InvokeMember("GetDriveName", System.Reflection.BindingFlags.InvokeMethod, null, obj, new object[] {
								drive_path
							});
						object d = objFso.InvokeMember("GetDrive", System.Reflection.BindingFlags.InvokeMethod, null, obj, new object[] { drive });
						object d_sn = d.GetType().InvokeMember("SerialNumber", System.Reflection.BindingFlags.GetProperty, null, d, null);
						retorno = d_sn.ToString();
					}
				}
			} catch (Exception) {
			}
			return retorno;
		}

		/// <summary>
		/// Recebe o endereço MAC atual
		/// </summary>
		public string GetMACAddress()
		{
			List<string> macAddresses = new List<string>();

			foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
				if (!string.IsNullOrEmpty(nic.GetPhysicalAddress().ToString())) {
					// Trim('0') removes only leading and trailing zeros, so an all-zero address
					// such as "000000000000" is dropped. Duplicates are skipped, and the kept
					// addresses are joined with ";".
					if (nic.GetPhysicalAddress().ToString().Trim('0').Length > 4 && !(macAddresses.Contains(nic.GetPhysicalAddress().ToString()))) {
						macAddresses.Add(nic.GetPhysicalAddress().ToString());
					}
				}
			}

			return string.Join(";", macAddresses.ToArray());
		}
	}
}
