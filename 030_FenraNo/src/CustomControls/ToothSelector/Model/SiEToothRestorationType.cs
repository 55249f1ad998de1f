namespace FenraNo.CustomControls.ToothSelector.Model
{
    /// <summary>Kinds of restoration that a tooth of the tooth selector can carry.</summary>
    public enum SiEToothRestorationType
    {
        NoRestoration,
        Crown,
        CrownFramework,
        CrownTelescope,
        CrownMultilayer,
        Inlay,
        Veneer,
        VeneerFramework,
        Pontic,
        PonticFramework,
        Abutment,
        AbutmentMultilayer,
        ImplantPlanning,
        Missing,

        /// <summary>Same as NoRestoration (the name the tooth selector's callers use).</summary>
        UNDEFINED = NoRestoration,

        /// <summary>Same as Inlay (the name the tooth selector's callers use).</summary>
        INLAY = Inlay
    }
}
