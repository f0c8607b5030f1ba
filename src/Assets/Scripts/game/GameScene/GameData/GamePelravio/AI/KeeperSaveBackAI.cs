/*
 * Reuses the keeper jump-back behaviour and only sets the saveBack animation name before base
 * setup runs.
 */
using UnityEngine;

class KeeperSaveBackAI : KeeperJumpBackAI
{
	protected override void Start()
	{
		aniName = "saveBack";

		base.Start();
	}
}
