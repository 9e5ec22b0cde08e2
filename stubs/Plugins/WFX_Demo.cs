// Stand-in for the effects pack's demo spawner.
using UnityEngine;

public class WFX_Demo : MonoBehaviour
{
	public GameObject particle;

	public GameObject spawnParticle()
	{
		return Instantiate(particle);
	}
}
