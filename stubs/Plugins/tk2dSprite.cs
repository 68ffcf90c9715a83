// Stand-in for the 2D toolkit's sprite (it can't be had here): a sprite id and a colour; nothing is drawn.
public class tk2dSprite : UnityEngine.MonoBehaviour
{
	public int spriteId;
	public UnityEngine.Color color = UnityEngine.Color.white;
}
