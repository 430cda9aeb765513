namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// How strictly the code follows the xAP specification.
    /// </summary>
    public enum XAP_SPEC_COMPLIANCE
    {
        XAP_SPEC_DEFAULT_COMPLIANCE,
        XAP_SPEC_RELAXED_COMPLIANCE
    }
}
