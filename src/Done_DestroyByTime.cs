/*
 * Destroys this GameObject lifetime seconds after its Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class Done_DestroyByTime : MonoBehaviour
{
	public float lifetime;

	void Start()
	{
		Destroy(gameObject, lifetime);
	}
}
