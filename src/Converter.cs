/*
 * Static helpers that turn byte arrays into hex text or into float or ushort arrays, and float
 * arrays back into bytes, using BitConverter in the machine's byte order.
 */
using System;
using System.Text;

namespace Norremex
{
    class Converter
    {
        // 將 byte[] 轉 16進位 HexString (EX: 28-FF-34-7B)
        public static string ByteArrayToHexString(byte[] data)
        {
            StringBuilder hex = new StringBuilder(data.Length * 3);
            // Each byte becomes two hex digits and a space, so 10 gives "0a ", uppercased to "0A
            // "; the result keeps a trailing space.
            foreach (byte b in data)
                hex.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            return hex.ToString().ToUpper();
        }

        // 將 float 轉換為 4 byte array
        public static byte[] FloatArrayToByteArray(float[] fData)
        {
            byte[] newData = new byte[fData.Length * 4];

            for (int i = 0; i < fData.Length; i++)
                BitConverter.GetBytes(fData[i]).CopyTo(newData, i * 4);

            return newData;
        }

        // 將 4 bytes 轉換為 float
        public static float[] ByteArrayToFloatArray(byte[] bData)
        {
            // Integer division drops leftover bytes: 10 bytes yield two floats, and the last two
            // bytes are ignored.
            float[] fData = new float[bData.Length / 4];

            for (int i = 0; i < fData.Length; i++)
                fData[i] = BitConverter.ToSingle(bData, i * 4);

            return fData;
        }

        // 將 Byte 轉成 Ushort
        public static ushort[] ByteArrayToUshortArray(byte[] bData)
        {
            ushort[] uData = new ushort[bData.Length / 2];

            for (int i = 0; i < uData.Length; i++)
                uData[i] = BitConverter.ToUInt16(bData, i * 2);

            return uData;
        }
    }
}
