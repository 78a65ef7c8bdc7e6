/*
 * Base types for effects attached to one enemy in a battle. EnemyEffect.Create finds a subclass
 * named EnemyEffect_ plus a given name by reflection, builds it with the battle and enemy, then
 * fills its fields from name/text pairs, substituting the difficulty level into numeric
 * expressions. Each effect renders a title, a secondary text and a tip, and receives battle events
 * through virtual hooks that do nothing unless overridden. EnemyEffectCountable adds a displayed
 * CountNum, and EnemyEffectTurnable counts it down at each player turn end, removing the effect at
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    /// <summary>
    /// Every effect keeps the battle and enemy it was created for; subclasses need a (Battle,
    /// Enemy) constructor because Create passes exactly those two arguments.
    /// </summary>
    public abstract class EnemyEffect : IEffect
    {//effect基础类
        public string Name;
        protected Battle battle;
        protected Enemy enemy;
        public abstract string GetTipDesc();
        public EnemyEffect(Battle battle, Enemy enemy)
        {
            this.battle = battle;
            this.enemy = enemy;
            // Takes the text after the first underscore, so EnemyEffect_临时困难 gives 临时困难, while
            // EnemyEffect_A_B would give only A, and a class name with no underscore throws.
            Name = GetType().Name.Split('_')[1];
        }

        #region IEffect

        /// <summary>
        /// Countable subclasses end up showing CountNum under the name; an empty secondary text
        /// leaves only the white title.
        /// </summary>
        public string GetVisualDesc()
        {
            string mainText = GetTitle();
            string secondaryText = GetSecondaryTitle();
            mainText = Utils.ColorText(mainText, "white");
            if (!string.IsNullOrEmpty(secondaryText))
            {
                secondaryText = Utils.SizeText(secondaryText, 25);
                secondaryText = Utils.ColorText(secondaryText, "white");
                mainText = mainText + "\n" + secondaryText;
            }

            return mainText;
        }

        public string GetTip()
        {
            return "挑战效果：" + GetTipDesc();
        }

        //主要字符文本
        protected virtual string GetTitle()
        {
            return Name;
        }

        //附着词条
        protected virtual string GetSecondaryTitle()
        {
            return "";
        }

        public Color GetBackgroundColor()
        {
            return new Color(1f, 0.41960785f, 0f);
        }

        #endregion

        #region EnemyEffectEvent
        //事件函数
        public virtual async Task OnPlayerTurnPreStart()
        {
        }

        public virtual async Task OnPlayerTurnStart()
        {
        }

        public virtual async Task OnPlayerTurnEnd()
        {
        }

        public virtual async Task OnEnemyTurnStart()
        {
        }

        public virtual async Task OnPlayCard(Card card)
        {
        }

        public virtual async Task OnEnemyTurnEnd()
        {
        }

        public virtual async Task OnEnemySucceed()
        {
        }
        /// <summary>
        /// 触发敌人试图学习知识点的事件接口。
        /// </summary>
        /// <param name="changedNum">传入的参数为试图学习（已经计算过敌人效果的影响后）的知识点数值,如果大于零，说明敌事件中对学习进度有正向影响；如果小于零，说明有负面影响。</param>
        public virtual async Task OnProgressChanged(int changedNum)
        {
        }

        /// <summary>
        /// 每个敌人回合开始时触发的事件接口
        /// </summary>
        public virtual async Task OnAllEnemiesTurnStart()
        {
        }

        /// <summary>
        /// 每个敌人回合结束时触发的事件接口
        /// </summary>
        public virtual async Task OnAllEnemiesTurnEnd()
        {
        }

        #endregion
        #region Apply

        /// <summary>
        /// Hands this effect to enemy.NotifyEffectApplying; the subclasses here await it at the
        /// moment their effect fires.
        /// </summary>
        protected async Task NotifyApplying()
        {
            await enemy.NotifyEffectApplying(this);
        }

        #endregion
        #region Process

        //运用反射读表生成对应类别的实例，并返回该实例
        public static EnemyEffect Create(string effectName, List<(string, string)> paramData, Battle battle, Enemy enemy)
        {
            // Type.GetType with a plain name searches this assembly and the core library, so
            // effectName 临时困难 resolves IL.EnemyEffect_临时困难, and no match throws.
            Type type = Type.GetType("IL.EnemyEffect_" + effectName);
            if (type == null)
            {
                throw new Exception("Cannot find the Type EnemyEffect_" + effectName);
            }

            EnemyEffect enemyEffect = Activator.CreateInstance(type, battle, enemy) as EnemyEffect;
            // Pairs are applied in order, so a repeated field name keeps its last value, and an
            // empty list returns the effect with its declared defaults.
            foreach (var (fieldName, valueText) in paramData)
            {
                // Non-public fields are included, which is how private fields such as num in the
                // subclasses receive data values.
                FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                {
                    throw new Exception("Cannot find the Field in EnemyEffect_" + effectName + ": " + fieldName);
                }

                Type fieldType = field.FieldType;
                // Every occurrence of the text level becomes the difficulty number: with
                // DifficultLevel 3, 2*level+1 becomes 2*3+1 and evaluates to 7 for an int field.
                string expression = valueText.Replace("level", battle.GameData.DifficultLevel.ToString());
                if (fieldType == typeof(int))
                {
                    if (ExpressionEvaluator.Evaluate<int>(expression, out var intValue))
                    {
                        field.SetValue(enemyEffect, intValue);
                    }
                    else
                    {
                        throw new Exception("the field Type " + fieldType.Name + " in EnemyEffect_" + effectName + " cannnot be parsed by " + valueText);
                    }
                }
                else if (fieldType == typeof(float))
                {
                    if (ExpressionEvaluator.Evaluate<float>(expression, out var floatValue))
                    {
                        field.SetValue(enemyEffect, floatValue);
                    }
                    else
                    {
                        throw new Exception("the field Type " + fieldType.Name + " in EnemyEffect_" + effectName + " cannnot be parsed by " + valueText);
                    }
                }
                else if (fieldType == typeof(string))
                {
                    // Strings take the trimmed original text, so level is not substituted here.
                    field.SetValue(enemyEffect, valueText.Trim());
                }
                else
                {
                    if (fieldType != typeof(bool))
                    {
                        throw new Exception("the field Type " + fieldType.Name + " in EnemyEffect_" + effectName + " is not supported.");
                    }

                    // Bools are parsed from the raw text, also without level substitution; int,
                    // float, string and bool are the only field types accepted.
                    if (bool.TryParse(valueText, out var boolValue))
                    {
                        field.SetValue(enemyEffect, boolValue);
                    }
                    else
                    {
                        throw new Exception("the field Type " + fieldType.Name + " in EnemyEffect_" + effectName + " cannnot be parsed by " + valueText);
                    }
                }
            }

            return enemyEffect;
        }

        #endregion


    }

    public abstract class EnemyEffectCountable : EnemyEffect
    {
        public int CountNum;

        public EnemyEffectCountable(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        protected override string GetSecondaryTitle()
        {
            return CountNum.ToString();
        }
    }

    public abstract class EnemyEffectTurnable : EnemyEffectCountable
    {

        /// <summary>
        /// 回合数的类型，每个玩家回合结束时CountNum减少1，减少到0时自动移除。
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="enemy"></param>
        public EnemyEffectTurnable(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        /// <summary>
        /// With CountNum 2 the effect survives one player turn end and is removed at the second;
        /// starting at 0, it is removed at the first.
        /// </summary>
        public override async Task OnPlayerTurnEnd()
        {
            CountNum--;
            if (CountNum <= 0)
            {
                enemy.RemoveEnemyEffect(this);
            }
        }
    }
}
