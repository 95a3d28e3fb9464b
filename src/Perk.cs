using System;

/// <summary>
/// A player's perk: its type and level (1 to 3). In a player record it is written as
/// "TYPE|level", and "NONE|0" for an empty slot.
/// </summary>
public class Perk
{
    public const int MAX_LEVEL = 3;

    public enum PerkType
    {
        MAGNETIC,
        ENERGY_FIEND,
        EXELLENT_FITNESS,
        FANS_FAVORITE,
        GAMBLER,
        JUMPER,
        MANAGER,
        DODGER
    }

    public PerkType type;
    public int level;

    public Perk(string _type, string _level)
    {
        type = (PerkType)Enum.Parse(typeof(PerkType), _type);
        level = int.Parse(_level);
    }

    /// <summary>
    /// The icon glyph of a perk type name, from the settings' PerkIcons; an empty slot ("NONE")
    /// has none.
    /// </summary>
    public static string GetIconByStringType(string type)
    {
        return DAO.Settings.PerkIcons[type].Value;
    }
}
