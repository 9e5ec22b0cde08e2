/*
 * Rotates this object around its vertical axis while the game is paused, as a short action-camera
 * sweep triggered by the Q key. StartActionCam sets the time scale to zero and starts two
 * coroutines. One turns the object a little every frame, and the other waits 2.6 real seconds,
 * then resumes time and stops every coroutine on this behaviour, which ends the turning.
 */
using UnityEngine;
using System.Collections;

public class ActionCam : MonoBehaviour
{
    public float speed;
	// Use this for initialization
	public void Start () 
    {
	
	}

    public void RotateCam()
    {
        // Adds speed degrees of yaw per call, so speed 2 turns the object 2 degrees each frame
        // while the sweep runs.
        transform.eulerAngles += new Vector3(0,speed,0);
    }

    public void ToggleGamePause(bool isPaused)
    {
        if (isPaused == false)
        {
            Time.timeScale = 1f;
            Debug.Log("Paused Not");
        }
        else if (isPaused)
        {
            Time.timeScale = 0f;
            Debug.Log("Paused");
        }
    }

    public void StartActionCam()
    {
        ToggleGamePause(true);
        StartCoroutine(CR_ActionCam());
        StartCoroutine(StopActionCam());
    }

    public IEnumerator StopActionCam()
    {
        // Waits in real time because the time scale is zero during the sweep, and a scaled wait
        // would never finish.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(2.6f));
        ToggleGamePause(false);
        // Ends the self-restarting rotation chain along with this coroutine.
        StopAllCoroutines();
    }

    public IEnumerator CR_ActionCam()
    {
        yield return new WaitForEndOfFrame();
        RotateCam();
        Debug.Log("Ols");
        // Each pass starts the next one, so the rotation runs until something stops it.
        StartCoroutine(CR_ActionCam());
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            StartActionCam();
        }
    }
}
