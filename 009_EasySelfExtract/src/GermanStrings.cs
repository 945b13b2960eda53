/*
 * Supplies the prompt texts chosen for the de and de-DE UI cultures; the upgrade prompt uses {0}
 * for the installed engine bitness and {1} for the package bitness, each more than once.
 */
using System;

namespace EasySelfExtract {
    internal class GermanStrings : UIStrings {
        public override string AskDBEngineUpgrade => "Die installierte {0}-Version der Microsoft Access Database Engine ist nicht kompatibel mit der {1}-Version von EASYLABEL, die Sie gerade installieren. Möchten Sie die vorhandene {0}-Version der Microsoft Access Database Engine deinstallieren und die {1}-Version installieren?\n\nBitte stellen Sie sicher, dass keine anderen Anwendungen von der {0}-Version der Microsoft Access Database Engine abhängig sind.";

        public override string EASYInstaller => "EASYLABEL-Installer";
    }
}
