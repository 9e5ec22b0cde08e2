/*
 * Yields every frame until delay seconds of real time have passed, so the wait still ends while
 * Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtilities
{

    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }
}
