using AndroidApp;
using com.unity3d.player;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// What Unity would load from the scene: the objects the scripts look up by name, Home on
	/// "CardboardHead", and the Android activity stand-in on its data folder.
	/// </summary>
	public static class Scene
	{
		public static Home Build(string dataFolder)
		{
			// A start is a new process: the engine and the scripts' static state start over.
			PlayerLoop.Reset();
			Home.m_view_type = Home.VIEW_TYPE.VtMain;
			Home.tracking = true;
			UnityPlayer.currentActivity = new UnityActivity(dataFolder);

			GameObject head = new GameObject("Head");
			GameObject cardboard_head = Child(head, new GameObject("CardboardHead"));
			GameObject camera = Child(cardboard_head, new GameObject("Camera"));
			camera.AddComponent<Camera>();
			Child(camera, new GameObject("Camera Left")).AddComponent<Camera>();
			Child(camera, new GameObject("Camera Right")).AddComponent<Camera>();
			GameObject canvas = Child(camera, new GameObject("Canvas"));
			GameObject pointer = Child(canvas, GameObject.CreatePrimitive(PrimitiveType.Plane));
			pointer.name = "PlanePointer";
			pointer.layer = LayerMask.NameToLayer("Ignore Raycast");
			pointer.transform.localPosition = new Vector3(0, 0, 3);
			pointer.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);

			GameObject.CreatePrimitive(PrimitiveType.Plane).name = "PlaneBlack";
			new GameObject("Ground");
			new GameObject("WaterProNighttime");
			new GameObject("VideoSource").AddComponent<MediaPlayerCtrl>();
			return cardboard_head.AddComponent<Home>();
		}

		static GameObject Child(GameObject parent, GameObject child)
		{
			child.transform.parent = parent.transform;
			return child;
		}
	}
}
