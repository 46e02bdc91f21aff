using System.Reflection;
using System.Resources;

namespace Common.Localization
{
    /// <summary>
    /// Translates the English texts of the UI into the current UI language, from the translation
    /// resources beside this class, which are keyed by the English text.
    /// </summary>
    public static class TranslatorExtension
    {
        private const string ProductName = "Seldaza 3";
        private static readonly ResourceManager Translations =
            new ResourceManager("Common.Feedback.Common.Localization.TranslatorExtension", typeof(TranslatorExtension).Assembly);

        /// <summary>
        /// Gives the English text itself where the current UI language has no translation.
        /// </summary>
        public static string Translate(string text)
        {
            return Translations.GetString(text) ?? text;
        }

        /// <summary>
        /// Puts the running program's product name where the text names the product; without an
        /// entry assembly the text stays as it is.
        /// </summary>
        public static string ReplaceAppName(this string text)
        {
            var product = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
            return product == null ? text : text.Replace(ProductName, product);
        }
    }
}
