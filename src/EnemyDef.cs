/*
 * Plain definition data. ProgressMax is an expression string, and each config pairs a type-name
 * suffix with its (field, value) parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IL
{
	public class EnemyDef
	{
		public string Name;
		public string ProgressMax;
		public List<(string, List<(string, string)>)> EnemyActionConfigs;
		public List<(string, List<(string, string)>)> EnemyEffectConfigs;
	}
}
