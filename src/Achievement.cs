/*
 * Defines achievements that each compare one game record or user-data count against a fixed
 * threshold and persist their state as JSON. Each concrete class's name after the underscore is a
 * key into the achievement lister, which gives the display name, and that name in turn keys the
 * description text. Callers run Check repeatedly; once CheckIfAchieved returns true the flag stays
 * set and the test is not run again. Save and Load write and read the name and flag, and the
 * study-progress classes also store a running TotalNum.
 */
using System;
using System.Linq;
using SelroVan;
using UnityEngine;

namespace IL
{
    /// <summary>
    /// Subclasses supply only the threshold test; naming, the achieved flag and persistence live
    /// here.
    /// </summary>
    public abstract class Achievement : ISaveLoad
    {
        public bool IsAchieved;
        public string Name { get; private set; }
        public virtual string Desc
        {
            get
            {
                // Name must be a key of the lister's description table, so a name replaced by Load
                // must still match an entry there.
                return GameManager.Ins.AchievementLister.Achievements[Name];
            }
        }
        public Achievement()
        {
            // For a class named Achievement_富翁2, Split('_')[1] yields "富翁2", which must be a key
            // of TypeName2Name. Every subclass name therefore needs an underscore before its key
            // and no second underscore inside the key.
            string type = this.GetType().Name.Split('_')[1];
            Name = GameManager.Ins.AchievementLister.TypeName2Name[type];
        }
        public void Check()
        {
            // Once the flag is true the test is skipped, so subclasses that update TotalNum inside
            // their test stop updating it after they are achieved.
            if (!IsAchieved)
            {
                IsAchieved = CheckIfAchieved();
            }
        }
        protected abstract bool CheckIfAchieved();
        public virtual void Save(LitJson.JsonData data)
        {
            data["Name"] = Name;
            data["IsAchieved"] = IsAchieved;
        }
        public virtual void Load(LitJson.JsonData data)
        {
            // Both "IsAchieved" and "Name" must be present in the saved item.
            IsAchieved = (bool)data["IsAchieved"];

            string trueName = (string)data["Name"];
            // A mismatch only logs a warning; the saved name then replaces the one from the
            // constructor, and Desc uses it from then on.
            if (Name != trueName)
            {
                Debug.LogWarning("the Achievement " + Name + " shouldn't be different from The Name " + trueName + " which is from the save");
            }
            Name = trueName;
        }
    }

    public class Achievement_兴趣浓厚 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            // The 兴趣浓厚 and 兴趣浓厚2 tiers read the same record with thresholds 100 and 200, so one
            // high value can unlock both in the same pass.
            return GameManager.Ins.GameData.GameRecordManager.HighestInterestInOneBattle >= 100;
        }
    }
    /// <summary>
    /// 兴趣浓厚2
    /// </summary>
    public class Achievement_兴趣浓厚2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestInterestInOneBattle >= 200;
        }
    }
    /// <summary>
    /// 勤奋好学
    /// </summary>
    public class Achievement_勤奋好学 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.CompleteChallengeCount >= 10;
        }
    }
    /// <summary>
    /// 勤奋好学2
    /// </summary>
    public class Achievement_勤奋好学2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.CompleteChallengeCount >= 20;
        }
    }
    /// <summary>
    /// 勤奋好学3
    /// </summary>
    public class Achievement_勤奋好学3 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.CompleteChallengeCount >= 30;
        }
    }
    /// <summary>
    /// 升级
    /// </summary>
    public class Achievement_升级 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.UpgradeCardCount >= 10;
        }
    }
    /// <summary>
    /// 升级2
    /// </summary>
    public class Achievement_升级2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.UpgradeCardCount >= 15;
        }
    }
    /// <summary>
    /// 卡牌收藏家
    /// </summary>
    public class Achievement_卡牌收藏家 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            // Counts the entries whose value is true, i.e. unlocked base cards; upgraded cards are
            // not keys of this dictionary.
            return GameManager.Ins.UserData.AllUnlockAndLockCards.Sum((kv) => kv.Value ? 1 : 0) >= 60;
        }
    }
    /// <summary>
    /// 卡牌收藏家2
    /// </summary>
    public class Achievement_卡牌收藏家2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.UserData.AllUnlockAndLockCards.Sum((kv) => kv.Value ? 1 : 0) >= 75;
        }
    }
    /// <summary>
    /// 卡牌收藏家3
    /// </summary>
    public class Achievement_卡牌收藏家3 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            // All returns true on an empty dictionary, so with no cards listed this tier counts as
            // achieved.
            return GameManager.Ins.UserData.AllUnlockAndLockCards.All((kv) => kv.Value == true);
        }
    }
    /// <summary>
    /// 天生资质
    /// </summary>
    public class Achievement_天生资质 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestPerceptionInOneBattle >= 50;
        }
    }
    /// <summary>
    /// 天生资质2
    /// </summary>
    public class Achievement_天生资质2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestPerceptionInOneBattle >= 100;
        }
    }
    /// <summary>
    /// 好学不倦
    /// </summary>
    public class Achievement_好学不倦 : Achievement
    {
        /// <summary>
        /// Highest study progress seen so far, capped at the target and saved, so it does not fall
        /// when the live record is lower.
        /// </summary>
        public int TotalNum;

        public override string Desc
        {
            get
            {
                // The lister's description is a format string; its {0} placeholder receives
                // TotalNum.
                return string.Format(base.Desc, TotalNum);
            }
        }
        protected override bool CheckIfAchieved()
        {
            // Max keeps the best value seen and Min caps it at the target. With TotalNum 300 and a
            // record of 250, the result stays 300; with a record of 1200, it becomes 1000 and the
            // test passes.
            TotalNum = Math.Min(1000, Math.Max(TotalNum, GameManager.Ins.GameData.GameRecordManager.TotalStudyProgress));
            return TotalNum >= 1000;
        }
        public override void Save(LitJson.JsonData data)
        {
            base.Save(data);
            data["TotalNum"] = TotalNum;
        }

        public override void Load(LitJson.JsonData data)
        {
            base.Load(data);
            // Saves must contain "TotalNum" for this class, because the base Load does not supply
            // it.
            TotalNum = (int)data["TotalNum"];
        }
    }
    /// <summary>
    /// 好学不倦2
    /// </summary>
    public class Achievement_好学不倦2 : Achievement
    {
        public int TotalNum;

        public override string Desc
        {
            get
            {
                return string.Format(base.Desc, TotalNum);
            }
        }
        protected override bool CheckIfAchieved()
        {
            // Same running-maximum rule as the first tier, capped at 10000.
            TotalNum = Math.Min(10000, Math.Max(TotalNum, GameManager.Ins.GameData.GameRecordManager.TotalStudyProgress));
            return TotalNum >= 10000;
        }
        public override void Save(LitJson.JsonData data)
        {
            base.Save(data);
            data["TotalNum"] = TotalNum;
        }
        public override void Load(LitJson.JsonData data)
        {
            base.Load(data);
            TotalNum = (int)data["TotalNum"];
        }
    }
    /// <summary>
    /// 好学不倦3
    /// </summary>
    public class Achievement_好学不倦3 : Achievement
    {
        public int TotalNum;

        public override string Desc
        {
            get
            {
                return string.Format(base.Desc, TotalNum);
            }
        }
        protected override bool CheckIfAchieved()
        {
            // Same running-maximum rule, capped at 100000.
            TotalNum = Math.Min(100000, Math.Max(TotalNum, GameManager.Ins.GameData.GameRecordManager.TotalStudyProgress));
            return TotalNum >= 100000;
        }
        public override void Save(LitJson.JsonData data)
        {
            base.Save(data);
            data["TotalNum"] = TotalNum;
        }
        public override void Load(LitJson.JsonData data)
        {
            base.Load(data);
            TotalNum = (int)data["TotalNum"];
        }
    }
    /// <summary>
    /// 富翁
    /// </summary>
    public class Achievement_富翁 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            // The three 富翁 tiers read the same total with thresholds 500, 1000 and 2000.
            return GameManager.Ins.GameData.GameRecordManager.RewardMoneyTotal >= 500;
        }
    }
    /// <summary>
    /// 富翁2
    /// </summary>
    public class Achievement_富翁2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.RewardMoneyTotal >= 1000;
        }
    }
    /// <summary>
    /// 富翁3
    /// </summary>
    public class Achievement_富翁3 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.RewardMoneyTotal >= 2000;
        }
    }
    /// <summary>
    /// 技多不压身
    /// </summary>
    public class Achievement_技多不压身 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            // Counts list entries, so two instances of the same technic type count as two.
            return GameManager.Ins.GameData.TechnicsManager.AllTechnics.Count >= 10;
        }
    }
}
