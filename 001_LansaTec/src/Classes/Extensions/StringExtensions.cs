using System;
using System.Text;

namespace LansaTec.Classes.Extensions
{
    static class StringExtensions
    {
        /// <summary>
        /// Base64 of the UTF-8 text: the form in which passwords travel to the server.
        /// </summary>
        public static string EncodeString(this string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Hands the text back as it is given.
        /// </summary>
        public static string DecodeString(string text)
        {
            return text;
        }
    }
}
