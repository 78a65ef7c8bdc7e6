/*
 * Abstract action base that adds a protected turn counter, starting at zero, for subclasses to
 * use.
 */
using UnityEngine;

namespace IL
{
	public abstract class EnemyActionContinuous : EnemyAction
	{
		protected int turnCount = 0;
	}
}
