// Stands in for the serial bus interface: a pseudo-terminal whose slave end the program opens as
// its COM port (through a symbolic link); every byte written is echoed, then the drives answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Smi;

namespace BusSim
{
	static class Program
	{
		[DllImport("libc")] static extern int posix_openpt(int flags);
		[DllImport("libc")] static extern int grantpt(int fd);
		[DllImport("libc")] static extern int unlockpt(int fd);
		[DllImport("libc")] static extern IntPtr ptsname(int fd);
		[DllImport("libc")] static extern int open(string path, int flags);
		[DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
		[DllImport("libc")] static extern void cfmakeraw(byte[] termios);
		[DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
		[DllImport("libc")] static extern int symlink(string target, string path);
		[DllImport("libc")] static extern int unlink(string path);
		[DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
		[DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);

		const int O_RDWR = 2, O_NOCTTY = 0x100;

		static int Main(string[] args)
		{
			if (args.Length != 2) {
				Console.Error.WriteLine("Usage: mono BusSim.exe <link path> <bus file>");
				return 1;
			}
			Bus bus = new Bus(args[1]);

			int master = posix_openpt(O_RDWR | O_NOCTTY);
			if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) {
				Console.Error.WriteLine("No pseudo-terminal");
				return 1;
			}
			string slaveName = Marshal.PtrToStringAnsi(ptsname(master));
			// Kept open, so that reads on the master do not fail while the program has the port closed.
			int slave = open(slaveName, O_RDWR | O_NOCTTY);
			byte[] termios = new byte[256];
			tcgetattr(slave, termios);
			cfmakeraw(termios);
			tcsetattr(slave, 0, termios);

			string link = Path.GetFullPath(args[0]);
			Directory.CreateDirectory(Path.GetDirectoryName(link));
			unlink(link);
			if (symlink(slaveName, link) != 0) {
				Console.Error.WriteLine("Cannot link " + link);
				return 1;
			}
			Console.WriteLine("Bus on " + link + " -> " + slaveName);

			List<byte> pending = new List<byte>();
			byte[] buf = new byte[256];
			while (true) {
				int n = (int)read(master, buf, (IntPtr)buf.Length);
				if (n <= 0)
					continue;
				// The echo of what came, and the answers to the messages it completes, in one write.
				List<byte> output = new List<byte>();
				for (int i = 0; i < n; i++)
					output.Add(buf[i]);
				pending.AddRange(output);
				while (pending.Count > 0) {
					Message msg = new Message();
					msg.SetBytes(pending.ToArray());
					if (msg.Error == Message.eError.Incomplete)
						break;
					pending.RemoveRange(0, msg.RawData.Length);
					byte[] answer = bus.Answer(msg);
					if (answer != null)
						output.AddRange(answer);
				}
				// The echo comes as late as on the wire at 2400 baud: about 4 ms a byte.
				System.Threading.Thread.Sleep(4 * n);
				write(master, output.ToArray(), (IntPtr)output.Count);
			}
		}
	}
}
