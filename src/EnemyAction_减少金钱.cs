/*
 * Instant enemy action that charges money: Apply passes -num to GameData.AddMoney, and ResultDesc
 * shows the same num.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_减少金钱 : EnemyActionInstant
    {

        private int num;
        
        public override string ActionDesc()
        {
            return "交补课费";
        }

        public override string ResultDesc()
        {
            return $"金钱-{num}";
        }

        public override async Task Apply()
        {
            CurBattle.GameData.AddMoney(-num);
        }

    }
}
