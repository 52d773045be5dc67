using UnityEngine;

/// <summary>A ball: its flight, the shot that launched it, and the marker of the player whose best shot it is.</summary>
public class CBall : MonoBehaviour
{
	public TFlightData shotData;

	private readonly CBallTrajectory _trajectory = new CBallTrajectory();
	private UILabel _marker;

	public CBallTrajectory GetTrajectory()
	{
		return _trajectory;
	}

	public void SetupMarker(int player)
	{
		if (_marker == null)
		{
			var marker = new GameObject("Marker");
			marker.transform.parent = transform;
			_marker = marker.AddComponent<UILabel>();
		}
		_marker.text = "PLAYER " + player;
		HideMarker();
	}

	public void ShowMarker()
	{
		_marker.gameObject.SetActive(true);
	}

	public void HideMarker()
	{
		_marker.gameObject.SetActive(false);
	}
}
