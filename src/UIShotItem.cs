/*
 * Holds a results-screen shot panel's parts; its two methods only switch on the highlight or the
 * divider, and nothing here turns them off again.
 */
using UnityEngine;

/// <summary>A shot panel of the results screen.</summary>
public class UIShotItem : MonoBehaviour
{
	public GameObject background;
	public UILabel shotNumber;
	public UILabel score;
	public GameObject bestShotHighlight;
	public GameObject rightDivider;

	public void MarkBestShot()
	{
		bestShotHighlight.SetActive(true);
	}

	public void EnableRightDivider()
	{
		rightDivider.SetActive(true);
	}
}
