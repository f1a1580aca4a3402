/*
 * Checks how the packets from XpressNet and hornbydcc.Bootloader are framed. Each test builds a
 * packet, reads the static pktLength that the build just set, and compares the bytes that would be
 * sent. Sent cuts out the sent slice and Xor recomputes the closing checksum. pktLength must
 * therefore be read right after its own build.
 */
using NUnit.Framework;

namespace Bootloader.Tests
{
    /// <summary>
    /// The rules of the packets sent to the controller and to its bootloader.
    /// </summary>
    [TestFixture]
    public class PacketTests
    {
        [Test]
        public void XpressNetFramesCountTheirDataBytesAndEndWithTheXor()
        {
            byte[] version = XpressNet.GetXnetFwVerPkt();
            Assert.AreEqual(3, XpressNet.pktLength);
            // 0x21 has low nibble 1 for its one data byte, and 0x21 XOR 0x21 gives the closing
            // 0x00.
            Assert.AreEqual(new byte[] { 0x21, 0x21, 0x00 }, Sent(version, XpressNet.pktLength));

            byte[] update = XpressNet.GetXnetDevUpdatePkt();
            Assert.AreEqual(3, XpressNet.pktLength);
            Assert.AreEqual(1, update[0] & 0x0F);
            Assert.AreEqual(update[0] ^ update[1], update[2]);
            Assert.AreNotEqual(version[1], update[1]);
        }

        [Test]
        public void DataPacketCarriesTheHexRecordBytesUnderACommandAndEndsWithTheXor()
        {
            byte[] packet = hornbydcc.Bootloader.GetHexDataPacket(":0201000012AB40");
            Assert.AreEqual(9, hornbydcc.Bootloader.pktLength);
            // The record's seven bytes sit after the command byte at index 0, so the slice runs
            // from index 1 up to the XOR at index 8.
            Assert.AreEqual(new byte[] { 0x02, 0x01, 0x00, 0x00, 0x12, 0xAB, 0x40 }, Sent(packet, 8, 1));
            Assert.AreEqual(Xor(packet, 8), packet[8]);
        }

        [Test]
        public void EraseAndFinishAreTwoOtherCommandsClosedByTheirXor()
        {
            byte data = hornbydcc.Bootloader.GetHexDataPacket(":00000001FF")[0];
            byte[] erase = hornbydcc.Bootloader.GetHexErasePacket();
            Assert.AreEqual(2, hornbydcc.Bootloader.pktLength);
            byte[] finish = hornbydcc.Bootloader.GetHexFinishPacket();
            Assert.AreEqual(2, hornbydcc.Bootloader.pktLength);
            // XOR over a single command byte is that byte, so the checksum repeats it.
            Assert.AreEqual(erase[0], erase[1]);
            Assert.AreEqual(finish[0], finish[1]);
            CollectionAssert.AllItemsAreUnique(new[] { data, erase[0], finish[0] });
        }

        /// <summary>
        /// Copies indices start through length minus one; for example, length 8 and start 1 give
        /// seven bytes.
        /// </summary>
        private static byte[] Sent(byte[] packet, uint length, int start = 0)
        {
            byte[] sent = new byte[length - start];
            System.Array.Copy(packet, start, sent, 0, sent.Length);
            return sent;
        }

        /// <summary>
        /// XOR of the first length bytes, which a closing checksum byte must equal.
        /// </summary>
        private static int Xor(byte[] packet, int length)
        {
            int check = 0;
            for (int i = 0; i < length; i++)
            {
                check ^= packet[i];
            }
            return check;
        }
    }
}
