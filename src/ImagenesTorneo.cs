/*
 * Holds only public Sprite fields and arrays, filled in the Unity Inspector and read by other
 * components; it has no methods and needs no call order.
 */
using UnityEngine;

public class ImagenesTorneo : MonoBehaviour
{
	/// <summary>
	/// Array lengths are set only in the Inspector and never checked here, so readers must keep
	/// indexes within bounds.
	/// </summary>
	public Sprite[] anillos;

	public Sprite[] match;

	public Sprite[] matchPath;

	public Sprite[] Reward;

	public Sprite[] path;

	public Sprite path_current;

	public Sprite path_next;

	public Sprite path_won;

	public Sprite match_current;

	public Sprite match_next;

	public Sprite match_lost;

	public Sprite match_won;

	public Sprite packs_gris;

	public Sprite packs_green;

	public Sprite dot_path_current;

	public Sprite dot_path_won;

	public Sprite dot_path_next;
}
