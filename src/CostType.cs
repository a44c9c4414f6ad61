/*
 * Cost kinds, Free or Diamond, with Max as their count.
 */
using UnityEngine;

public enum CostType
{
   Free,
   Diamond,
   Max
}
