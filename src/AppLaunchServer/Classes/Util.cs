using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace AppLaunchServer.Classes
{
    /// <summary>
    /// Utility class used for general functions
    /// </summary>
    public class Util
    {

        /// <summary>
        /// Adds the opcode and the data length to a buffer of data
        /// </summary>
        /// <param name="opcode">The opcode received</param>
        /// <param name="data">The data</param>
        /// <returns>The new buffer, ready to be sent</returns>
        public static byte[] SetMessageData(byte opcode, byte[] data)
        {
            byte[] all = null;

            // Null data returns null rather than a header-only frame. An empty array still yields
            // a 5-byte frame.
            if (data != null)
            {
                all = new byte[data.Length + 5];
                all[0] = opcode;
                // Layout is 1 opcode byte, 4 length bytes in host byte order, then the payload.
                // For example, a 3-byte payload gives an 8-byte buffer with the length in bytes 1
                // to 4.
                Buffer.BlockCopy(BitConverter.GetBytes((UInt32)data.Length), 0, all, 1, sizeof(UInt32));
                Buffer.BlockCopy(data, 0, all, 5, data.Length);
            }

            return all;
        }

        /// <summary>
        /// Convert a string to a byte array as UTF8 format
        /// </summary>
        /// <param name="str">The string</param>
        /// <returns>The converted byte array</returns>
        public static byte[] StringToByte(String str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Convert a byte array to a string
        /// </summary>
        /// <param name="array">The byte array</param>
        /// <param name="length">The length of the array</param>
        /// <returns>The converted string</returns>
        public static string ByteToString(byte[] array, int length = -1)
        {
            string str = "";

            if (array != null)
            {
                // -1 means the whole array. A larger length throws.
                if (length == -1)
                    length = array.Length;

                str = Encoding.UTF8.GetString(array, 0, length);
            }

            return str;
        }

        /// <summary>
        /// Concatenates the first len1 bytes of the first array with the first len2 bytes of the
        /// second. Returns null if either array is null or a length is out of range.
        /// </summary>
        public static byte[] AppendData(byte[] arraySrc1, byte[] arraySrc2, int len1 = -1, int len2 = -1)
        {
            byte[] arrDest = null;

            try
            {
                if ((arraySrc1 != null) && (arraySrc2 != null))
                {
                    if (len1 == -1)
                        len1 = arraySrc1.Length;
                    if (len2 == -1)
                        len2 = arraySrc2.Length;

                    arrDest = new byte[len1 + len2];
                    Buffer.BlockCopy(arraySrc1, 0, arrDest, 0, len1);
                    Buffer.BlockCopy(arraySrc2, 0, arrDest, len1, len2);
                }
            }
            catch (Exception)
            {
            }

            return arrDest;
        }

        /// <summary>
        /// Extracts the icon from an executable and returns the resulting byte array
        /// </summary>
        /// <param name="path">The path of the executable</param>
        /// <returns></returns>
        public static byte[] IconFromPath(string path)
        {
            byte[] buffer = null;

            try
            {
                // Returns null when the path is missing or extraction fails. Otherwise it returns
                // PNG bytes.
                var icon = System.Drawing.Icon.ExtractAssociatedIcon(path);
                if (icon != null)
                {
                    var bitmapImage = icon.ToBitmap();
                    using (MemoryStream stream = new MemoryStream())
                    {
                        bitmapImage.Save(stream, ImageFormat.Png);
                        buffer = stream.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }

            return buffer;
        }
    }
}
