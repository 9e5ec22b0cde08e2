/*
 * Flashes two point lights in turn, each lit for 0.2 seconds, starting as soon as the object
 * starts. Toggle restarts itself after every 0.4 second cycle and stores the new coroutine in
 * toggleRoutine. ToggleLights can then stop the current one, or start a fresh chain when the
 * lights are off.
 */
using UnityEngine;
using System.Collections;

public class EmergencyLights : MonoBehaviour
{
    public bool isLightsOn = false;
    public Light pointLight1;
    public Light pointLight2;
    public Light SpotLightRed;
    public Light SpotLightBlue;

    private Coroutine toggleRoutine;

    public void Start()
    {
        toggleRoutine = StartCoroutine(Toggle(pointLight1, pointLight2));
    }

    IEnumerator Toggle(Light light, Light light2)
    {
        isLightsOn = true;
        light.enabled = false;
        light2.enabled = true;

        yield return new WaitForSeconds(0.2f);

        light2.enabled = false;
        light.enabled = true;
        yield return new WaitForSeconds(0.2f);

        // The chained call uses the fields rather than the parameters.
        toggleRoutine = StartCoroutine(Toggle(pointLight1, pointLight2));
    }

    public void ToggleLights()
    {

        if (isLightsOn == true)
        {

            // Stopping leaves both lights as they were at that moment.
            if (toggleRoutine != null)
                StopCoroutine(toggleRoutine);
            isLightsOn = false;
        }
        else
            toggleRoutine = StartCoroutine(Toggle(pointLight1, pointLight2));

    }
}
