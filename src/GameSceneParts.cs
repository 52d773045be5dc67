/*
 * Scene components that mostly hold state for other code to read: the setters here only record a
 * choice (pin toggle, camera behaviour, tracer amount, interrupt flag). Several of them publish
 * themselves in a static instance field during Awake, so reading that field before the component
 * has woken gives null, and a second copy in the scene replaces the first.
 * CManagerTrackedGameObjects is the name lookup through which IGameTypeInterface finds the pin,
 * camera and panels. PanelFade is the only one with per-frame work.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinManager : MonoBehaviour
{
	public GameObject theGreen;
	public GameObject yardMarkers;
	public GameObject pinAndFlag;
	public GameObject targetRings;

	public bool isToggledToPin;

	public void SetToggleToPin()
	{
		isToggledToPin = true;
	}
}

public class CManagerTrackedGameObjects : MonoBehaviour
{
	public static CManagerTrackedGameObjects instance;

	public List<GameObject> trackedObjects = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public GameObject FindGameObject(string objectName)
	{
		// Returns the first entry in list order whose name matches exactly, so a duplicate name
		// shadows later entries; no match gives null.
		return trackedObjects.Find(tracked => tracked.name == objectName);
	}
}

/// <summary>The button that cuts the pre-shot camera short.</summary>
public class TargetPracticePreShotInerrupt : MonoBehaviour
{
	/// <summary>
	/// Set by OnClick and stays true until ResetUserInterrupted is called; hiding the button with
	/// InterruptPreShotCamera leaves it unchanged.
	/// </summary>
	public bool userInterrupted;

	public void OnClick()
	{
		userInterrupted = true;
	}

	public void ResetUserInterrupted()
	{
		userInterrupted = false;
	}

	public void InterruptPreShotCamera()
	{
		gameObject.SetActive(false);
	}
}

public class CGolfCamera : MonoBehaviour
{
	public enum CAMERA_BEHAVIOR { CAMERA_45_DEGREES, CAMERA_45_DEGREES_ZOOM, CAMERA_STATIC_USER_PERSPECTIVE }

	public CAMERA_BEHAVIOR cameraBehavior;
	public bool isLookingAtTarget;

	public void SetCameraBehavior(CAMERA_BEHAVIOR behavior)
	{
		cameraBehavior = behavior;
	}

	public void LookAtTarget(bool lookAtTarget)
	{
		isLookingAtTarget = lookAtTarget;
	}
}

/// <summary>The game options as the player chose them.</summary>
public class UI_OptionsManager : MonoBehaviour
{
	public static UI_OptionsManager instance;

	/// <summary>
	/// Defaults used when the inspector does not override them: three turns and a pin 150 yards
	/// out.
	/// </summary>
	public int NumberOfTurns = 3;
	public GameTypeTarget.TARGET_DIFFICULTY DifficultyTarget;
	public float YardsToPin = 150f;

	void Awake()
	{
		instance = this;
	}
}

public class TracerManager : MonoBehaviour
{
	public enum TRACER_AMOUNT { NONE, ONE }

	public static TracerManager instance;

	public TRACER_AMOUNT tracerAmount;
	public bool includeBallsOnTeeOrFlight;

	void Awake()
	{
		instance = this;
	}

	public void ChangeTracerDisplay(TRACER_AMOUNT amount)
	{
		tracerAmount = amount;
	}

	public void SetIncludeBallsOnTeeOrFlight(bool include)
	{
		includeBallsOnTeeOrFlight = include;
	}
}

/// <summary>Fades its widget in over a second.</summary>
public class PanelFade : MonoBehaviour
{
	public static PanelFade instance;

	public UIWidget widget;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// Alpha rises by the frame's elapsed seconds and is capped at 1, e.g. at 60 fps each frame
		// adds about 0.0167, so about 60 frames take it from 0 to 1; it keeps running every frame
		// even when already at 1.
		widget.color.a = Mathf.Min(1f, widget.color.a + Time.deltaTime);
	}

	public void FadeIn()
	{
		// Only resets alpha to 0; Update does the rising afterwards.
		widget.color.a = 0f;
	}
}
