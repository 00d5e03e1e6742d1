using System;
using System.Text;

namespace App.Settings {
    public sealed partial class TextCodec {
        public static byte[] ToBytes(string str) {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        public static string FromBytes(byte[] bs) {
            return new ASCIIEncoding().GetString(bs);
        }
        public static string Reverse(string str) {
            str = str.Trim();
            int iHalf = str.Length / 2;
            char[] chars = str.ToCharArray();
            for (int i = 0; i < iHalf; i++) {
                int z = chars.Length - i - 1;
                char temp = chars[i];
                chars[i] = chars[z];
                chars[z] = temp;
            }
            return new string(chars);
        }
    }//end string
}
