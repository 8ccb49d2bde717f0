// Stand-in for DecoderWd.exe, the watchdog of the master's decoding service. The console
// (CoreService.Connect) starts it when neither the watchdog's semaphore nor the service's mutex
// exists. Here it only creates the named semaphore "DecoderWd.exe" (through the Win32 stand-in,
// so the console's OpenSemaphore finds it) and stays up; the name goes away when it ends.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace DecoderWd
{
	static class Program
	{
		[DllImport("kernel32.dll", EntryPoint = "CreateSemaphore", SetLastError = true)]
		static extern IntPtr CreateSemaphore(IntPtr lpSemaphoreAttributes, int lInitialCount, int lMaximumCount, string lpName);

		static int Main()
		{
			IntPtr semaphore = CreateSemaphore(IntPtr.Zero, 1, 1, "DecoderWd.exe");
			if (semaphore == IntPtr.Zero)
			{
				Console.Error.WriteLine("DecoderWd: unable to create the semaphore DecoderWd.exe");
				return 1;
			}
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
