/*
 * Pins AES_Encryption.Encrypt to one known output and checks that an empty password can't produce
 * the unset root lock.
 */
using BELBELIO.AppObjects.Classes;
using Xunit;

namespace BELBELIO_RootObjects.Tests
{
    public class RootPasswordTests
    {
        // Check_Login's arguments.
        private static string Encrypt(string password) => AES_Encryption.Encrypt(password, "<PASSPHRASE>", "<SALT>", 5, "<INIT_VECTOR_16>", 256);

        [Fact]
        public void Encrypt_gives_the_value_computed_outside_dotnet()
        {
            // python3 hashlib.pbkdf2_hmac('sha1', ...) for the key, then openssl enc -aes-256-cbc.
            Assert.Equal("gmX1dawwQVMlMSb+J1noiTJfOwM0bEhQ8nWIzIHg2gA=", Encrypt("Sample_Password1"));
        }

        [Fact]
        public void Other_passwords_give_other_values_and_none_opens_an_unset_lock()
        {
            // The same key and IV with different plain texts must give different cipher texts.
            Assert.NotEqual(Encrypt("Sample_Password1"), Encrypt("Sample_Password2"));
            // An empty password still encrypts to one full PKCS7 block, which is 16 bytes or 24
            // Base64 characters, so the result is never empty.
            Assert.NotEqual(AppSpecific.Application_Lock, Encrypt(""));
        }
    }
}
