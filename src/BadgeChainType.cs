/*
 * Badge chain kinds; Produce, the only member, has the value zero.
 */
using UnityEngine;

public enum BadgeChainType
{
  Produce,
}
