/*
 * Opens recording files transparently. Plain files come back as their own stream, and files that
 * start with the marker are decrypted into memory with a key kept in static state. SetPassword
 * must run before an encrypted Open. The key then stays set for every later open until Init clears
 * it.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MPlayer_FormVer.DataProcessing {
    /// <summary>
    /// 暗号化された録画 ("ENC1" + IV 16 バイト + AES-256-CBC, 鍵はパスワードの SHA-256) を開く
    /// </summary>
    public static class Decrypt {
        private static readonly byte[] magic = Encoding.ASCII.GetBytes("ENC1");
        /// <summary>
        /// Shared by all callers; null until SetPassword runs and again after Init.
        /// </summary>
        private static byte[] key;

        /// <summary>パスワードを忘れる</summary>
        public static void Init() {
            key = null;
        }

        public static void SetPassword(string password) {
            // Hashing turns a password of any length into the 32-byte key that AES-256 needs.
            using (var sha = SHA256.Create()) key = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
        }

        public static bool IsEncrypted(string path) {
            // Reads only as many bytes as the marker is long.
            using (var file = File.OpenRead(path)) return IsEncrypted(file);
        }

        /// <summary>
        /// 平文のファイルはそのまま、暗号化されたファイルは復号して開く
        /// </summary>
        public static Stream Open(string path) {
            var file = File.OpenRead(path);
            // The check has consumed the marker bytes, so a plain file is rewound to the start
            // before it is returned.
            if (!IsEncrypted(file)) {
                file.Position = 0;
                return file;
            }
            // The file is disposed once decryption ends, and the caller owns the returned stream
            // in both cases.
            using (file)
            using (var aes = Aes.Create()) {
                if (key == null) throw new CryptographicException("no password");
                var iv = new byte[16];
                // The next 16 bytes after the marker are the IV, and the CryptoStream then reads
                // the rest of the file as ciphertext.
                file.Read(iv, 0, iv.Length);
                var plain = new MemoryStream();
                using (var crypto = new CryptoStream(file, aes.CreateDecryptor(key, iv), CryptoStreamMode.Read)) crypto.CopyTo(plain);
                // Rewound so the caller reads the plaintext from the start.
                plain.Position = 0;
                return plain;
            }
        }

        private static bool IsEncrypted(Stream stream) {
            var head = new byte[magic.Length];
            // A file shorter than the marker counts as plain.
            return stream.Read(head, 0, head.Length) == head.Length && head.SequenceEqual(magic);
        }
    }
}
