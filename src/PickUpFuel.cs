/*
 * A collectable that plays an optional sound at its position and adds PickUpValue fuel to the
 * player's Fuel component. It then hides its map icon and deactivates itself.
 */
using UnityEngine;

public class PickUpFuel : MonoBehaviour, ICollectable
{
    public int PickUpValue;
    public AudioClip PickUpSound;

    public void PickUp()
    {
        if (PickUpSound != null)
        {
            PlayPickUpSound();
        }
        PlayerController.I.GetComponent<Fuel>().AddFuel(PickUpValue);
        // The added fuel is capped by Fuel.AddFuel at the tank's starting amount.
        DisableObject();

    }



    public void DisableObject()
    {
        GetComponent<KGFMapIcon>().SetVisibility(false);
        gameObject.SetActive(false);
    }

    public void EnableObject()
    {
        GetComponent<KGFMapIcon>().SetVisibility(true);
        gameObject.SetActive(true);
    }

    public void PlayPickUpSound()
    {
        AudioSource.PlayClipAtPoint(PickUpSound,transform.position);
    }
}
