using UnityEngine;

public class MagicPiano : MonoBehaviour
{
	public static MagicPiano Instance2;

	public Camera m_camera;

	void Awake()
	{
		Instance2 = this;
	}
}
