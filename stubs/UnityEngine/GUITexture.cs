// Stand-in for Unity 4's UnityEngine.GUITexture (the engine can't be had here): a screen rectangle from
// the object's position and scale (0..1 of the screen) and the pixel inset; nothing is drawn.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float x = (p.x - s.x * 0.5f) * Screen.width + pixelInset.x, y = (p.y - s.y * 0.5f) * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x <= x + s.x * Screen.width + pixelInset.width
				&& screenPosition.y >= y && screenPosition.y <= y + s.y * Screen.height + pixelInset.height;
		}
	}
}
