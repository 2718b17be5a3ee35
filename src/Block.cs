/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using UniRx;

public class Block : MonoBehaviour
{
    
}
