/*
 * Destroys its GameObject lifeTime seconds after Awake, by default one second.
 */
using UnityEngine;

public class RemoveParticle : MonoBehaviour
{
	public float lifeTime = 1f;

	void Awake ()
	{
		Destroy (gameObject, lifeTime);
	}
}
