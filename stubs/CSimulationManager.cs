// Stand-in for the ball flight simulation (no aerodynamics): a launched ball flies a straight line
// from the tee to its resting point, Total yards down range and Offline yards across, over a fixed
// time. Positions are in metres.
using UnityEngine;

public class CBallTrajectory
{
	private Vector3 _restingPosition;
	private float _flightSeconds = 1f;
	private float _elapsedSeconds;

	public void Launch(Vector3 restingPosition, float flightSeconds)
	{
		_restingPosition = restingPosition;
		_flightSeconds = flightSeconds;
		_elapsedSeconds = 0f;
	}

	public Vector3 Advance(float deltaTime)
	{
		_elapsedSeconds += deltaTime;
		return _restingPosition * System.Math.Min(1f, _elapsedSeconds / _flightSeconds);
	}

	public bool IsMidFlight(float part) { return _elapsedSeconds / _flightSeconds >= part; }
	public bool HasLanded() { return _elapsedSeconds >= _flightSeconds; }
	public Vector3 GetRestingPosition() { return _restingPosition; }
}

public class CSimulationManager : MonoBehaviour
{
	public const float FlightSeconds = 2f;

	public static CSimulationManager instance;

	public bool isSimulationComplete;
	public CBall ballOnTee;
	public CBall ballInFlight;

	void Awake()
	{
		instance = this;
	}

	public CBall GetNewBall()
	{
		ballOnTee = new GameObject("Ball").AddComponent<CBall>();
		return ballOnTee;
	}

	/// <summary>A shot from the launch monitor: the ball on the tee flies to its resting point.</summary>
	public void LaunchBall(TFlightData shot)
	{
		if (ballOnTee == null)
		{
			Debug.Log("no ball on the tee");
			return;
		}
		ballInFlight = ballOnTee;
		ballOnTee = null;
		ballInFlight.shotData = shot;
		ballInFlight.GetTrajectory().Launch(new Vector3(shot.Offline, 0f, shot.Total) * (1f / 1.09361f), FlightSeconds);
		isSimulationComplete = false;
	}

	void Update()
	{
		if (ballInFlight != null && !isSimulationComplete)
		{
			ballInFlight.transform.position = ballInFlight.GetTrajectory().Advance(Time.deltaTime);
			isSimulationComplete = ballInFlight.GetTrajectory().HasLanded();
		}
	}

	public void ResetScene()
	{
		isSimulationComplete = false;
		if (ballOnTee == null)
		{
			GetNewBall();
		}
	}
}
