/*
 * Holds the EasyFontTextMesh label that Text_DistanceList fills with a distance value.
 */
using UnityEngine;
using PathologicalGames;

public class Text_Distance : MonoBehaviour
{

    public EasyFontTextMesh distanceText;

}
