/*
 * Shows a progress from 0 to 1 as a fill and a truncated percent, so 0.456 reads 45%.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressDownLoad : MonoBehaviour
{
	public Image progressImage;
	public Text percentTxt;

	public void UpdateProgress (float progress)
	{
		progressImage.fillAmount = progress;
		percentTxt.text = (int)(progress * 100) + "%";
	}
}
