/*
 * Declares an empty class; it holds no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class MacrosClasses
{

}
