/*
 * Holds a method that logs a message and then a random integer from 5 to 999.
 */
using UnityEngine;

public class TestSomething : MonoBehaviour
{
    void RandomShitFunction()
    {
        Debug.Log("starting the fucksgiving process");

        int fucks = UnityEngine.Random.Range(5, 1000);

        Debug.Log(string.Format("Take {0} fucks and enjoy", fucks));
    }
}
