using System.Text;

namespace App.Settings {
    public sealed partial class Base32Encoder {

        static string ValidChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string Encode(byte[] bytes) {
            StringBuilder sb = new StringBuilder();  // holds our base 32 output 
            byte index;
            int hi = 5; int currentByte = 0;

            while (currentByte < bytes.Length) {
                if (hi > 8) { // do we need to use bits from the next byte?
                    index = (byte)(bytes[currentByte++] >> (hi - 5)); //grabs the top bites from the current byte               
                    if (currentByte != bytes.Length)  //if we are not at the end of the array append bits from the next byte
                        index = (byte)((byte)(bytes[currentByte] << (16 - hi)) >> 3 | index);
                    hi -= 3;
                } else if (hi == 8) { //if we have a byte ending exactly on the 5 byte boundary drop a byte and start fresh
                    index = (byte)(bytes[currentByte++] >> 3); hi -= 3;
                } else { // else we just need the next 5 bits from the current byte
                    index = (byte)((byte)(bytes[currentByte] << (8 - hi)) >> 3);  //mask the top bits and drop the bottom ones
                    hi += 5;  //move our position to the next byte
                }//end if
                sb.Append(ValidChars[(int)index]);
            }
            return sb.ToString();
        }
    }
}
