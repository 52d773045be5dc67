/*
 * Adds Time.deltaTime on each UpdateDeltaTime call, and isDone holds once the sum reaches the
 * wait. For example, a 2 second wait with 0.5 second frames is done after four calls.
 */
using UnityEngine;

/// <summary>Counts frame time up to a wait value.</summary>
public class CKitchenTimer
{
	private float _waitSeconds;
	private float _elapsedSeconds;

	public CKitchenTimer(float waitSeconds)
	{
		_waitSeconds = waitSeconds;
	}

	public bool isDone
	{
		get { return _elapsedSeconds >= _waitSeconds; }
	}

	public void OverideTimerToWaitValue(float waitSeconds, bool reset)
	{
		_waitSeconds = waitSeconds;
		if (reset)
		{
			Reset();
		}
	}

	public void Reset()
	{
		_elapsedSeconds = 0f;
	}

	public void UpdateDeltaTime()
	{
		_elapsedSeconds += Time.deltaTime;
	}
}
