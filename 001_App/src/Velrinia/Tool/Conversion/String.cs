using System;
using System.Text;

namespace Velrinia.Tool.Conversion {
    public sealed class String {
        public static byte[] getASCIIBytes(string str) {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        public static string getString(byte[] bs) {
            return new ASCIIEncoding().GetString(bs);
        }
        public static string htSwap(string str) {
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
