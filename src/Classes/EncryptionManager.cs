using MelbeRel.Enums;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MelbeRel.Classes
{
    /// <summary>
    /// AES encryption of stored strings with a key kept hex-encoded in SecureStorage under XML_KEY.
    /// </summary>
    public class EncryptionManager
    {
        // Tworzy klucz do szyfrowania jeśli nie istnieje
        public static async Task PrepareEncriptionKeyAsync()
        {
            try
            {
                // Sprawdza czy klucz istnieje
                if (await SecureStorage.GetAsync(StorageKeysEnum.XML_KEY.ToString()) == null)
                {
                    // Tworzy klucz
                    var key = Aes.Create().Key;
                    // Stored as uppercase hex without dashes, e.g. bytes 0A FF become "0AFF". A
                    // default 32-byte AES key gives 64 characters.
                    string stringKey = BitConverter.ToString(key).Replace("-", "");
                    await SecureStorage.SetAsync(StorageKeysEnum.XML_KEY.ToString(), stringKey);
                }
            }
            catch (Exception ex)
            {
                // Błąd
                Console.Error.WriteLine(ex.Message);
            }
        }

        // Zwraca tablicę bajtów z stringa
        public static byte[] StringToByteArray(string hex)
        {
            // Input must have an even length of hex digits, or the last Substring throws. For
            // example, "0AFF" gives { 0x0A, 0xFF }. A null input throws on Length.
            int hexLen = hex.Length;
            byte[] ret = new byte[hexLen / 2];
            for (int i = 0; i < hexLen; i += 2)
            {
                ret[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return ret;
        }

        private static async Task<byte[]> GetEncriptionKeyAsync()
        {
            try
            {
                // If no key was stored, GetAsync returns null. StringToByteArray then throws,
                // which is caught below, so the method returns null.
                string stringKey = await SecureStorage.GetAsync(StorageKeysEnum.XML_KEY.ToString());
                return StringToByteArray(stringKey);
            }
            catch (Exception ex)
            {
                // Błąd
                Console.Error.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Output layout: the 16-byte IV in clear, then the ciphertext, all as uppercase hex.
        /// Returns null when there is no key.
        /// </summary>
        public static async Task<string> EncryptAsync(string input)
        {
            Aes myAes = Aes.Create();
            // Ustawia klucz
            byte[] key = await GetEncriptionKeyAsync();
            // Sprawdza czy klucz istnieje
            if (key == null)
            {
                return null;
            }
            myAes.Key = key;
            // Tworzy wektor inicjalizujący
            byte[] iv = myAes.IV;

            // A fresh random IV comes from Aes.Create each call, so equal inputs encrypt
            // differently.
            string encded = String.Empty;
            // Tworzy obiekt szyfrujący
            ICryptoTransform encryptor = myAes.CreateEncryptor();
            using (MemoryStream memStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(cryptoStream))
                    {
                        // Zapisuje wektor inicjalizujący w pierwszych 16 bajtach
                        memStream.Write(iv, 0, 16);
                        // Zapisuje string w pamięci w zaszyfrowanej formie
                        writer.Write(input);
                        // Flushes the padded last block before the buffer is read. Without it the
                        // tail of the ciphertext would be missing.
                        cryptoStream.FlushFinalBlock();
                    }
                    // Konwertuje tablicę do postaci stringa
                    encded = BitConverter.ToString(memStream.ToArray()).Replace("-", "");
                }
            }

            // Zwraca zaszyfrowany string
            return encded;
        }

        /// <summary>
        /// Reverses EncryptAsync: reads the 16-byte IV prefix, then decrypts the rest. Returns null
        /// when there is no key.
        /// </summary>
        public static async Task<string> DecryptAsync(string encodedInput)
        {
            Aes myAes = new AesManaged();
            // Ustawia klucz
            byte[] key = await GetEncriptionKeyAsync();
            // Tworzy bufor na wektor inicjalizujący
            byte[] iv = new byte[16];
            // Sprawdza czy klucz istnieje
            if (key == null)
            {
                return null;
            }
            myAes.Key = key;
            byte[] encryptedData = StringToByteArray(encodedInput);
            string plainText = string.Empty;
            // Tworzy obiekt do odszyfrowania
            using (MemoryStream memStream = new MemoryStream(encryptedData))
            {
                // Ustawia wektor inicjalizujący
                memStream.Read(iv, 0, 16);
                myAes.IV = iv;
                // The stream is already positioned past the IV, so the CryptoStream reads only the
                // ciphertext.
                ICryptoTransform decryptor = myAes.CreateDecryptor(myAes.Key, myAes.IV);
                using (CryptoStream cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                {
                    using (BinaryReader reader = new BinaryReader(cryptoStream))
                    {
                        // Wczytuje odszyfrowany tekst do stringa: ReadString reads the length prefix
                        // that BinaryWriter.Write put before the text, then exactly that text.
                        plainText = reader.ReadString();
                    }
                }
            }
            return plainText;
        }
    }
}
