namespace Bootloader
{
    /// <summary>
    /// XpressNet packets for the controller. A frame is a header byte whose low nibble is the
    /// number of data bytes, the data bytes, and a last byte that is the XOR of all bytes before it.
    /// </summary>
    public static class XpressNet
    {
        /// <summary>
        /// Length of the packet last built; the returned array is longer.
        /// </summary>
        public static uint pktLength;

        /// <summary>
        /// Command-station software-version request 0x21 0x21. The answer is
        /// 0x63 0x21 version station-id XOR.
        /// </summary>
        public static byte[] GetXnetFwVerPkt()
        {
            return Frame(new byte[] { 0x21, 0x21 }, out pktLength);
        }

        /// <summary>
        /// Update-mode instruction 0x21 0x2F: the controller restarts into its bootloader.
        /// </summary>
        public static byte[] GetXnetDevUpdatePkt()
        {
            return Frame(new byte[] { 0x21, 0x2F }, out pktLength);
        }

        /// <summary>
        /// Copies the bytes into a 100-byte packet and closes it with their XOR.
        /// </summary>
        internal static byte[] Frame(byte[] bytes, out uint length)
        {
            byte[] packet = new byte[100];
            byte check = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                packet[i] = bytes[i];
                check ^= bytes[i];
            }
            packet[bytes.Length] = check;
            length = (uint)bytes.Length + 1;
            return packet;
        }
    }
}
