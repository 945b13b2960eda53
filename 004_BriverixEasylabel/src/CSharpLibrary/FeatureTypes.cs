namespace Briverix.Easylabel.CSharpLibrary
{
    using System;

    /// <summary>
    /// The user interface languages an edition offers.
    /// </summary>
    [Flags]
    public enum UserInterfaceLanguageType
    {
        Dutch = 1 << 0,
        English = 1 << 1,
        French = 1 << 2,
        German = 1 << 3,
        Czech = 1 << 4,
        Italian = 1 << 5,
        Spanish = 1 << 6,
        Portuguese = 1 << 7,
        Slovenian = 1 << 8,
        Polish = 1 << 9,
        Swedish = 1 << 10,
        Russian = 1 << 11,
        Slovak = 1 << 12,
        Chinese = 1 << 13
    }

    /// <summary>
    /// The printer driver families an edition offers.
    /// </summary>
    [Flags]
    public enum PrinterDriversType
    {
        HPLaserJet4000Series = 1 << 0,
        NIIMBOTB21 = 1 << 1,
        ZebraStripe = 1 << 2,
        Zebra500XiIiIII = 1 << 3,
        Zebra96XiIiIIIIV = 1 << 4,
        MarkUsIndirect = 1 << 5,
        MarkUsSpectrum = 1 << 6,
        Datamax085EM = 1 << 7,
        Loftware = 1 << 8,
        CabA4 = 1 << 9,
        SatoMBSeries = 1 << 10,
        Intermec2400 = 1 << 11,
        OkiMicroLine = 1 << 12,
        MonarchXM = 1 << 13,
        AvantGarde = 1 << 14,
        NelsonCX400 = 1 << 15,
        DTSeries = 1 << 16,
        HP = 1 << 17,
        W320 = 1 << 18
    }

    /// <summary>
    /// Where a field's data may come from in an edition.
    /// </summary>
    [Flags]
    public enum FieldSourceType
    {
        User = 1 << 0,
        Database = 1 << 1,
        ExternalProgram = 1 << 2,
        Serial = 1 << 3,
        Fixed = 1 << 4,
        RFID = 1 << 5,
        AOI = 1 << 6,
        RFIDSingleSourceOnly = 1 << 7,
        BarcodeSourceOnly = 1 << 8,
        Date = 1 << 9,
        Time = 1 << 10,
        Counter = 1 << 11,
        Calculated = 1 << 12,
        Lookup = 1 << 13
    }

    /// <summary>
    /// Whose contact information the about box shows.
    /// </summary>
    public enum CompanyContactInformationType
    {
        ShowBriverix,
        ShowElrofen
    }
}
