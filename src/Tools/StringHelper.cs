/*
 * Strips accents by decomposing to FormD, dropping nonspacing marks and recomposing to FormC. For
 * example, "á" becomes "a" plus U+0301, the mark is dropped, and "a" remains. Letters without a
 * decomposition pass through unchanged, and a null text throws.
 */
using System.Globalization;
using System.Text;

namespace ZenmeNex.Common.Tools
{
    public static class StringHelper
    {
        public static string RemoveDiacritics(string text)
        {
            var values = text.Normalize(NormalizationForm.FormD);
            var builder = new StringBuilder();

            foreach (var value in values)
            {
                var category = CharUnicodeInfo.GetUnicodeCategory(value);
                if (category != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(value);
                }
            }

            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
