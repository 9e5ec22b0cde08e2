/*
 * A killable component whose Death response only writes a log message.
 */
using UnityEngine;
using KGFUtils.Settings;

public class PlayerDie : MonoBehaviour, IKillable {

    public GameObject Explosion;
    public AudioClip ExplosionSound;

    public void Death()
    {
        Debug.Log("Crashed");
    }
}
