/*
 * Holds application-wide state in static fields and offers shared helpers for building WPF
 * bindings in code. The binding overloads all funnel into the six-argument method, and
 * setMultiBinding adds bindings in array order. A private pair of methods packs data with a length
 * prefix and a SHA-1 digest and unpacks it again, returning null when the data fails its checks.
 */
using System;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Data;

namespace Norremex
{
    // 儲存全域性變數
    class Global
    {

        // 處理語言
        public static Languages.CulturesHelper CulturesHelper = null;
        
        public static XmlDataProvider xmlDocument;
        /// <summary>
        /// Starts null, as does CulturesHelper, so readers must handle null until something assigns
        /// it.
        /// </summary>
        public static Communication.CommunicationProcess commProcess = null;

        // 存放韌體基本訊息
        public static readonly Updater.Struct.Informations Informations = new Updater.Struct.Informations();
        // 儲存與更新設定相關之參數
        public static readonly Updater.Struct.Configuration Config = new Updater.Struct.Configuration();
        /// <summary>
        /// Like the two fields above it, readonly fixes only the reference; the object's contents
        /// can still change.
        /// </summary>
        public static readonly Updater.Struct.UpdateInfo UpdateInfo = new Updater.Struct.UpdateInfo();

        
        #region Common Functions

        // 編碼加密
        private static byte[] Encode(byte[] Data)
        {
            #region Encode Data
            // Output is a 4-byte length, the data, then a 20-byte SHA-1 over the data with one
            // extra byte appended; 3 data bytes give 27 bytes in all.
            byte[] dataLength = BitConverter.GetBytes(Data.Length);
            // Hash with'G'
            byte[] hashTmp = new byte[Data.Length + 1];
            Array.Copy(Data, 0, hashTmp, 0, Data.Length);
            hashTmp[hashTmp.Length - 1] = 0x47;
            SHA1 SHA = new SHA1CryptoServiceProvider();
            byte[] hashData = SHA.ComputeHash(hashTmp);

            // Combine Package
            byte[] encodedPacket = new byte[dataLength.Length + Data.Length + hashData.Length];
            Array.Copy(dataLength, 0, encodedPacket, 0, sizeof(int));
            Array.Copy(Data, 0, encodedPacket, sizeof(int), Data.Length);
            Array.Copy(hashData, 0, encodedPacket, Data.Length + sizeof(int), hashData.Length);
            #endregion

            return encodedPacket;
        }

        // 編碼解密
        private static byte[] Decode(byte[] EncryptedData)
        {
            #region Decode Data
            // Data length parsing
            if (EncryptedData == null || EncryptedData.Length < sizeof(int)) return null;
            int dataLength = BitConverter.ToInt32(EncryptedData, 0);
            // Rejects negative lengths and lengths larger than what follows the prefix, so the
            // copies below stay in range.
            if (dataLength < 0 || dataLength > EncryptedData.Length - sizeof(int)) return null;

            // Data parsing
            byte[] Data = new byte[dataLength];
            Array.Copy(EncryptedData, sizeof(int), Data, 0, dataLength);

            // Hash Data parsing
            byte[] hashData = new byte[EncryptedData.Length - dataLength - sizeof(int)];
            // Everything after the data is taken as the hash; with 27 input bytes and a length of
            // 3, that is 27 - 3 - 4 = 20 bytes.
            Array.Copy(EncryptedData, Data.Length + sizeof(int), hashData, 0, hashData.Length);

            // Target hash length - 'G'
            byte[] targetHashTemp = new byte[Data.Length + 1];
            Array.Copy(Data, 0, targetHashTemp, 0, Data.Length);
            targetHashTemp[targetHashTemp.Length - 1] = 0x47;
            SHA1 SHA = new SHA1CryptoServiceProvider();
            byte[] targetHashData = SHA.ComputeHash(targetHashTemp);
            // A trailing part longer or shorter than the 20-byte SHA-1 digest fails here.
            if (hashData.Length != targetHashData.Length) return null;

            // Comparing hash data
            for (int idx = 0; idx < hashData.Length; idx++)
            {
                // Any differing byte, meaning the data or its digest changed, yields null rather
                // than an exception.
                if (hashData[idx] != targetHashData[idx]) return null;
            }
            #endregion

            // Return data
            return Data;
        }

        // 建立Binding 
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path)
        {
            // BindingMode.Default leaves the direction to the target property's metadata, and a
            // null converter passes values through unchanged.
            setBinding(element, dp, source, path, BindingMode.Default, null);
        }
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            setBinding(element, dp, source, path, BindingMode.Default, converter);
        }
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode)
        {
            setBinding(element, dp, source, path, mode, null);
        }
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode, IValueConverter converter)
        {
            Binding binding = new Binding(path) { Source = source, Mode = mode, Converter = converter };
            element.SetBinding(dp, binding);
        }


        // 建立MultiBinding 
        public static void setMultiBinding(FrameworkElement element, DependencyProperty dp, Binding[] binding, BindingMode mode, IMultiValueConverter converter)
        {
            MultiBinding multiBinding = new MultiBinding()
            {
                Mode = mode,
                Converter = converter
            };

            // Bindings are added in array order, which is the order the converter receives them in
            // its values array.
            for (int idx = 0; idx < binding.Length; idx++)
            {
                multiBinding.Bindings.Add(binding[idx]);
            }

            element.SetBinding(dp, multiBinding);
        }
        #endregion
    }
}
