/*
 * Base class for enemy actions, plus a reflection factory that builds them from config. Create
 * resolves the type IL.EnemyAction_<name> and instantiates it with a parameterless constructor. It
 * then assigns each (field, value) pair to a public or non-public instance field of that name,
 * parsing the value by the field's type. Any unknown type, field, unparsable value or unsupported
 * field type throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public abstract class EnemyAction
	{
		public Battle CurBattle;
		public Enemy CurEnemy;
		public abstract string ActionDesc();
		public abstract string ResultDesc();
		public abstract Task Apply();

		/// <summary>
		/// Read by Enemy.SwitchToNextAction: after the first pass through the list, actions with
		/// false here are skipped.
		/// </summary>
		public bool isLoop = true;

		public static EnemyAction Create(string actionName, IEnumerable<(string, string)> paramData, int gameDifficultyLevel)
		{
			Type type = Type.GetType("IL.EnemyAction_" + actionName);
			if (type == null)
			{
				throw new Exception("Cannot find EnemyAction_" + actionName);
			}

			var enemyAction = Activator.CreateInstance(type) as EnemyAction;
			if (enemyAction == null)
			{
				throw new Exception("Cannot Create EnemyAction_" + actionName);
			}

			foreach (var (fieldName, paramValue) in paramData)
			{
				// Non-public fields are included, so the modifier-less int fields of the action
				// classes can be set from config.
				var fieldInfo = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (fieldInfo == null)
				{
					throw new Exception("Cannot find the Field in EnemyAction_" + actionName + ": " + fieldName);
				}

				var fieldType = fieldInfo.FieldType;

				// For int and float fields, every "level" becomes the difficulty number; for
				// example, "3+level" at level 2 evaluates to 5. String and bool fields use the raw
				// value instead, with strings trimmed.
				string paramStr = paramValue.Replace("level", gameDifficultyLevel.ToString());
				if (fieldType == typeof(int))
				{
					int intParam;
					if (ExpressionEvaluator.Evaluate(paramStr, out intParam))
					{
						fieldInfo.SetValue(enemyAction, intParam);
					}
					else
					{
						throw new Exception($"the field Type {fieldType.Name} in EnemyAction_{actionName} cannnot be parsed by {paramValue}");
					}
				}
				else if (fieldType == typeof(float))
				{
					float floatParam;
					if (ExpressionEvaluator.Evaluate(paramStr, out floatParam))
					{
						fieldInfo.SetValue(enemyAction, floatParam);
					}
					else
					{
						throw new Exception($"the field Type {fieldType.Name} in EnemyAction_{actionName} cannnot be parsed by {paramValue}");
					}
				}
				else if (fieldType == typeof(string))
				{
					fieldInfo.SetValue(enemyAction, paramValue.Trim());
				}
				else if (fieldType == typeof(bool))
				{
					bool boolParam;
					if (bool.TryParse(paramValue, out boolParam))
					{
						fieldInfo.SetValue(enemyAction, boolParam);
					}
					else
					{
						throw new Exception($"the field Type {fieldType.Name} in EnemyAction_{actionName} cannnot be parsed by {paramValue}");
					}
				}
				else
				{
					throw new Exception($"the field Type {fieldType.Name} in EnemyAction_{actionName} is not supported.");
				}
			}
			return enemyAction;
		}
	}
}
