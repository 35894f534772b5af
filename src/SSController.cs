/*
 * Declares a callback that receives the controller and picks between two UI systems.
 */
using UnityEngine;

public delegate void SSCallBackDelegate(SSController ctrl);

/// <summary>
/// UI type: uGUI (UGUI) or nGUI (NGUI)
/// </summary>
public enum UIType
{
	uGUI,
	nGUI
}

public class SSController : MonoBehaviour
{
	public virtual void OnEnableFS()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	public virtual void OnSet(object data)
	{
	}
}
