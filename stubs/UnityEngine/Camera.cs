// Stand-in for Unity 4's UnityEngine.Camera (the engine can't be had here): a perspective projection
// used to place GUI points and cast pointer rays; nothing is rendered.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam && cam.enabled && go.tag == "MainCamera") return cam;
				}
				return null;
			}
		}

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * HalfHeight * Aspect) + 1f) * 0.5f * Screen.width, (p.y / (p.z * HalfHeight) + 1f) * 0.5f * Screen.height, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = new Vector3((2f * position.x / Screen.width - 1f) * HalfHeight * Aspect, (2f * position.y / Screen.height - 1f) * HalfHeight, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
