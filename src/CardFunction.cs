/*
 * Base class for card behaviours, which are linked to one card and one battle. Subclasses override
 * Apply, OnThrow or OnTurnEnd and describe themselves through GetDesc. Instances are built from
 * names and string settings by Create, saved and loaded by reflecting over their fields, and
 * copied with a shallow clone. Card calls these hooks on each of its functions in turn.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace IL {
	public abstract class CardFunction : ISaveLoad {
		public Battle CurBattle;

		public Card Card;

		public abstract string GetDesc();

		public virtual async Task<bool> CanPlay() {
			return true;
		}

		public virtual string CannotPlayReason => "";

		public virtual void Save(JsonData data) {
			Type type = this.GetType();
			// Saves every instance field that reflection returns, including public inherited ones.
			// Fields of types other than int, bool, string, float or double are skipped with a
			// warning; this includes the Battle and Card references.
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.FieldType == typeof(int)) {
					data[f.Name] = (int)f.GetValue(this);
				}
				else if (f.FieldType == typeof(bool)) {
					data[f.Name] = (bool)f.GetValue(this);
				}
				else if (f.FieldType == typeof(string)) {
					data[f.Name] = (string)f.GetValue(this);
				}
				else if (f.FieldType == typeof(float)) {
					// A float is stored as a double, and Load converts it back.
					data[f.Name] = (double)(float)f.GetValue(this);
				}
				else if (f.FieldType == typeof(double)) {
					data[f.Name] = (double)f.GetValue(this);
				}
				else {
					Debug.LogWarning($"The Field {f.Name} in {type.FullName} won't be saved,for its type({f.FieldType.FullName}) is not supported.");
				}
			}
		}

		public virtual void Load(JsonData data) {
			Type type = this.GetType();
			// Each supported field must have a matching key in data, since the value is read and
			// cast without a check.
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.FieldType == typeof(int)) {
					f.SetValue(this, (int)data[f.Name]);
				}
				else if (f.FieldType == typeof(bool)) {
					f.SetValue(this, (bool)data[f.Name]);
				}
				else if (f.FieldType == typeof(string)) {
					f.SetValue(this, (string)data[f.Name]);
				}
				else if (f.FieldType == typeof(float)) {
					f.SetValue(this, (float)(double)data[f.Name]);
				}
				else if (f.FieldType == typeof(double)) {
					f.SetValue(this, (double)data[f.Name]);
				}
				else {
					Debug.LogWarning($"The Field {f.Name} in {type.FullName} won't be loaded,for its type({f.FieldType.FullName}) is not supported.");
				}
			}
		}

		public CardFunction Clone() {
			// A shallow copy: the clone still points at the original Card until Card.AddFunction
			// sets it, and subclasses can adjust the copy in OnClone.
			CardFunction cardFunction = this.MemberwiseClone() as CardFunction;
			OnClone(cardFunction);
			return cardFunction;
		}

		public T GetFunction<T>() where T : CardFunction {
			// Needs Card to be set, as AddFunction and Card.Load do.
			return Card.GetFunction<T>();
		}


		// 有些功能运行时会发生变化
		public virtual string GetRuntimeDesc() {
			return GetDesc();
		}

		protected virtual void OnClone(CardFunction f) {
			f.CurBattle = this.CurBattle;
		}

		public virtual async Task Apply() {
		}

		public virtual async Task OnThrow() {
		}

		public virtual async Task OnTurnEnd() {
		}

		/// <param name="paramData">List[字段名,数值]</param>
		/// <exception cref="System.Exception"></exception>
		public static CardFunction Create(string name, IEnumerable<(string, string)> paramData) {
			// Maps a name to a class; for example, "AddEnergy" with the pair ("add", "2") gives a
			// CardFn_AddEnergy whose add field is 2. The class needs a parameterless constructor.
			Type type = Type.GetType("IL.CardFn_" + name);
			if (type == null) {
				throw new System.Exception("Cannot find CardFunction with the name: " + name);
			}

			var fn = Activator.CreateInstance(type) as CardFunction;
			if (fn == null) {
				throw new System.Exception("Cannot Create CardFunction with the name: " + name);
			}

			foreach (var (fieldName, fieldValueStr) in paramData) {
				var field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (field == null) {
					throw new System.Exception("Cannot find the Field in CardFn_" + name + ": " + fieldName);
				}

				var fieldType = field.FieldType;
				// Only int, float and trimmed string fields can be set here, and any other field
				// type throws. Floats are parsed with the invariant culture, so "1.5" works
				// whatever the system locale is.
				if (fieldType == typeof(int)) {
					field.SetValue(fn, int.Parse(fieldValueStr));
				}
				else if (fieldType == typeof(float)) {
					field.SetValue(fn, float.Parse(fieldValueStr, CultureInfo.InvariantCulture));
				}
				else if (fieldType == typeof(string)) {
					field.SetValue(fn, fieldValueStr.Trim());
				}
				else {
					throw new System.Exception("the field Type " + fieldType.Name + " in CardFn_" + name + " is not supported.");
				}
			}

			return fn;
		}
	}
}
