/*
 * Holds the user-facing texts of the license and driver dialogs in public static string fields and
 * fills them for one display language. Callers run setCulture once with a culture name. After that
 * the rest of the program reads the fields directly, passing the ones with {0}-style placeholders
 * to string formatting. Until setCulture runs, every field except easylabel_lic_tool is null,
 * since only that one has an initializer. Each branch of the switch assigns the same full set of
 * fields, so a later call replaces all of the previous language's texts.
 */
using System;
using System.IO;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey {
	/// <summary>
	/// Declares only static members, so all of its state is shared process-wide. It has default
	/// internal access, so only code in the same assembly can read or change these fields.
	/// </summary>
	class WibuKeyID_Strings {
		/// <summary>
		/// Like every field here except easylabel_lic_tool, this starts as null and gets text only
		/// when setCulture runs. Reading it earlier yields null: string concatenation treats that
		/// as an empty string, but calling a method on it throws NullReferenceException.
		/// </summary>
		public static System.String blank;
		/// <summary>
		/// Composite format string with one slot. For example, String.Format(download_complete,
		/// "driver.exe") gives "Download driver.exe complete" under the default culture.
		/// </summary>
		public static System.String download_complete;
		public static System.String download_complete_ok_to_install;
		public static System.String download_driver;
		public static System.String download_progress;
		public static System.String driver_installation;
		public static System.String drivernotinstalled;
		/// <summary>
		/// The license type names get text that reads the same in all three languages, except
		/// resellerkey and, in the French branch, platinumdemokey.
		/// </summary>
		public static System.String goldkey;
		public static System.String multiuserkey;
		public static System.String netprintserverkey;
		public static System.String nolicense;
		public static System.String platinumdemokey;
		public static System.String platinumkey;
		public static System.String printonlykey;
		public static System.String resellerkey;
		/// <summary>
		/// Expects the name of the item placed on the desktop in slot {0}. With "Receipt.txt" the
		/// default text reads "Receipt.txt is created on your desktop".
		/// </summary>
		public static System.String rtc_created;
		public static System.String scanningforeasylabelkey;
		public static System.String silverkey;
		public static System.String terminalkey;
		public static System.String tharosuperkey;
		public static System.String wasdriverinstalled;
		public static System.String professionalkey;
		/// <summary>
		/// The only field with an initializer, and setCulture never assigns it. It therefore holds
		/// the same text for every culture from type load onward, including before setCulture is
		/// first called.
		/// </summary>
		public static System.String easylabel_lic_tool = "EASYLABEL License Tool";
		public static System.String error_digital_container;
		public static System.String error_digital_license;
		public static System.String setup_digital_license;
		/// <summary>
		/// These fields are declared in one statement but behave like the ones above: null until
		/// setCulture, then set in every branch. Several of them hold composite format strings
		/// whose slot order is described at their assignments below.
		/// </summary>
		public static System.String physical_or_digital, cm_license_dongle, wk_license_dongle, software_license, lic_old_for_install, download_easylabel_lic_driver, super_reseller_lic, two_lic_detected, multiple_wk_detected, pending, pending_instruction, to_upgrade_or_add_feat, your_easylabel_up_to_date, your_license_supports, create_license_file, delete_license, license_information, software_label, versions_label, users_label, xml_label, nps_label, type_label, serial_label, version_and_upgrade_version, warning_loss_please_read, you_are_attempting_to_delete, please_enter_serial, cancel, delete, license_invalidated, invalid_license_instructions, license_expired, expired_license_instructions, notact_license_instructions, activated_license_instructions;

		/// <summary>
		/// Fills every field except easylabel_lic_tool with text for the given culture name.
		/// Calling it again, for instance after a language change, overwrites all of them, because
		/// no branch skips a field. It returns nothing and has no failure path: an unknown or null
		/// name still ends up in the default branch.
		/// </summary>
		public static void setCulture(System.String lang) {
			// Matching is exact and case-sensitive on the whole string, so only "de-DE" and
			// "fr-FR" are recognized. Values such as "de", "de-AT" or "fr-fr" fall through to
			// default. A null lang matches no case label and also reaches default.
			switch (lang) {
				// In this branch only the download, driver, reseller and desktop messages differ
				// from the default texts. Every other assignment uses the same string as the
				// default branch.
				case "de-DE":
					// Keeps the single {0} slot of the default text, so callers can format this
					// field with the same argument in every language.
					download_complete = "Download {0} abgeschlossen";
					download_complete_ok_to_install = "Download abegeschlossen {0}, OK klicken um die Installation zu starten";
					download_driver = "Treiber herunterladen";
					download_progress = "Downloadfortschritt";
					driver_installation = "Treiber installieren";
					error_digital_container = "Unable to create a digital license container.";
					error_digital_license = "Unable to creaste the context file for a digital license.";
					goldkey = "Gold";
					multiuserkey = "Multi-User";
					netprintserverkey = "Net Print Server";
					platinumdemokey = "Platinum Demo";
					platinumkey = "Platinum";
					professionalkey = "Professional";
					printonlykey = "Print Only";
					resellerkey = "Händler";
					// Also puts the slot first, so the formatted name is the subject of the
					// sentence, as in the default branch.
					rtc_created = "{0} wurde auf ihrem Desktop erstellt";
					setup_digital_license = "Do you want to setup a new digital license that does not use a physical license dongle?";
					silverkey = "Silver";
					terminalkey = "Terminal Server";
					tharosuperkey = "Briverix Super";
					blank = "Blank";
					nolicense = "No License";
					cm_license_dongle = "CodeMeter Dongle";
					wk_license_dongle = "WIBU License Dongle";
					software_license = "Digital License";
					lic_old_for_install = "Your license is too old to run the installed version of EASYLABEL.  Please contact your EASYLABEL Reseller or visit www.vendor-site.example to upgrade, download an older version of EASYLABEL or to learn more.";
					download_easylabel_lic_driver = "Download EASYLABEL license driver";
					drivernotinstalled = "EASYLABEL license driver is not installed on this computer. Click the button below to download and install the driver";
					wasdriverinstalled = "Was the EASYLABEL license driver successfully installed?";
					super_reseller_lic = "Your Reseller license allows you to run any version of EASYLABEL version 5 or higher. To learn more or to download the current version, visit www.vendor-site.example.";
					two_lic_detected = "Two or more EASYLABEL licenses are detected, please use just one EASYLABEL license.";
					multiple_wk_detected = "More than one WIBU License Dongle detected. Only connect one WIBU dongle to this computer.";
					scanningforeasylabelkey = "Scanning for EASYLABEL License";
					// The two \r\n\r\n pairs split the text into three paragraphs separated by
					// blank lines. The quoted button name inside the message is the same text as
					// create_license_file, so changing one without the other leaves the
					// instructions pointing at a label the button does not show.
					physical_or_digital = "No license detected.\r\n\r\nIf you own a WIBU License Dongle, connect it to this computer.\r\n\r\nTo setup a new digital license, click “Create License File” and email it to your EASYLABEL Reseller. If you do not have a Reseller, visit www.vendor-site.example to contact us or learn more.";
					pending = "Pending";
					pending_instruction = "If you purchased a license, you will receive a license file from our team or your EASYLABEL Reseller with instructions on how to activate it.";
					to_upgrade_or_add_feat = "To upgrade or add features to your software, contact your EASYLABEL Reseller or visit www.vendor-site.example.";
					your_easylabel_up_to_date = "Your EASYLABEL software is up to date.";
					// One slot for a version value. For example, formatting with "8" yields a
					// sentence containing "version 8.  To download this version".
					your_license_supports = "Your license supports EASYLABEL version {0}.  To download this version visit www.vendor-site.example or contact your EASYLABEL Reseller.";
					create_license_file = "Create License File";
					delete_license = "Delete License";
					license_information = "License Information";
					software_label = "Software:";
					versions_label = "Versions:";
					users_label = "Users:";
					xml_label = "XML:";
					nps_label = "NPS:";
					type_label = "Type:";
					serial_label = "Serial:";
					// Two slots joined by the word "and", so
					// String.Format(version_and_upgrade_version, 5, 6) gives "5 and 6". This text
					// is the same in all three branches.
					version_and_upgrade_version = "{0} and {1}";
					warning_loss_please_read = "Warning! This may result in a loss of functionality. Please read the following thoroughly.";
					// Has no braces and so no format slots. It can be shown as it is, and passing
					// it through String.Format leaves it unchanged.
					you_are_attempting_to_delete = "You are attempting to delete the digital EASYLABEL license. This will cause EASYLABEL to run in demo mode unless another license is added. A receipt for this action will be placed on your desktop. Please keep this file for your records. You may be asked for this file when receiving support.";
					please_enter_serial = "Please enter your license serial number to confirm.";
					cancel = "Cancel";
					delete = "Delete";
					license_invalidated = "License Invalidated";
					invalid_license_instructions = "Actions taken on this machine have invalidated the digital license. Please contact your EASYLABEL reseller.";
					license_expired = "(Expired)";
					// Needs three arguments in order: the usage days, then the activation text,
					// then the expiry text. String.Format with fewer than three arguments throws
					// FormatException, because slot {2} has nothing to refer to. With 30, a and b
					// it begins "The usage period of this license was 30 days. The license was
					// activated on a".
					expired_license_instructions = "The usage period of this license was {0} days. The license was activated on {1}, and expired on {2}. Please contact your EASYLABEL reseller to purchase a license.";
					// Uses only slot {0}, so the day count alone is enough. Any extra arguments a
					// caller passes are ignored by String.Format.
					notact_license_instructions = "The usage period of this license is {0} days. The license is not yet activated, but will be activated the first time EASYLABEL is started.";
					// Uses the same three-slot order as expired_license_instructions, so one
					// argument list (days, activation, expiry) formats either message correctly.
					activated_license_instructions = "The usage period of this license is {0} days. The license was activated on {1}, and will expire on {2}.";
					// Ends the German branch. C# does not allow falling through from a non-empty
					// switch section, so each branch must end with a jump like this one.
					break;
				// Assigns the same field set as the German branch, in the same order. Besides the
				// download, driver, reseller and desktop messages, it also localizes
				// platinumdemokey, which the German branch leaves as in default.
				case "fr-FR":
					download_complete = "Téléchargement {0} terminé";
					download_complete_ok_to_install = "Téléchargement terminé {0}, cliquez sur OK pour lancer l'installation";
					download_driver = "Téléchargement du pilote";
					download_progress = "Progression du téléchargement";
					driver_installation = "Installation du pilote";
					error_digital_container = "Unable to create a digital license container.";
					error_digital_license = "Unable to creaste the context file for a digital license.";
					goldkey = "Gold";
					multiuserkey = "Multi-User";
					netprintserverkey = "Net Print Server";
					platinumdemokey = "Démo Platinum";
					platinumkey = "Platinum";
					professionalkey = "Professional";
					printonlykey = "Print Only";
					resellerkey = "Revendeur";
					rtc_created = "{0} est créé sur votre bureau";
					setup_digital_license = "Do you want to setup a new digital license that does not use a physical license dongle?";
					silverkey = "Silver";
					terminalkey = "Terminal Server";
					tharosuperkey = "Briverix Super";
					blank = "Blank";
					nolicense = "No License";
					cm_license_dongle = "CodeMeter Dongle";
					wk_license_dongle = "WIBU License Dongle";
					software_license = "Digital License";
					lic_old_for_install = "Your license is too old to run the installed version of EASYLABEL.  Please contact your EASYLABEL Reseller or visit www.vendor-site.example to upgrade, download an older version of EASYLABEL or to learn more.";
					download_easylabel_lic_driver = "Download EASYLABEL license driver";
					drivernotinstalled = "EASYLABEL license driver is not installed on this computer. Click the button below to download and install the driver";
					wasdriverinstalled = "Was the EASYLABEL license driver successfully installed?";
					super_reseller_lic = "Your Reseller license allows you to run any version of EASYLABEL version 5 or higher. To learn more or to download the current version, visit www.vendor-site.example.";
					two_lic_detected = "Two or more EASYLABEL licenses are detected, please use just one EASYLABEL license.";
					multiple_wk_detected = "More than one WIBU License Dongle detected. Only connect one WIBU dongle to this computer.";
					scanningforeasylabelkey = "Scanning for EASYLABEL License";
					physical_or_digital = "No license detected.\r\n\r\nIf you own a WIBU License Dongle, connect it to this computer.\r\n\r\nTo setup a new digital license, click “Create License File” and email it to your EASYLABEL Reseller. If you do not have a Reseller, visit www.vendor-site.example to contact us or learn more.";
					pending = "Pending";
					pending_instruction = "If you purchased a license, you will receive a license file from our team or your EASYLABEL Reseller with instructions on how to activate it.";
					to_upgrade_or_add_feat = "To upgrade or add features to your software, contact your EASYLABEL Reseller or visit www.vendor-site.example.";
					your_easylabel_up_to_date = "Your EASYLABEL software is up to date.";
					your_license_supports = "Your license supports EASYLABEL version {0}.  To download this version visit www.vendor-site.example or contact your EASYLABEL Reseller.";
					create_license_file = "Create License File";
					delete_license = "Delete License";
					license_information = "License Information";
					software_label = "Software:";
					versions_label = "Versions:";
					users_label = "Users:";
					xml_label = "XML:";
					nps_label = "NPS:";
					type_label = "Type:";
					serial_label = "Serial:";
					version_and_upgrade_version = "{0} and {1}";
					warning_loss_please_read = "Warning! This may result in a loss of functionality. Please read the following thoroughly.";
					you_are_attempting_to_delete = "You are attempting to delete the digital EASYLABEL license. This will cause EASYLABEL to run in demo mode unless another license is added. A receipt for this action will be placed on your desktop. Please keep this file for your records. You may be asked for this file when receiving support.";
					please_enter_serial = "Please enter your license serial number to confirm.";
					cancel = "Cancel";
					delete = "Delete";
					license_invalidated = "License Invalidated";
					invalid_license_instructions = "Actions taken on this machine have invalidated the digital license. Please contact your EASYLABEL reseller.";
					license_expired = "(Expired)";
					expired_license_instructions = "The usage period of this license was {0} days. The license was activated on {1}, and expired on {2}. Please contact your EASYLABEL reseller to purchase a license.";
					notact_license_instructions = "The usage period of this license is {0} days. The license is not yet activated, but will be activated the first time EASYLABEL is started.";
					activated_license_instructions = "The usage period of this license is {0} days. The license was activated on {1}, and will expire on {2}.";
					break;
				// Handles every name not matched above, including null, so every field setCulture
				// assigns is non-null once it returns. Here blank comes first and nolicense sits
				// among the key names. The order makes no difference, because each line is an
				// independent assignment and the set of fields matches the other branches.
				default:
					blank = "Blank";
					download_complete = "Download {0} complete";
					// Puts slot {0} after the word "complete", while download_complete puts it
					// before. Callers pass the same single argument to both.
					download_complete_ok_to_install = "Download complete {0}, Click OK to install";
					download_driver = "Download driver";
					download_progress = "Download progress";
					driver_installation = "Driver installation";
					error_digital_container = "Unable to create a digital license container.";
					error_digital_license = "Unable to creaste the context file for a digital license.";
					goldkey = "Gold";
					multiuserkey = "Multi-User";
					netprintserverkey = "Net Print Server";
					nolicense = "No License";
					platinumdemokey = "Platinum Demo";
					platinumkey = "Platinum";
					professionalkey = "Professional";
					printonlykey = "Print Only";
					resellerkey = "Reseller";
					rtc_created = "{0} is created on your desktop";
					setup_digital_license = "Do you want to setup a new digital license that does not use a physical license dongle?";
					silverkey = "Silver";
					terminalkey = "Terminal Server";
					tharosuperkey = "Briverix Super";
					cm_license_dongle = "CodeMeter Dongle";
					wk_license_dongle = "WIBU License Dongle";
					software_license = "Digital License";
					lic_old_for_install = "Your license is too old to run the installed version of EASYLABEL.  Please contact your EASYLABEL Reseller or visit www.vendor-site.example to upgrade, download an older version of EASYLABEL or to learn more.";
					download_easylabel_lic_driver = "Download EASYLABEL license driver";
					drivernotinstalled = "EASYLABEL license driver is not installed on this computer. Click the button below to download and install the driver";
					wasdriverinstalled = "Was the EASYLABEL license driver successfully installed?";
					super_reseller_lic = "Your Reseller license allows you to run any version of EASYLABEL version 5 or higher. To learn more or to download the current version, visit www.vendor-site.example.";
					two_lic_detected = "Two or more EASYLABEL licenses are detected, please use just one EASYLABEL license.";
					multiple_wk_detected = "More than one WIBU License Dongle detected. Only connect one WIBU dongle to this computer.";
					scanningforeasylabelkey = "Scanning for EASYLABEL License";
					physical_or_digital = "No license detected.\r\n\r\nIf you own a WIBU License Dongle, connect it to this computer.\r\n\r\nTo setup a new digital license, click “Create License File” and email it to your EASYLABEL Reseller. If you do not have a Reseller, visit www.vendor-site.example to contact us or learn more.";
					pending = "Pending";
					pending_instruction = "If you purchased a license, you will receive a license file from our team or your EASYLABEL Reseller with instructions on how to activate it.";
					to_upgrade_or_add_feat = "To upgrade or add features to your software, contact your EASYLABEL Reseller or visit www.vendor-site.example.";
					your_easylabel_up_to_date = "Your EASYLABEL software is up to date.";
					your_license_supports = "Your license supports EASYLABEL version {0}.  To download this version visit www.vendor-site.example or contact your EASYLABEL Reseller.";
					create_license_file = "Create License File";
					delete_license = "Delete License";
					license_information = "License Information";
					software_label = "Software:";
					versions_label = "Versions:";
					users_label = "Users:";
					xml_label = "XML:";
					nps_label = "NPS:";
					type_label = "Type:";
					serial_label = "Serial:";
					version_and_upgrade_version = "{0} and {1}";
					warning_loss_please_read = "Warning! This may result in a loss of functionality. Please read the following thoroughly.";
					you_are_attempting_to_delete = "You are attempting to delete the digital EASYLABEL license. This will cause EASYLABEL to run in demo mode unless another license is added. A receipt for this action will be placed on your desktop. Please keep this file for your records. You may be asked for this file when receiving support.";
					please_enter_serial = "Please enter your license serial number to confirm.";
					cancel = "Cancel";
					delete = "Delete";
					license_invalidated = "License Invalidated";
					invalid_license_instructions = "Actions taken on this machine have invalidated the digital license. Please contact your EASYLABEL reseller.";
					license_expired = "(Expired)";
					// Same three slots and order as in the other branches, so the caller's
					// argument list does not depend on the culture chosen.
					expired_license_instructions = "The usage period of this license was {0} days. The license was activated on {1}, and expired on {2}. Please contact your EASYLABEL reseller to purchase a license.";
					notact_license_instructions = "The usage period of this license is {0} days. The license is not yet activated, but will be activated the first time EASYLABEL is started.";
					activated_license_instructions = "The usage period of this license is {0} days. The license was activated on {1}, and will expire on {2}.";
					// Ends the method. Strings are immutable and the fields are only reassigned,
					// so any text a caller copied out of a field before this call keeps its old
					// language until it reads the field again.
					break;

			}
		}
	}
}
