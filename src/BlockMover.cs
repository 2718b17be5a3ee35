/*
 * Singleton with only a protected constructor and no members of its own.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using UniRx;

public class BlockMover : Singleton<BlockMover>
{
	protected BlockMover() { }
}
