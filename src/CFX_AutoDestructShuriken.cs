using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]

// This script detects when a shuriken particle system stops and then destroys (or deactivates) its gameobject.
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    /// <summary>
    /// Runs on every enable, so an object that OnlyDeactivate switched off is watched again when it
    /// is reused.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            // Polls twice a second, so removal can trail the last particle by up to 0.5 s.
            // IsAlive(true) also counts child systems.
            yield return new WaitForSeconds(0.5f);
            if (!this.GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Destroy(this.gameObject);
                }
                break;
            }
        }
    }
}
