/*
 * Declares a callback signature that receives a Unity Collider.
 */
using UnityEngine;

public delegate void TriggerDelegate(Collider col);
