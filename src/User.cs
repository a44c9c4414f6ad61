/*
 * An empty DescObject subclass with only a parameterless constructor.
 */
using UnityEngine;

public class User : DescObject
{
    public User()
    {

    }
}
