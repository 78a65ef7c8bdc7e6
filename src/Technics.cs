/*
 * Base class for passive techniques. The constructor takes Name from the type name after the
 * underscore and loads the matching TechnicsDef, which supplies Desc and Frequency. Subclasses
 * override async hooks that by default do nothing, or, for the two interception hooks, return
 * false with the input unchanged. Subclasses announce themselves through NotifyApplying, which
 * forwards to TechnicsManager.NotifyApply, so TechnicsManager and CurBattle must be assigned
 * before any hook runs.
 */
using System.Threading.Tasks;
using System;

namespace IL
{
    public abstract class Technics
    {
        public TechnicsDef Def;

        public Battle CurBattle;

        public TechnicsManager TechnicsManager;

        public string Name { get; set; }

        public string Desc { get => Def.Desc; }

        public int Frequency { get => Def.Frequency; }

        public virtual string NumberText() => "";

        public Technics()
        {
            // For Technics_全力抵抗 this yields the text after the first underscore. A type name with
            // no underscore would throw IndexOutOfRangeException.
            Name = GetType().Name.Split('_')[1];
            Def = GameManager.Ins.TechnicsDefLister.GetTechnicsDef(Name);
        }

        //注册仅在创建时执行，一些属性可以在这里修改
        public virtual async Task OnCreate() { }

        //对战开始时
        public virtual async Task OnBattleStart() { }

        //对战结束时
        public virtual async Task OnBattleEnd() { }

        //玩家第一个回合开始时，在回合开始前执行
        public virtual async Task OnFirstTurnStart() { }

        //每个回合开始时，在回合开始前执行
        public virtual async Task OnTurnStart() { }

        //每个回合结束时，在回合结束之前执行
        public virtual async Task OnTurnEnd() { }

        //当效果被添加时
        public virtual async Task OnAddEffect(Effect effect) { }

        //当耐心值变化时
        public virtual async Task OnPatienceChanged(int changedNum) { }

        //当打出牌时
        public virtual async Task OnPlayCard(Card card) { }

        //当弃牌时
        public virtual async Task OnThrowCard(Card card) { }

        //当洗牌时
        public virtual async Task OnShuffleCards() { }

        //当耐心值降低时
        public virtual async Task<(bool preventPatienceDown, int downNum)> OnPatienceDown(int downNum) => (false, downNum);

        //当加临时耐心时
        public virtual async Task<(bool addValid, int addNum)> OnAddTempPatience(int addNum) => (false, addNum);

        protected async Task NotifyApplying()
        {
            await TechnicsManager.NotifyApply(this);
        }
    }
}
