namespace Briverix.Easylabel.CSharpLibrary
{
	/// <summary>
	/// The values are ordinals from 0. Only append new editions, because inserting one renumbers
	/// the ones after it. Invalid is 0, which is the default of an unset field. The editions after
	/// Professional are those of the feature table and of the about box.
	/// </summary>
	public enum ProgramType
	{
		Invalid,
		BriverixSuper,
		Reseller,
		PrintOnly,
		TerminalServer,
		BriverixStart,
		GallarexStart,
		LanverelStart,
		Silver,
		Gold,
		Platinum,
		PlatinumDemo,
		MultiUser,
		LanverelStartApolloOnly,
		LanverelStartFargoOnly,
		LanverelStartTSCOnly,
		NetPrintServer,
		IxvatorStart,
		Professional,
		Demo,
		P8000,
		P8000e,
		P8400,
		P850,
		MarkUsIndirect,
		MarkUsIndirectInstoreOnly,
		MarkUsIndirectPrintOnly,
		P8500e,
		P8400M,
		Label1,
		Label1Partner,
		Label1WebPrinting,
		P85000M,
		P8500,
		PrintMaster85,
		EasylabelPro,
		EasylabelFPrint,
		EasylabelFPProService,
		EasylabelPlusUbuntu,
		EasylabelPlusUbuntuTerm,
		EasylabelPlusUbuntuMult,
		EasylabelCloud,
		EasylabelGold,
		EasylabelMult,
		EasylabelNetPrintServer,
		EasylabelPlatinum,
		EasylabelPlatinumPro,
		EasylabelPlatinumDemo,
		EasylabelTerm,
		EasylabelSilver,
		EasylabelPrint
	}
}
