/*
 * Holds one corporation's serializable state as public fields: identity and AI settings, HQ count,
 * rank, money, debt, structures and perk counts kept in three parallel lists.
 */
using System.Collections.Generic;
using OffworldInterfaces;

namespace OffworldInterfaces
{
    [System.Serializable]
    public class Corporation
    {
        public Corporation() { }

        public string mzName = string.Empty;

        public CorporationType meID = CorporationType.NONE;
        public ExecutiveType meExecutive = ExecutiveType.NONE;
        public PersonalityType mePersonality = PersonalityType.NONE;
        public HandicapType meHandicap = HandicapType.NONE;
        
        public int miHQs;
        /// <summary>
        /// Starts at -1 until a rank is assigned.
        /// </summary>
        public int miRank = -1;
        
        public int miMoney;
        public int miDebt;
        
        public int miStructures;
        
        public bool mbDead;

        public LevelType meCurrentLevel = LevelType.NONE;
        public int miNumLevels;
        public PerkType meHiringPerk = PerkType.NONE;

        /// <summary>
        /// These lists start empty and are indexed by the integer value of a PerkType, so they must
        /// be filled before getPerkCount is called.
        /// </summary>
        public List<int> maiTempPerkCount = new List<int>();
        public List<int> maiPermPerkCount = new List<int>();
        public List<int> maiLevelPerkCount = new List<int>();
        public List<int> maiLevelPerkTime = new List<int>();

        public Dictionary<LevelType, int> mdiLevelColonyShares = new Dictionary<LevelType, int>();

        /// <summary>
        /// Sums the temporary, permanent and level counts, e.g. 1 + 0 + 2 gives 3; any list shorter
        /// than the index throws ArgumentOutOfRangeException.
        /// </summary>
        public int getPerkCount(PerkType ePerk) { return maiTempPerkCount[(int)ePerk] + maiPermPerkCount[(int)ePerk] + maiLevelPerkCount[(int)ePerk]; }
    }
}
