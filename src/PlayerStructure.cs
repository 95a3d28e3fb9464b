using System;
using UnityEngine;

namespace Assets.Scripts.GameplayScripts
{
    /// <summary>
    /// One recruitable player, set in PrefabManager's inspector list (indexed by PlayerID).
    /// </summary>
    [Serializable]
    public class PlayerStructure
    {
        public int PlayerID;
        public string PlayerName;
        /// <summary>
        /// The shirt number; 0 is the coach.
        /// </summary>
        public int PlayerNumber;
        public Perk.PerkType DefaultPerk;
        public Sprite PlayerPhoto;
        public bool isLedgend;
    }
}
