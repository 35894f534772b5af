/*
 * Exposes the last awakened instance and its camera statically.
 */
using UnityEngine;

public class MagicPiano : MonoBehaviour
{
	public static MagicPiano Instance;

	public Camera m_camera;

	void Awake()
	{
		Instance = this;
	}
}
