/*
 * Sliding is instant here: in and out only activate or deactivate the object.
 */
using UnityEngine;

public class SlideInAndOut : MonoBehaviour
{
	public void SlideIn()
	{
		gameObject.SetActive(true);
	}

	public void SlideOut()
	{
		gameObject.SetActive(false);
	}
}
