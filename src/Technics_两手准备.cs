/*
 * When an effect whose Name matches the checked string is added, adds the same count of
 * Effect_不厌其烦, reading the added effect as an EffectTurnable.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_两手准备 : Technics
    {
        public override async Task OnAddEffect(Effect effect)
        {
            if (effect.Name == "快速学习")
            {
                EffectTurnable quickStudy = effect as EffectTurnable;
                await NotifyApplying();
                await CurBattle.EffectManager.AddCountableEffect<Effect_不厌其烦>(quickStudy.CountNum);
            }
        }
    }
}
