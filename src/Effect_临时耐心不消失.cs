namespace IL
{
    /// <summary>
    /// Turn-counted good effect that keeps 临时耐心 from expiring; shown as 保持耐心.
    /// </summary>
    public class Effect_临时耐心不消失 : EffectTurnable
    {
        public Effect_临时耐心不消失(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Good;

        protected override string GetTitle()
        {
            return "保持耐心";
        }

        public override string GetTipDesc()
        {
            return $"下{CountNum}个回合，临时耐心不消失";
        }

        /// <summary>
        /// Ages at the turn start rather than before it, so 临时耐心 still finds it when it would
        /// expire.
        /// </summary>
        public override async System.Threading.Tasks.Task OnPlayerTurnPreStart()
        {
        }

        public override async System.Threading.Tasks.Task OnPlayerTurnStart()
        {
            await OnOneTurnEnd();
        }
    }
}
