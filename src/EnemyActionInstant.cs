/*
 * Abstract base for actions that adds nothing beyond EnemyAction itself.
 */
using UnityEngine;

namespace IL
{
	public abstract class EnemyActionInstant : EnemyAction
	{
	}
}
