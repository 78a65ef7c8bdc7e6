/*
 * Base class for battle effects. It holds the battle, derives a display name from the class name,
 * and supplies empty default hooks for battle events. Turn aging goes through OnOneTurnEnd, which
 * Good effects run at player pre-turn-start and Bad effects at player turn end. Subclasses
 * override OnOneTurnEnd to count down or remove themselves. NotifyApplying and NotifyChanged
 * forward to battle.EffectManager.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public abstract class Effect : IEffect
    {
        public string Name;
        protected Battle battle;
        public abstract EffectType EffectType { get; }

        public abstract string GetTipDesc();

        public Effect(Battle battle)
        {
            this.battle = battle;
            // Takes the text after the first underscore, so Effect_A_B gets Name "A"; a class name
            // without "_" makes index 1 throw.
            Name = GetType().Name.Split('_')[1];
        }

        public Color GetBackgroundColor()
        {
            // Good effects get the fixed hex colour 7DF5FD at full alpha; every other type gets
            // red.
            if (EffectType == EffectType.Good)
                return new Color(0x7d/255f,0xf5/255f,0xfd/255f,0xff/255f);
            return Color.red;
        }

        public string GetVisualDesc()
        {
            string title = GetTitle();
            string secondaryTitle = GetSecondaryTitle();
            // Bad effects draw both lines in white; other types keep the title's colour and draw
            // the secondary line in red. In both cases the secondary line is sized to 25 and
            // appended only when it is non-empty.
            if (EffectType == EffectType.Bad)
            {
                title = Utils.ColorText(title, "white");
                if (!string.IsNullOrEmpty(secondaryTitle))
                {
                    secondaryTitle = Utils.SizeText(secondaryTitle, 25);
                    secondaryTitle = Utils.ColorText(secondaryTitle, "white");
                    title = title + "\n" + secondaryTitle;
                }

                return title;
            }
            else
            {
                if (!string.IsNullOrEmpty(secondaryTitle))
                {
                    secondaryTitle = Utils.SizeText(secondaryTitle, 25);
                    secondaryTitle = Utils.ColorText(secondaryTitle, "red");
                    title = title + "\n" + secondaryTitle;
                }

                return title;
            }
        }

        protected virtual string GetTitle()
        {
            return Name;
        }

        protected virtual string GetSecondaryTitle()
        {
            return "";
        }

        public string GetTip()
        {
            // Any type other than Good gets the second prefix.
            return (EffectType == EffectType.Good ? "效果：" : "负面效果：") + $"{GetTipDesc()}";
        }

        /// <summary>
        /// An override that does not call base stops a Good effect from aging at this point.
        /// </summary>
        public virtual async Task OnPlayerTurnPreStart()
        {
            if (EffectType == EffectType.Good)
                await OnOneTurnEnd();
        }

        public virtual async Task OnPlayerTurnStart()
        {

        }

        public virtual async Task OnPlayerTurnEnd()
        {
            if (EffectType == EffectType.Bad)
                await OnOneTurnEnd();
        }

        public virtual async Task OnEnemyTurnStart()
        {
        }

        public virtual async Task OnPlayCard(Card card)
        {
        }

        public virtual async Task OnPlayCardEnd(Card card)
        {
        }

        public virtual async Task OnEnemyTurnEnd()
        {
        }

        public virtual async Task OnPatienceChanged(int changedNum, object from)
        {

        }

        //返回是否已经处理了之后的下降，返回被改变之后的下降值
        public virtual async Task<(bool, int)> OnPatienceDown(int downNum)
        {
            // By default the drop is left unhandled and unchanged: downNum 5 gives (false, 5).
            return (false, downNum);
        }

        protected virtual async Task OnOneTurnEnd()
        {
        }

        public virtual async Task OnCreate()
        {
        }

        public virtual async Task OnDrawCard(Card card)
        {
        }

        protected async Task NotifyApplying()
        {
            await battle.EffectManager.NotifyEffectApplying(this);
        }

        protected async Task NotifyChanged()
        {
            await battle.EffectManager.NotifyEffectChanged(this);
        }
    }
}
