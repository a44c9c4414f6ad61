/*
 * Callback type that receives a physics Collision, the argument Unity passes to collision
 * messages.
 */
using UnityEngine;

public delegate void CollisionDelegate(Collision col);
