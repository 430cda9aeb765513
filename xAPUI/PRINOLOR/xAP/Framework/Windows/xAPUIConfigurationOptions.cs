namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// Configuration options for the base xAPUI controls.
    /// </summary>
    public class xAPUIConfigurationOptions
    {
        /// <summary>
        /// Has no members of its own; the options it names are held in the static WINDOW_PLACEMENT
        /// field.
        /// </summary>
        public xAPUIConfigurationOptions() { }

        /// <summary>
        /// This field is a property name for the window placement option.
        /// </summary>
        public static readonly string WINDOW_PLACEMENT = "WindowPlacement";
    }
}
