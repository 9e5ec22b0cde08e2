/*
 * Toggles this object's light repeatedly, holding each state for roughly time seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    float timer;
    public float time = 0.05f;

    // Use this for initialization
    private void Start()
    {
        timer = time;
        StartCoroutine("Flicker");
    }

    private IEnumerator Flicker()
    {
        while (true)
        {
            this.GetComponent<Light>().enabled = !this.GetComponent<Light>().enabled;
            // The do-while waits at least one frame even when time is zero or negative, so the
            // light toggles at most once per frame.
            do
            {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0f);
            timer = time;
        }
    }
}
