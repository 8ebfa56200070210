// Part of the headless stand-in of the Unity engine: Gizmos (editor drawing; inert here).
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
