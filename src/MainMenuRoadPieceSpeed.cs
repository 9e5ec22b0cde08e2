/*
 * Moves a menu road piece along Z each frame and snaps it back to a fixed start position when it
 * enters a trigger tagged as the reset point.
 */
using UnityEngine;

public class MainMenuRoadPieceSpeed : MonoBehaviour
{
    public float speedX;
    public float speedY;
    public float speedZ;

    private void Update()
    {
        transform.position += new Vector3(0, 0, speedZ * Time.deltaTime);
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "MainMenuResetPoint")
        {
            transform.position = new Vector3(5.35f, -1.0130f, -31.3f);
        }
    }
}
