/*
 * Race stages numbered 0 to 6, each stage followed by its End.
 */
using UnityEngine;

public enum RaceStage
{
    None = 0,
    RaceSect = 1,
    RaceSectEnd = 2,
    RaceBreakout = 3,
    RaceBreakoutEnd = 4,
    EightRace = 5,
    EightRaceEnd = 6,
}
