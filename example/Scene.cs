// The host's part: the objects that the game's scenes would hold, each with its components and
// the children its fields point at, wired as a scene file wires them.
using System.Reflection;
using UnityEngine;

public static class Scene
{
	static Transform root;

	public static void Build()
	{
		MonoBehaviour.UnloadScene();
		var scene = new GameObject("Scene");
		scene.SetActive(false);
		root = scene.transform;
		Security.SecurityWrapperService.Reset();
		Add<ApplicationDataManager>("ApplicationDataManager");
		Add<ConnectedStatus>("ConnectedStatus");

		var info = Add<SkillsAssessmentTargetInfoView>("TargetInfo");
		Wire(info, "_targetDistanceLine", Add<UILabel>("TargetDistance", info.transform));
		Wire(info, "_shotNumberLine", Add<UILabel>("ShotNumber", info.transform));
		Wire(info, "_replayButton", Add<UIEventListener>("ReplayButton", info.transform));
		Wire(info, "_deleteButton", Add<UIEventListener>("DeleteButton", info.transform));
		Add<EllipseTexture>("Ellipse");

		var about = Add<AboutPanel>("AboutPanel");
		foreach (var label in new[] { "softwareVersionLabel", "unitSerialNumberLabel", "firmwareVersionLabel", "registeredToLabel", "shotCounterLabel" })
		{
			Wire(about, label, Add<UILabel>(label.Replace("Label", string.Empty), about.transform));
		}
		Wire(about, "registerDeviceButton", Add<UIButton>("RegisterButton", about.transform).gameObject);
		Wire(about, "_loginWindow", Inactive(Make("LogsWindow", about.transform)));
		Inactive(about.gameObject);
		var icon = Add<ConnectionButtonToggle>("ConnectionIcon");
		icon.connectedState = Inactive(Add<UISprite>("ConnectedState", icon.transform).gameObject);

		scene.SetActive(true);
	}

	static GameObject Make(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent ?? root;
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static void Wire(object target, string field, object value)
	{
		for (var type = target.GetType(); ; type = type.BaseType)
		{
			var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
	}
}
