/*
 * A collectable that deactivates its game object when picked up and can be reactivated later.
 */
using UnityEngine;

public class PickUpCar : MonoBehaviour, ICollectable
{
    public void PickUp()
    {
        DisableObject();
    }

    public void DisableObject()
    {
        gameObject.SetActive(false);
    }

    public void EnableObject()
    {
        gameObject.SetActive(true);
    }
}
