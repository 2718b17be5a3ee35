/*
 * Stores a unit's color type; SetColor picks one of the four colors at random.
 */
using UnityEngine;

public class UnitColorSetting : MonoBehaviour
{
    public enum ColorType
    {
        Blue,
        Green, 
        Red,
        Yellow
    };

    public ColorType currentColorType;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void SetColor()
    {
        // The integer Range excludes 4, so the values 0 to 3 map to Blue through Yellow; adding a
        // color also requires raising this bound.
        int value = Random.Range(0, 4);
        currentColorType = (ColorType)value;
    }
}
