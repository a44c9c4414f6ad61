/*
 * Callback type that receives the GameObject produced by an asynchronous bundle load.
 */
using UnityEngine;

public delegate void AsyncLoadBundleCallback(GameObject go);
