/*
 * Turns setting strings into typed values: ConvertValue looks up a parser for the exact requested
 * type in a static table and uses Convert.ChangeType for any other type. Nullable integer and bool
 * entries return null for null or empty input, and both bool forms go through ParseBool.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    /// Stateless, and its table is only read after static initialization, so concurrent callers
    /// share no mutable state.
    /// </summary>
    internal static class StringDataConverter
    {
        /// <summary>
        /// Types missing here fall back to Convert.ChangeType; integer parsing follows the current
        /// culture, so the same XML may parse differently on other machines.
        /// </summary>
        private static readonly Dictionary<Type, Func<string, object>> TypeConvertDictionary = new Dictionary<Type, Func<string, object>>
        {
            { typeof(byte[]), Convert.FromBase64String },
            { typeof(byte),  s => byte.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(short), s => short.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(int), s => int.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(long), s => long.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(ushort), s => ushort.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(uint), s => uint.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(ulong), s => ulong.Parse(s, CultureInfo.CurrentCulture)},
            { typeof(bool), s => ParseBool(s)},

            { typeof(bool?), s => !string.IsNullOrEmpty(s) ? (bool?)ParseBool(s) : null},
            { typeof(short?), s => !string.IsNullOrEmpty(s) ? (short?)short.Parse(s, CultureInfo.CurrentCulture) : null},
            { typeof(int?), s => !string.IsNullOrEmpty(s) ? (int?)int.Parse(s, CultureInfo.CurrentCulture) : null},
            { typeof(long?), s => !string.IsNullOrEmpty(s) ? (long?)long.Parse(s, CultureInfo.CurrentCulture) : null},
            { typeof(ushort?), s => !string.IsNullOrEmpty(s) ? (ushort?)ushort.Parse(s, CultureInfo.CurrentCulture) : null},
            { typeof(uint?), s => !string.IsNullOrEmpty(s) ? (uint?)uint.Parse(s, CultureInfo.CurrentCulture) : null},
            { typeof(ulong?), s => !string.IsNullOrEmpty(s) ? (ulong?)ulong.Parse(s, CultureInfo.CurrentCulture) : null},
        };

        /// <summary>
        /// Accepts "true"/"false" in any case, then "1" or "0" with surrounding spaces; null and
        /// anything else throw FormatException.
        /// </summary>
        private static bool ParseBool(string value)
        {
            // Null becomes an empty string, which bool.TryParse rejects and which falls to the
            // default branch, so null ends in FormatException rather than NullReferenceException.
            value = value ?? "";
            if (bool.TryParse(value, out var rValue))
                return rValue;
            // Trimming lets " 1 " return true; "yes" or "2" still throws.
            switch (value.Trim())
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    throw new FormatException("Unable to convert " + value + " to bool");
            }
        }

        /// <summary>
        /// Int types reject empty text, while nullable ones accept it: ConvertValue&lt;int?&gt;("")
        /// gives null, but ConvertValue&lt;int&gt;("") throws FormatException from int.Parse.
        /// </summary>
        public static T ConvertValue<T>(string stringValue)
        {
            var expectedType = typeof(T);
            if (TypeConvertDictionary.TryGetValue(expectedType, out var conversionFunc))
                return (T)conversionFunc.Invoke(stringValue);
            // This overload of Convert.ChangeType formats with the current culture, like the
            // integer entries above.
            return (T)Convert.ChangeType(stringValue, expectedType);
        }
    }
}
