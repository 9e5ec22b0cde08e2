/*
 * Returns smooth values from -1 to 1 by moving a random Perlin sample point at a set speed.
 */
using UnityEngine;

class Noise
{
	Vector2 seed;
	
	float speed;
	
	public Noise(float speed)
	{
		seed = new Vector2(Random.value, Random.value);
		this.speed = speed;
	}
	
	public float Update()
	{
		seed += Vector2.one * speed * Time.deltaTime;
		return Mathf.PerlinNoise(seed.x, seed.y) * 2 - 1;
	}
}
