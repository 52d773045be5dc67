using UnityEngine;

/// <summary>
/// Requests to the online service wait in a queue while a game runs. The online service is not
/// here; nothing in this code sends a request yet.
/// </summary>
public static class APIBaseClass
{
	public static bool IsRequestsQueuePaused { get; private set; }

	public static void PauseRequestsQueue()
	{
		IsRequestsQueuePaused = true;
		Debug.Log("Requests queue paused");
	}

	public static void ResumeRequestsQueue()
	{
		IsRequestsQueuePaused = false;
		Debug.Log("Requests queue resumed");
	}
}
