/*
 * Issues five-digit validation codes and keeps the latest one in Settings, together with its phone
 * key and UTC creation time. GetCode returns that code again while it is under 30 minutes old for
 * the same key, and otherwise generates a new one. ShouldSendValidationCode also asks for a resend
 * when AddApiResponse last recorded a failed send. The key must be built the same way on every
 * call, because the two-argument overload simply concatenates its parts.
 */
using LansaTec.Classes.ApiResponses;
using LansaTec.Helpers;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace LansaTec.Classes.Static
{
    public static class CodeGenerator
    {
        private static readonly int MaximumValidTimeFromCode = 30;

        public static string GetCode(string phone)
        {
            return IsCodeRecentlyCreated(phone) ? Settings.ValidationCode : GenerateNewValidationCode(phone);
        }

        public static bool ShouldSendValidationCode(string phoneCode,string phone)
        {
            return ShouldSendValidationCode(phoneCode + phone);
        }

        public static bool ShouldSendValidationCode(string phone)
        {
            if (!IsCodeRecentlyCreated(phone))
            {
                return true;
            }

            return !Settings.ValidationCodeWasSentSuccessfully;
        }

        /// <summary>
        /// Call this with the result of the SMS send; until it runs, the previously stored outcome
        /// decides ShouldSendValidationCode.
        /// </summary>
        internal static void AddApiResponse(SuccessResponse response)
        {
            Settings.ValidationCodeWasSentSuccessfully = response.IsSuccess;
        }

        public static bool IsCodeRecentlyCreated(string phone)
        {
            if (string.IsNullOrEmpty(Settings.ValidationCode))
            {
                return false;
            }

            if (Settings.ValidationPhone!=phone)
            {
                return false;
            }

            // For example, a code created 29 minutes ago is reused, while one created 30 minutes
            // ago is not.
            return (DateTime.UtcNow - Settings.ValidationCodeCreatedTime).TotalMinutes < MaximumValidTimeFromCode;
        }

        private static string GenerateNewValidationCode(string phone)
        {
            string code;
            // Repeats until the new code differs from the stored one, even if that stored code has
            // already expired.
            do
            {
                code = GenerateCode();
            } while (Settings.ValidationCode == code);
            Settings.ValidationCode = code;
            Settings.ValidationCodeCreatedTime = DateTime.UtcNow;
            Settings.ValidationPhone = phone;
            return code;
        }

        private static string GenerateCode()
        {
            var charArray = GetCharArray();

            var code = string.Empty;

            for (var i = 0; i < 5; i++)
            {
                code += charArray.ElementAt(NextSecureInt(charArray.Count() - 1));
            }

            return code;
        }

        /// <summary>
        /// Takes four random bytes as an unsigned number and reduces it modulo maxExclusive. A
        /// bound of 0 or less returns 0.
        /// </summary>
        private static int NextSecureInt(int maxExclusive)
        {
            if (maxExclusive <= 0)
            {
                return 0;
            }

            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxExclusive);
            }
        }

        private static System.Collections.Generic.IEnumerable<string> GetCharArray()
        {
            var charArray = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

            var rnd = new Random();
            return charArray.OrderBy(x => rnd.Next());
        }
    }
}
