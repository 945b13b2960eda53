/*
 * Supplies the prompt texts chosen for the fr and fr-FR UI cultures, with the same {0} installed
 * and {1} package bitness placeholders as the other string sets.
 */
namespace EasySelfExtract {
    internal class FrenchStrings : UIStrings {
        public override string AskDBEngineUpgrade => "The installed {0} version of the Microsoft Access Database Engine is not compatible with the {1} version of EASYLABEL that you are about to install. Do you want to uninstall the existing {0} Microsoft Access Database Engine and install the {1} version?\n\nPlease confirm that you do not have any applications that depend on the {0} Microsoft Access Database Engine.";

        public override string EASYInstaller => "EASYLABEL Installer";
    }
}
