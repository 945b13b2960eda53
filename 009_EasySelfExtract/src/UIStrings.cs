/*
 * Picks the string set for a UI culture and declares the two texts every set must supply.
 */
using System.Globalization;

namespace EasySelfExtract {
    abstract class UIStrings {
        public static UIStrings Create(CultureInfo culture) {
            // The full culture name is tried before the two-letter name, then English: fr-CA
            // misses but fr matches French, while es-ES matches nothing and gets English.
            return Create(culture.Name) ?? Create(culture.TwoLetterISOLanguageName) ?? new EnglishStrings();
        }

        public static UIStrings Create() {
            return UIStrings.Create(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        private static UIStrings Create(string cultureName) {
            switch (cultureName) {
                case "en":
                case "en-US":
                    return new EnglishStrings();
                case "fr":
                case "fr-FR":
                    return new FrenchStrings();
                case "de":
                case "de-DE":
                    return new GermanStrings();
                default:
                    // Null here lets the public Create try the next name.
                    return null;
            }
        }

        public abstract string AskDBEngineUpgrade { get; }
        public abstract string EASYInstaller { get; }
    }
}
