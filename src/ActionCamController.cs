/*
 * Hides its own mesh and, when a Player-tagged collider enters, starts the main camera's
 * ActionCam, then disables its BoxCollider for three seconds so the trigger cannot fire again at
 * once.
 */
using UnityEngine;
using System.Collections;

public class ActionCamController : MonoBehaviour {

    private ActionCam ac;

    public void Start () {
        this.gameObject.GetComponent<MeshRenderer> ().enabled = false;
        // OnTriggerEnter relies on this lookup, so Camera.main must carry an ActionCam.
        ac = Camera.main.GetComponent<ActionCam> ();
    }

    public void OnTriggerEnter(Collider hit) {
        if (hit.tag == "Player") {
            ac.StartActionCam ();
            StartCoroutine (ToggleTrigger ());
        }
    }

    public IEnumerator ToggleTrigger() {
        this.GetComponent<BoxCollider> ().enabled = false;
        yield return StartCoroutine (CoroutineUtilities.WaitForRealTime (3f));
        this.GetComponent<BoxCollider> ().enabled = true;
    }
}
