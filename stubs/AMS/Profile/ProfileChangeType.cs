// Small replacement of the outside AMS library, holding only the members that this project calls.

namespace AMS.Profile
{
    /// <summary>
    /// Whether a profile value gets read or written (carried by ProfileChangedArgs; no member is
    /// named by the code).
    /// </summary>
    public enum ProfileChangeType
    {
    }
}
