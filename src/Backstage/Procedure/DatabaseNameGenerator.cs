/*
 * Produces random database names that avoid a small list of SQL words. Generate takes the first
 * character from upper- and lowercase letters and the rest from letters, digits and underscore,
 * while GenerateGEN uses only lowercase letters. Both share one Random and the same retry loop. A
 * name is redrawn while its lowercase form is in the keyword list, and the method throws once
 * maxRetries redraws are used up.
 */
using System;
using System.Linq;

namespace UnrealHub.Backstage.Procedure
{
    public static class DatabaseNameGenerator
    {
        private static readonly Random _random = new Random();
        /// <summary>
        /// Names are matched whole and in lowercase, so a keyword can be hit only when length
        /// equals its length, for example 6 for "select".
        /// </summary>
        private static readonly string[] _reservedKeywords = { "select", "insert", "update", "delete", "drop", "create", "table", "database", "alter", "where", "from", "index", "garrolia", "GARROLIA" };
        private const string _chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// This set has 63 characters. At the default length of 12, a name has one of 52 letters
        /// first, then 11 picks from these 63.
        /// </summary>
        private const string _charsWithDigits = _chars + "0123456789_";
        private const string _charsGEN = "abcdefghijklmnopqrstuvwxyz";
        private const string _charsWithDigitsGEN = "abcdefghijklmnopqrstuvwxyz";
        public static string Generate(int length = 12, int maxRetries = 10)
        {
            if (length < 2) throw new ArgumentException("数据库名称长度至少为2");

            string generated = GenerateRandomName(length);
            int attempts = 0;

            while (_reservedKeywords.Contains(generated.ToLower()) && attempts < maxRetries)
            {
                generated = GenerateRandomName(length);
                attempts++;
            }

            // attempts reaches maxRetries only after that many redraws in the loop above, and at
            // that point the method throws instead of returning.
            if (attempts >= maxRetries)
                throw new InvalidOperationException("无法生成符合要求的数据库名称，请调整规则");

            return generated;
        }

        private static string GenerateRandomName(int length)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(_chars[_random.Next(_chars.Length)]); // 首字母仅字母

            for (int i = 1; i < length; i++)
            {
                sb.Append(_charsWithDigits[_random.Next(_charsWithDigits.Length)]);
            }

            return sb.ToString();
        }

        public static string GenerateGEN(int length = 12, int maxRetries = 10)
        {
            if (length < 2) throw new ArgumentException("数据库名称长度至少为2");

            string generated = GenerateRandomNameGEN(length);
            int attempts = 0;

            while (_reservedKeywords.Contains(generated.ToLower()) && attempts < maxRetries)
            {
                generated = GenerateRandomNameGEN(length);
                attempts++;
            }

            if (attempts >= maxRetries)
                throw new InvalidOperationException("无法生成符合要求的数据库名称，请调整规则");

            return generated;
        }

        private static string GenerateRandomNameGEN(int length)
        {
            var sb = new System.Text.StringBuilder();
            // The GEN variant draws every character from the 26 lowercase letters, so its names
            // never hold digits, underscores or capitals.
            sb.Append(_charsGEN[_random.Next(_charsGEN.Length)]); // 首字母仅字母

            for (int i = 1; i < length; i++)
            {
                sb.Append(_charsWithDigitsGEN[_random.Next(_charsWithDigitsGEN.Length)]);
            }

            return sb.ToString();
        }
    }
}
