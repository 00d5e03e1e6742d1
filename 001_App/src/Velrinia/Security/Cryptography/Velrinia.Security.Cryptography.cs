/*
 * Encrypts and decrypts strings with DES, RC2, Rijndael or a supplied SymmetricAlgorithm, and
 * hashes files with MD5. Each encrypt or decrypt call derives the key from the key string by
 * padding or cutting it to a legal size. It then takes the IV from the key's first bytes, so the
 * same string gives the same key and IV in both directions. Ciphertext is passed around as Base64.
 * Both methods overwrite Key and IV on the one shared algorithm object.
 */
#region Using Directives

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
																												   
#endregion Using Directives															  

namespace Velrinia.Security.Cryptography
{

    public class SymmetricCryptography
    {
        [Serializable()]
		public enum SymmetricCryptographyProviderEnum
		{
			DES,
			RC2,
			Rijndael
		}

        /// <summary>
        /// Shared by every encrypt and decrypt call on this instance.
        /// </summary>
        SymmetricAlgorithm mobjCryptoService;

		public SymmetricCryptography( SymmetricCryptographyProviderEnum NetSelected)
		{
			// A value outside the three listed cases leaves the algorithm null.
			switch (NetSelected)
			{
				case SymmetricCryptographyProviderEnum.DES:
					mobjCryptoService = new DESCryptoServiceProvider();
					break;

				case SymmetricCryptographyProviderEnum.RC2:
					 mobjCryptoService = new RC2CryptoServiceProvider();
					break;

				case SymmetricCryptographyProviderEnum.Rijndael:
					mobjCryptoService = new RijndaelManaged();
					break;
			}
		}


		public SymmetricCryptography( SymmetricAlgorithm ServiceProvider)
		{
			mobjCryptoService = ServiceProvider;
		}

		/// <summary>
		/// Uses only the first legal key-size range. The key grows in SkipSize steps until it
		/// covers the string or reaches MaxSize. For Rijndael (128 to 256, step 64), a 6-character
		/// key (48 bits) becomes 16 characters padded with spaces. A 20-character key (160 bits)
		/// becomes 24 characters, and a 40-character key is cut to 32. Non-ASCII characters encode
		/// as '?'.
		/// </summary>
		private byte[]  getLegalKey( string Key )
		{
			string sTemp;
			if ( mobjCryptoService.LegalKeySizes.Length > 0)
			{
				int moreSize = mobjCryptoService.LegalKeySizes[0].MinSize;		
				int maxSize = mobjCryptoService.LegalKeySizes[0].MaxSize;
				// key sizes are in bits

				while (Key.Length * 8 > moreSize && moreSize < maxSize)
				{
					moreSize += mobjCryptoService.LegalKeySizes[0].SkipSize;
				}
				sTemp = Key.PadRight(moreSize / 8, ' ').Substring(0, moreSize / 8);
			}
			else
				sTemp = Key;
			
			// convert the secret key to byte array
			return ASCIIEncoding.ASCII.GetBytes(sTemp);
		}

		private byte[] getLegalIV(byte[] bytesKey)
		{
			// BlockSize is in bits, so a 64-bit DES block gives 8 bytes and a 128-bit Rijndael
			// block gives 16. If the key is shorter than the block, the remaining IV bytes stay
			// zero.
			byte[] bytesIV = new byte[mobjCryptoService.BlockSize / 8];
			Array.Copy(bytesKey, bytesIV, Math.Min(bytesKey.Length, bytesIV.Length));
			return bytesIV;
		}


		public string encrypt(string Source,  string Key)
		{
			// Get Byte Array of Source String
			byte[] bytIn = ASCIIEncoding.ASCII.GetBytes(Source);
			
			// Create Memory Stream
			MemoryStream ms = new MemoryStream();

			// get the key
			byte[] bytesKey = getLegalKey(Key);
						
			// set the private key
			mobjCryptoService.Key = bytesKey;
			// Because the IV comes only from the key bytes, decrypt can rebuild it from the same
			// key string.
			mobjCryptoService.IV = getLegalIV(bytesKey);
	
			// Create Crypto Stream that Encrypts the data
			ICryptoTransform encryptor = mobjCryptoService.CreateEncryptor();
			CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
			cs.Write(bytIn,  0,  bytIn.Length);
			// Writes the padded final block; without this step the last partial block would be
			// missing from the stream.
			cs.FlushFinalBlock();

			// Get Encrypted array of bytes
			byte[] bytesOut = ms.GetBuffer();
			// GetBuffer can return more capacity than the data, so only ms.Length bytes are
			// encoded.
			return Convert.ToBase64String(bytesOut, 0, (int)ms.Length);
		}


		/// <summary>
		/// Source must be Base64 that encrypt produced with the same algorithm and key string.
		/// </summary>
		public string decrypt(string Source, string Key)
		{
			// Get Encrypted array of bytes
			byte[] bytDatas = Convert.FromBase64String(Source);
			MemoryStream ms = new MemoryStream(bytDatas , 0, bytDatas.Length);

			// get the key
			byte[] bytesKey = getLegalKey(Key);
						
			// set the private key
			mobjCryptoService.Key = bytesKey;
			mobjCryptoService.IV = getLegalIV(bytesKey);
	
			// Create Crypto Stream that Decrypts the data
			ICryptoTransform encryptor = mobjCryptoService.CreateDecryptor();
			CryptoStream cs = new CryptoStream(ms,  encryptor,  CryptoStreamMode.Read);
			// StreamReader decodes as UTF-8 by default, which reads back the ASCII bytes that
			// encrypt wrote.
			StreamReader sr = new StreamReader(cs);
						
			// Return the decrypted text
			return sr.ReadToEnd();
		}
    }




    public class MD5
    {
        /// <summary>
        /// Streams the file through MD5 while other readers may keep it open. The 16 hash bytes are
        /// formatted with "x2", giving a 32-character lowercase hex string.
        /// </summary>
        public static string getHash(string filePath) 
        {
            MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            // Open file for reading
            FileStream fs = new System.IO.FileStream(filePath, 
                System.IO.FileMode.Open, 
                System.IO.FileAccess.Read,
                System.IO.FileShare.Read);

            // Convert array of bytes into a hexadecimal string
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            byte[] hash = md5.ComputeHash(fs);
            fs.Close();
           
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }

            return sb.ToString();
        }
    }



}
