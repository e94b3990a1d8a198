/*
 * P/Invoke declarations for vdmClientEntry.dll in two parallel sets: Sso-prefixed functions, which
 * add read- and write-queue size queries, and unprefixed functions with matching signatures. Both
 * sets check readiness, read, write and disconnect, keyed by a process ID.
 */
using System.Runtime.InteropServices;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
	internal static class SsoVdmClientEntryWrapper
	{
		[DllImport("vdmClientEntry.dll")]
		internal static extern int SsoIsChannelReady (uint procId);

		/// <summary>
		/// The length is passed by reference so the native side can change it, and as a ushort it
		/// cannot exceed 65535.
		/// </summary>
		[DllImport("vdmClientEntry.dll")]
		internal static extern bool SsoReadFromChannel(uint procId, [Out] byte[] lpBuffer, ref ushort length);

		[DllImport("vdmClientEntry.dll")]
		internal static extern int SsoWriteToChannel(uint procId, byte[] lpBuffer, ushort length);

		[DllImport("vdmClientEntry.dll")]
		internal static extern int SsoChannelReadQueueSize();

		[DllImport("vdmClientEntry.dll")]
		internal static extern int SsoChannelWriteQueueSize();

		[DllImport("vdmClientEntry.dll")]
		internal static extern void SsoClientDisconnect();	

	}

	internal static class VdmClientEntryWrapper
	{
		[DllImport("vdmClientEntry.dll")]
		internal static extern int IsChannelReady (uint procId);

		[DllImport("vdmClientEntry.dll")]
		internal static extern bool ReadFromChannel(uint procId, [Out] byte[] lpBuffer, ref ushort length);

		[DllImport("vdmClientEntry.dll")]
		internal static extern int WriteToChannel(uint procId, byte[] lpBuffer, ushort length);

		[DllImport("vdmClientEntry.dll")]
		internal static extern void ClientDisconnect();		
	}
}
