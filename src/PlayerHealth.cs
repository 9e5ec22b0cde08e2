using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
	public float StartingHealth = 100f;
	public float Health;

	public void ResetHealth()
	{
		Health = StartingHealth;
	}
}
