/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;


    public class RoadObjectDetection : MonoBehaviour
    {
        public void Start()
        {
            gameObject.SetActive(false);
        }
    }
