/*
 * Supplies the French text for the user-interface strings by overriding each UIStrings property
 * with a fixed literal, so choosing this subclass switches all these labels together.
 */
using System;

namespace EASYLABELReportingTool
{
	class FrenchStrings : UIStrings
	{
		public override string Error
		{
			get
			{
				return "Erreur";
			}
		}
		public override string CannotChangeCrashDump
		{
			get
			{
				return "Impossible de modifier l'option de vidage de l'incident.";
			}
		}
		public override string Options
		{
			get
			{
				return "Options";
			}
		}
		public override string ErrorReportInstructions
		{
			get
			{
				// Two Environment.NewLine values separate the two paragraphs with a blank line,
				// matching the layout of the other languages' version of this text.
				return "Le compte rendu d'errueurs EASYLABEL génère un fichier ZIP compressé contenant des informations sur votre ordinateur et l'application EASYLABEL." + Environment.NewLine + Environment.NewLine + "Ce fichier contient également des copies des fichiers de configuration EASYLABEL, de fichiers journal, et du fichier de format d'étiquette actuellement ouvert.";
			}
		}
		public override string CreateReport
		{
			get
			{
				return "Créer le compte rendu";
			}
		}
	}
}
