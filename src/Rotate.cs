/*
 * Spins its object every frame, scaling each per-axis speed in degrees per second by frame time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
    public float RotateXSpeed;
    public float RotateYSpeed;
    public float RotateZSpeed;

    void Update()
    {
        transform.Rotate(RotateXSpeed * Time.deltaTime, RotateYSpeed * Time.deltaTime, RotateZSpeed * Time.deltaTime);
    }

}
