/*
 * Keeps one lazily created, shared on/off flag for each CheatEnum value, all starting off, and
 * logs each change; HaveCheatsBeenEnabled records whether any cheat was ever switched on.
 */
using System.Collections.Generic;
using log4net;
using UnityEngine;
using System;

public class Cheats
{
    private Cheats()
    {
        this.cheats = new Dictionary<CheatEnum, bool>();
        // Seeding every enum member here means the indexer reads in IsCheatEnabled and
        // DisableCheat always find a key for any defined value.
        foreach (CheatEnum cheat in Enum.GetValues(typeof(CheatEnum)))
        {
            this.cheats.Add(cheat, false);
        }
    }

    private static Cheats instance;

    public static Cheats Instance
    {
        get
        {
            if (instance == null) instance = new Cheats();
                return instance;
        }
    }

    public static ILog logger = LogManager.GetLogger(typeof(Cheats));

    public bool HaveCheatsBeenEnabled { get; protected set; }

    protected Dictionary<CheatEnum, bool> cheats;

    public void EnableCheat(CheatEnum cheat)
    {
        // DisableCheat never resets this, so it stays true once any cheat has been enabled.
        this.HaveCheatsBeenEnabled = true;
        this.cheats[cheat] = true;
        logger.InfoFormat("Cheat \"{0}\" ENABLED.", cheat);
    }
    
    public bool IsCheatEnabled(CheatEnum cheat)
    {
        return this.cheats[cheat];
    }

    public void DisableCheat(CheatEnum cheat)
    {
        this.cheats[cheat] = false;
        logger.InfoFormat("Cheat \"{0}\" DISABLED.", cheat);
    }

    public enum CheatEnum
    {
        UnlockAllMissions,
        AllowInGameManual,
    }
}
