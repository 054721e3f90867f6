/*
 * Checks Converter: hex text is two uppercase digits plus a space per byte, floats take four bytes
 * each and round-trip, and ushorts are read low byte first, with an odd last byte dropped.
 */
using Xunit;

namespace Norremex.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ConvertsByteArrays()
        {
            Assert.Equal("28 FF 34 0B ", Converter.ByteArrayToHexString(new byte[] { 0x28, 0xFF, 0x34, 0x0B }));

            float[] floats = { 1.5f, -2.25f };
            byte[] bytes = Converter.FloatArrayToByteArray(floats);
            Assert.Equal(8, bytes.Length);
            Assert.Equal(floats, Converter.ByteArrayToFloatArray(bytes));

            Assert.Equal(new ushort[] { 0x1234, 0xFF00 }, Converter.ByteArrayToUshortArray(new byte[] { 0x34, 0x12, 0x00, 0xFF, 0x77 }));
        }
    }
}
