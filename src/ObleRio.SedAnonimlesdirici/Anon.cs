/*
 * Replaces sensitive values in text with numbered tags and can later put the original values back.
 * Mask first clears all mapping state, then runs each enabled regex pass in a fixed order. Every
 * match goes through Token, which gives exactly one tag to each distinct original. Restore,
 * MapTable and Count read the Map that the most recent Mask filled, so they belong between one
 * Mask call and the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ObleRio.Anon
{
    /// <summary>
    /// Məlumat pseudonimləşdiricisi. Eyni həqiqi dəyər həmişə eyni etiketi alır
    /// ([AD_05]) — buna görə də AI-ın verdiyi cavabdakı etiketləri
    /// orijinal dəyərə geri qaytara bilirik. Mapping yalnız kompüterdə qalır.
    /// </summary>
    public class Pseudonymizer
    {
        static readonly RegexOptions O = RegexOptions.CultureInvariant;
        /// <summary>
        /// Mask runs the IBAN pass first, before the card, amount and tax-number passes, which
        /// could otherwise match digit runs inside an IBAN.
        /// </summary>
        static readonly Regex RxIban  = new Regex(@"\bAZ\d{2}[A-Z]{4}[0-9A-Z]{20}\b", O);
        static readonly Regex RxVoen  = new Regex(@"(?<!\d)\d{10}(?!\d)", O);
        /// <summary>
        /// Matches 16 to 19 digits, each of which may be followed by one space or hyphen, except
        /// the last digit.
        /// </summary>
        static readonly Regex RxCard  = new Regex(@"(?<!\d)(?:\d[ -]?){15,18}\d(?!\d)", O);
        static readonly Regex RxPhone = new Regex(@"(?<!\d)(?:\+?994|0)\s?\(?\d{2}\)?[\s-]?\d{3}[\s-]?\d{2}[\s-]?\d{2}(?!\d)", O);
        static readonly Regex RxEmail = new Regex(@"\b[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}\b", O);
        static readonly Regex RxAmount= new Regex(@"\b\d{1,3}(?:[ .]\d{3})*(?:[.,]\d{1,2})?\s?(?:AZN|man(?:at)?|₼|USD|\$|EUR|€)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex RxName  = new Regex(@"\b[A-ZÇƏĞİıÖŞÜ][a-zçəğıiöşü]{2,}(?:ov|ova|yev|yeva|zadə|lı|li|lu|lü)?\s[A-ZÇƏĞİıÖŞÜ][a-zçəğıiöşü]{2,}(?:ov|ova|yev|yeva|zadə)(?:\s[A-ZÇƏĞİıÖŞÜ][a-zçəğıiöşü]{2,})?\b", O);

        public bool DoVoen = true, DoIban = true, DoPhone = true, DoCard = true,
                    DoEmail = true, DoAmount = true, DoName = true;

        /// <summary>
        /// Maps each tag to its original; Restore and MapTable read it, and it is public so callers
        /// can inspect it.
        /// </summary>
        public readonly Dictionary<string, string> Map = new Dictionary<string, string>();
        /// <summary>
        /// Reverse map from the original text to its tag, compared ordinally, so values that differ
        /// only in case get separate tags.
        /// </summary>
        readonly Dictionary<string, string> _rev = new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// Holds the last number used for each prefix, so numbering runs separately for each kind
        /// of value.
        /// </summary>
        readonly Dictionary<string, int> _ctr = new Dictionary<string, int>();

        /// <summary>
        /// Reuses the tag an exact original already has. Otherwise it increments that prefix's
        /// counter: the first phone becomes [TEL_01], the same phone again stays [TEL_01], and the
        /// next different phone becomes [TEL_02].
        /// </summary>
        string Token(string prefix, string original)
        {
            string t;
            if (_rev.TryGetValue(original, out t)) return t;
            int n; _ctr.TryGetValue(prefix, out n); n++; _ctr[prefix] = n;
            t = "[" + prefix + "_" + n.ToString("00") + "]";
            _rev[original] = t; Map[t] = original;
            return t;
        }

        public string Mask(string text)
        {
            if (text == null) return "";
            // Clearing all three maps restarts numbering at 01 and drops the tags from any earlier
            // text.
            Map.Clear(); _rev.Clear(); _ctr.Clear();
            if (DoIban) text = RxIban.Replace(text, m => Token("IBAN", m.Value));
            // A digit run that fails the checksum stays in the text, so a later pass such as phone
            // or amount can still tag part of it.
            if (DoCard) text = RxCard.Replace(text, m => Luhn(m.Value) ? Token("KART", m.Value) : m.Value);
            if (DoPhone)text = RxPhone.Replace(text, m => Token("TEL", m.Value));
            if (DoEmail)text = RxEmail.Replace(text, m => Token("EPOCT", m.Value));
            if (DoAmount)text= RxAmount.Replace(text, m => Token("MEBLEG", m.Value));
            if (DoVoen) text = RxVoen.Replace(text, m => Token("VOEN", m.Value));
            if (DoName) text = RxName.Replace(text, m => Token("AD", m.Value));
            return text;
        }

        /// <summary>
        /// Counts digits only and skips separators. Working from the rightmost digit, it doubles
        /// every second digit and subtracts 9 when the result is over 9 (7 → 14 → 5). The sum must
        /// be a multiple of 10.
        /// </summary>
        static bool Luhn(string raw)
        {
            var d = raw.Where(char.IsDigit).Select(c => c - '0').ToArray();
            if (d.Length < 13) return false;
            int sum = 0; bool alt = false;
            for (int i = d.Length - 1; i >= 0; i--)
            {
                int v = d[i]; if (alt) { v *= 2; if (v > 9) v -= 9; } sum += v; alt = !alt;
            }
            return sum % 10 == 0;
        }

        public string Restore(string masked)
        {
            if (masked == null) return "";
            // Replaces every occurrence of each tag. Tags not in Map, including tags left from an
            // earlier Mask call, are left unchanged.
            foreach (var kv in Map) masked = masked.Replace(kv.Key, kv.Value);
            return masked;
        }

        public string MapTable()
        {
            // With no replacements it returns a fixed message instead of an empty table.
            if (Map.Count == 0) return "(əvəzləmə yoxdur)";
            var sb = new StringBuilder();
            // Ordinal sorting groups rows by prefix and then by number, because the two-digit
            // padding keeps [AD_02] ahead of [AD_10].
            foreach (var kv in Map.OrderBy(k => k.Key, StringComparer.Ordinal))
                sb.Append(kv.Key).Append("  →  ").Append(kv.Value).Append("\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// The number of distinct tags created by the last Mask call.
        /// </summary>
        public int Count { get { return Map.Count; } }
    }
}
