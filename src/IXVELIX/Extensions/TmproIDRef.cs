/// <summary>
/// Turns a TmproID into a sprite tag by its number; None gives an empty string.
/// </summary>
public static class TmproIDRef
{
    public static string InlineString(this TmproID id)
    {
        return id == TmproID.None ? string.Empty : "<sprite=" + (int)id + ">";
    }
}
