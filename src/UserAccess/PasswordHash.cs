using System;
using System.Security.Cryptography;
using System.Text;

namespace PU.UserAccess
{
    /// <summary>
    /// The form Users.Password is kept in: "salt:hash" in base64, the hash being PBKDF2 with SHA256
    /// over the password and a random salt. A stored value not in that form is a password from an
    /// older users database, kept as typed, and is compared as typed.
    /// </summary>
    public static class PasswordHash
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 100000;

        public static string Hash(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, Iterations, HashAlgorithmName.SHA256, HashSize);
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        public static bool Verify(string password, string stored)
        {
            string[] parts = stored?.Split(':');
            if (parts == null || parts.Length != 2)
                return stored == password;
            byte[] salt, hash;
            try
            {
                salt = Convert.FromBase64String(parts[0]);
                hash = Convert.FromBase64String(parts[1]);
            }
            catch (FormatException)
            {
                return stored == password;
            }
            if (salt.Length != SaltSize || hash.Length != HashSize)
                return stored == password;
            byte[] typed = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, Iterations, HashAlgorithmName.SHA256, HashSize);
            return CryptographicOperations.FixedTimeEquals(typed, hash);
        }
    }
}
