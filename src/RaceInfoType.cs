/*
 * Race information kinds, explicitly numbered from None at zero to ChampionHistory at 12 with no
 * gaps.
 */
using UnityEngine;

public enum RaceInfoType
{
    None = 0,
    RaceSectPos = 1,
    RaceSectPointRank = 2,
    RaceSectEndRank = 3,
    RaceBreakout = 4,
    RaceBreakoutEndWinner = 5,
    RaceSectSinglePos = 6,
    BreakoutSingleGroup = 7,
    BreakoutHistory = 8,
    EightRace = 9,
    EightRaceEndWinner = 10,
    EightRaceHistory = 11,
    ChampionHistory = 12,
}
