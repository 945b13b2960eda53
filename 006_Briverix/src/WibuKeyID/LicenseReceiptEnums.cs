/*
 * Two internal enums mark receipt status and type, and each nonzero member is a large fixed
 * integer code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using WibuKeyID;
using Briverix.Easylabel.SoftwareProtection.WibuKey;

namespace WibuKeyID
{
	internal enum LicenseReceiptStatus
	{
		None = 0,
		Pending = 1346719300,
		Done = 1146048069
	}

	internal enum LicenseReceiptType
	{
		Null = 0,
		Delete = 1145392197
	}
}
