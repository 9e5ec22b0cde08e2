/*
 * When this object is clicked, casts the mouse ray against its own collider and spawns a demo
 * particle at the hit point, facing along the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour
{
    public WFX_Demo demo;

    private void OnMouseDown()
    {
        RaycastHit hit = new RaycastHit();
        if (this.GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999f))
        {
            GameObject part = demo.spawnParticle();

            part.transform.position = hit.point;
            part.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        }
    }
}
