/*
 * Tags a grid cell with a color (None by default) and its integer grid coordinates.
 */
using UnityEngine;

public class BlockItem : MonoBehaviour
{
	public enum ColorType
	{
		Color_0,
		Color_1,
		Color_2,
		Color_3,
		Color_4,
		Color_5,
		Color_6,
		Color_7,
		Color_8,
		None,
    }

	public ColorType colorType = ColorType.None;

	public int posX;
	public int posY;
}
