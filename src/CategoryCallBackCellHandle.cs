/*
 * Shows or hides a cell's highlight object on request.
 */
using UnityEngine;

public class CategoryCallBackCellHandle : MonoBehaviour
{
	public GameObject highlight;

	public void ActiveBtn(bool active)
	{
		highlight.SetActive(active);
	}
}
