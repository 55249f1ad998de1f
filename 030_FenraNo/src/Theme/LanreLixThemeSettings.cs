namespace FenraNo
{
    /// <summary>
    /// The control styles the theme can be switched to.
    /// </summary>
    public enum EControlStyle
    {
        Default,
        Fluent,
        Style_2019,
        Metro,
        MetroLight,
        MetroStyle,
        IPhone,
        SiHealth,
        SirTouch,
        mos,
        BAV_Rent_ibe20,
        ControlElements
    }

    /// <summary>
    /// The colour schemes of the theme.
    /// </summary>
    public enum EColorSchemes
    {
        Default,
        InLabStaffEdition
    }

    /// <summary>
    /// The theme in use: control style and colour scheme, read by controls and view models.
    /// </summary>
    public static class LanreLixThemeSettings
    {
        public static EControlStyle CurrentControlStyle { get; set; } = EControlStyle.Default;

        public static EColorSchemes CurrentColorScheme { get; set; } = EColorSchemes.Default;
    }

    /// <summary>
    /// Style patterns of the text boxes.
    /// </summary>
    public enum SiEStylePatternTextBox
    {
        Default
    }
}
