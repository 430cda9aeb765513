// Small replacement of the outside AMS library, holding only the members that this project calls.

namespace AMS.Profile
{
    /// <summary>
    /// A store of values by section and entry.
    /// </summary>
    public interface IProfile
    {
        void SetValue(string section, string entry, object value);
    }
}
