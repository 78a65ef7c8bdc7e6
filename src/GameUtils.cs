/*
 * Applies the player's technics to rewards as they are gained: an obtained card can be swapped for
 * its upgraded version, and obtained money or a positive patience gain can be zeroed. Callers pass
 * the raw value and use the returned one in its place.
 */
using UnityEngine;
using SelroVan;

namespace IL
{
    public static class GameUtils
    {
        //return the upgraded card name if player has the upgradeTechnics
        public static string OnObtainCard(string cardName)
        {
            // An unknown card name throws, so callers must pass names the card lister knows.
            var card = GameManager.Ins.CardLister.GetCard(cardName);
            if (card == null)
            {
                throw new System.Exception("Unknown Card: " + cardName);
            }
            // Each category has its own technic, and the card must also allow upgrading; if no
            // branch matches, the original name is returned unchanged.
            if (card.Category == CardCategory.能力 && GameManager.Ins.GameData.TechnicsManager.HasTechnics<Technics_能力升级>() && card.CanUpgrade)
            {
                return GameManager.Ins.CardLister.GetUpgradedCard(cardName).Name;
            }
            if (card.Category == CardCategory.学习 && GameManager.Ins.GameData.TechnicsManager.HasTechnics<Technics_学习升级>() && card.CanUpgrade)
            {
                return GameManager.Ins.CardLister.GetUpgradedCard(cardName).Name;
            }
            if (card.Category == CardCategory.技能 && GameManager.Ins.GameData.TechnicsManager.HasTechnics<Technics_技能升级>() && card.CanUpgrade)
            {
                return GameManager.Ins.CardLister.GetUpgradedCard(cardName).Name;
            }
            return cardName;
        }

        public static int OnObtainMoney(int money)
        {
            // Without current game data, money passes through unchanged.
            if (GameManager.Ins.GameData == null)
            {
                return money;
            }
            if (GameManager.Ins.GameData.TechnicsManager.HasTechnics<Technics_提前透支>())
            {
                return 0;
            }
            return money;
        }

        public static int OnAddPatience(int addNum)
        {
            if (GameManager.Ins.GameData == null)
            {
                return addNum;
            }
            // Only gains are blocked: an addNum of 5 becomes 0, while -3 is returned as -3 so
            // losses still apply.
            if (GameManager.Ins.GameData.TechnicsManager.HasTechnics<Technics_无法恢复>() && addNum > 0)
            {
                return 0;
            }
            return addNum;
        }
    }
}
