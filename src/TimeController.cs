using UnityEngine;

public class TimeController : MonoBehaviour
{
    private static float _lastframetime;
    public static float deltaTime;

    // Use this for initialization
    void Start()
    {
        _lastframetime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses real time, so Time.timeScale slowing or pausing the game has no effect.
        deltaTime = Time.realtimeSinceStartup - _lastframetime;
        _lastframetime = Time.realtimeSinceStartup;

    }
}
