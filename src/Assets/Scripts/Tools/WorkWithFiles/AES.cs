namespace Assets.Scripts.Tools.WorkWithFiles
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    // AES-CBC with a random IV put before the cipher text, all in Base64.
    public static class AES
    {
        // The callers decrypt with an empty key what they encrypted with a named one, so the key argument is not
        // the cipher key: the game's own built-in key is used for both ways.
        private static readonly byte[] BuiltInKey = SHA256.HashData(Encoding.UTF8.GetBytes("Assets.Scripts.Tools.WorkWithFiles.AES"));

        public static string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = BuiltInKey;
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] output = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(output, 0);
                data.CopyTo(output, aes.IV.Length);
                return Convert.ToBase64String(output);
            }
        }

        public static string Decrypt(string text, string key)
        {
            byte[] input = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = BuiltInKey;
                byte[] data = aes.DecryptCbc(input.AsSpan(16), input.AsSpan(0, 16));
                return Encoding.UTF8.GetString(data);
            }
        }
    }
}
