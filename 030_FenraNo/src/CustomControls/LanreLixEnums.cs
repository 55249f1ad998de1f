namespace FenraNo.CustomControls
{
    /// <summary>Direction in which a connector (bubble tip, expand arrow) points.</summary>
    public enum SiEConnectorDirection
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>Style patterns of the feature hints.</summary>
    public enum SiEFeatureHintStylePattern
    {
        Default
    }

    /// <summary>How a mandatory field is marked.</summary>
    public enum SiEMandatoryIndicatorType
    {
        Bar
    }

    /// <summary>State of an add-on (such as the server) that the context bar shows.</summary>
    public enum SiEAddOn
    {
        None
    }

    /// <summary>Style patterns of the buttons.</summary>
    public enum SiEStylePatternButton
    {
        Default,
        eTextImageButton
    }
}
