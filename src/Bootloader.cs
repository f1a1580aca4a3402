using System;

namespace hornbydcc
{
    /// <summary>
    /// Packets for the controller's bootloader: a command byte, its data, and the XOR of all bytes
    /// before it. The bootloader answers 0x01 0x04 after the erase and 0x00 after each line.
    /// </summary>
    public static class Bootloader
    {
        private const byte CmdErase = 0x03;
        private const byte CmdData = 0x04;
        private const byte CmdFinish = 0x05;

        /// <summary>
        /// Length of the packet last built; the returned array is longer.
        /// </summary>
        public static uint pktLength;

        public static byte[] GetHexErasePacket()
        {
            return global::Bootloader.XpressNet.Frame(new byte[] { CmdErase }, out pktLength);
        }

        public static byte[] GetHexFinishPacket()
        {
            return global::Bootloader.XpressNet.Frame(new byte[] { CmdFinish }, out pktLength);
        }

        /// <summary>
        /// Carries one Intel HEX record, ":" then hex digit pairs, decoded to bytes with the
        /// record's own checksum kept.
        /// </summary>
        public static byte[] GetHexDataPacket(string line)
        {
            byte[] bytes = new byte[line.Length / 2 + 1];
            bytes[0] = CmdData;
            for (int i = 1; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(line.Substring(2 * i - 1, 2), 16);
            }
            return global::Bootloader.XpressNet.Frame(bytes, out pktLength);
        }
    }
}
