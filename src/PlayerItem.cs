/// <summary>
/// A friend's player record, in the '|'-separated form of PlayerData.mEncode.
/// </summary>
public class PlayerItem
{
    public string data;
}
