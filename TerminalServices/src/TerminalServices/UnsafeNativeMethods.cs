/*
 * Declares the Wtsapi32.dll functions used to open, read, write, purge, query and close Terminal
 * Services virtual channels. Declarations with SetLastError set let callers read
 * Marshal.GetLastWin32Error right after a failed call.
 */
using System;
using System.Runtime.InteropServices;

namespace TerminalServices
{
	internal static class UnsafeNativeMethods
	{
		/// <summary>
		/// The channel name is marshalled as an ANSI string. A zero handle means the open failed.
		/// </summary>
		[DllImport("Wtsapi32.dll", SetLastError = true)]
		public static extern IntPtr WTSVirtualChannelOpen(
			IntPtr server, 
			int sessionId,
			[MarshalAs(UnmanagedType.LPStr)]string virtualName);

		[DllImport("Wtsapi32.dll", SetLastError = true)]
		public static extern bool WTSVirtualChannelWrite(IntPtr channelHandle, byte[] buffer, int length, ref int bytesWritten);

		/// <summary>
		/// The timeout is in milliseconds. bytesReaded receives the count actually copied into
		/// buffer.
		/// </summary>
		[DllImport("Wtsapi32.dll", SetLastError=true)]
		public static extern bool WTSVirtualChannelRead(
			IntPtr channelHandle, 
			int timeout, 
			byte[] buffer, 
			int length, 
			ref int bytesReaded);

		/// <summary>
		/// SetLastError is not set here, so Marshal.GetLastWin32Error after this call does not
		/// report its failure.
		/// </summary>
		[DllImport("Wtsapi32.dll")]
		public static extern bool WTSVirtualChannelClose(IntPtr channelHandle);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
		internal static extern int WTSVirtualChannelPurgeInput(IntPtr channelHandle);

		[DllImport("Wtsapi32.dll", SetLastError = true)]
		internal static extern int WTSVirtualChannelPurgeOutput(IntPtr channelHandle);

		[DllImport("Wtsapi32.dll", SetLastError = true)]
		internal static extern int WTSVirtualChannelQuery(IntPtr channelHandle, int queryType, ref IntPtr buffer, ref int bytesRead);

		[DllImport("Wtsapi32.dll", SetLastError = true)]
		internal static extern void WTSFreeMemory(IntPtr ppbuffer);

	}
}
