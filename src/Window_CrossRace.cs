/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Window_CrossRace : MonoBehaviour
{


    void Start()
    {
    }

    void Update()
    {
    }
}
