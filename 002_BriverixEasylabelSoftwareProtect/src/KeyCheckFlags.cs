namespace Briverix.Easylabel.SoftwareProtection
{
    using System;

    /// <summary>
    /// What a key check does besides reading the keys.
    /// </summary>
    [Flags]
    public enum KeyCheckFlags
    {
        None = 0,
        ResetKey = 1,
        ShowDialog = 2,
        SetProgType = 4
    }
}
