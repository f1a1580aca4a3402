// Stand-in for the DCC controller, a device that is not rebuilt here. It opens a pseudo-terminal,
// keeps its slave side open (so the updater can close and reopen the port), links the slave as the
// port name given, and answers what it receives as the controller would:
//  normal mode: the version request 0x21 0x21 gets 0x63 0x21 <version 107> <station id> <xor>;
//    the update-mode instruction 0x21 0x2F restarts it in bootloader mode: its port goes away
//    and comes back the seconds given later (0 by default; -1: not under its old name).
//  bootloader mode: erase 0x03 fills the flash with 0xFF and is answered 0x01 0x04 0x05; a HEX
//    line 0x04 <record> is checked (its XOR and the record's checksum), written and answered
//    0x00, a bad one 0xFF; each answer comes the seconds given after its packet (0 by default);
//    finish 0x05 writes the flash, from address 0 to the highest byte written, to the file
//    given and ends.
// An answer of more than one byte reaches the updater in two pieces, as a USB serial link may
// deliver it.
// Usage: mono stubs/bin/Controller.exe /dev/ttyUSB<N> <flash file> [station id, 1 by default]
//   [seconds away on restart] [seconds per bootloader answer]
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

static class Controller
{
    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern int open(string path, int flags);
    [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
    [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
    [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
    [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
    [DllImport("libc")] static extern int symlink(string target, string link);

    const int O_RDWR = 2, O_NOCTTY = 0x100;
    static int master;
    static byte[] input = new byte[256];
    static int inputPos, inputLength;
    static byte[] flash = new byte[0x20000];
    static int answerDelay;

    static void Main(string[] args)
    {
        master = posix_openpt(O_RDWR | O_NOCTTY);
        grantpt(master);
        unlockpt(master);
        string slavePath = Marshal.PtrToStringAnsi(ptsname(master));
        int slave = open(slavePath, O_RDWR | O_NOCTTY);
        byte[] termios = new byte[256];
        tcgetattr(slave, termios);
        cfmakeraw(termios);
        tcsetattr(slave, 0, termios);
        if (symlink(slavePath, args[0]) != 0)
            throw new IOException("can't link " + args[0] + ": is it there already?");
        try
        {
            NormalMode(args.Length > 2 ? byte.Parse(args[2]) : (byte)1);
            int away = args.Length > 3 ? int.Parse(args[3]) : 0;
            answerDelay = args.Length > 4 ? int.Parse(args[4]) * 1000 : 0;
            File.Delete(args[0]);
            if (away >= 0)
            {
                Thread.Sleep(away * 1000);
                symlink(slavePath, args[0]);
            }
            File.WriteAllBytes(args[1], BootloaderMode());
        }
        finally
        {
            File.Delete(args[0]);
        }
    }

    /// <summary>Normal mode, until the update-mode instruction.</summary>
    static void NormalMode(byte station)
    {
        while (true)
        {
            byte header = Next();
            byte[] frame = Read(header, header & 0x0F);
            if (frame == null || frame.Length < 2)
                continue;
            if (frame[0] == 0x21 && frame[1] == 0x21)
                Send(0x63, 0x21, 107, station);
            else if (frame[0] == 0x21 && frame[1] == 0x2F)
                return;
        }
    }

    /// <summary>Bootloader mode, until the finish packet; returns the flash image.</summary>
    static byte[] BootloaderMode()
    {
        int end = 0, offset = 0;
        while (true)
        {
            byte command = Next();
            byte[] packet = command == 0x04 ? Read(command, 1 + Peek() + 4) : Read(command, 0);
            if (packet == null)
            {
                Send(0xFF);
                continue;
            }
            if (command == 0x03)
            {
                for (int i = 0; i < flash.Length; i++)
                    flash[i] = 0xFF;
                end = 0;
                Send(0x01, 0x04);
            }
            else if (command == 0x05)
            {
                Array.Resize(ref flash, end);
                return flash;
            }
            else if (command == 0x04)
            {
                int count = packet[1], address = packet[2] << 8 | packet[3], type = packet[4], sum = 0;
                for (int i = 1; i < packet.Length; i++)
                    sum += packet[i];
                if ((sum & 0xFF) != 0)
                {
                    Send(0xFF);
                    continue;
                }
                if (type == 0x00)
                {
                    Array.Copy(packet, 5, flash, offset + address, count);
                    end = Math.Max(end, offset + address + count);
                }
                else if (type == 0x02)
                    offset = (packet[5] << 8 | packet[6]) << 4;
                else if (type == 0x04)
                    offset = (packet[5] << 8 | packet[6]) << 16;
                Send(0x00);
            }
            else
                Send(0xFF);
        }
    }

    /// <summary>
    /// Reads <paramref name="length"/> more bytes after <paramref name="first"/> and the check
    /// byte; returns the bytes before the check byte, or null when it is not their XOR.
    /// </summary>
    static byte[] Read(byte first, int length)
    {
        byte[] bytes = new byte[length + 1];
        bytes[0] = first;
        byte check = first;
        for (int i = 1; i <= length; i++)
            check ^= bytes[i] = Next();
        return Next() == check ? bytes : null;
    }

    static byte Peek()
    {
        byte value = Next();
        inputPos--;
        return value;
    }

    static byte Next()
    {
        while (inputPos == inputLength)
        {
            inputLength = (int)read(master, input, (IntPtr)input.Length);
            inputPos = 0;
            if (inputLength <= 0)
                throw new IOException("the port was lost");
        }
        return input[inputPos++];
    }

    /// <summary>Sends a one-byte answer as it is, a longer one closed by its XOR and in two pieces.</summary>
    static void Send(params byte[] answer)
    {
        Thread.Sleep(answerDelay);
        if (answer.Length > 1)
        {
            Array.Resize(ref answer, answer.Length + 1);
            for (int i = 0; i < answer.Length - 1; i++)
                answer[answer.Length - 1] ^= answer[i];
        }
        int half = answer.Length / 2;
        if (half > 0)
        {
            write(master, answer, (IntPtr)half);
            Thread.Sleep(50);
        }
        write(master, answer.Skip(half).ToArray(), (IntPtr)(answer.Length - half));
    }
}
