/*
 * Holds the player's technics and forwards battle, turn, card and patience events to each of them
 * in list order, awaiting each one before the next. OnBattleStart subscribes to the battle's card
 * and battle events and OnBattleEnd unsubscribes, so the two must come in pairs. After most
 * dispatches it raises a Changed notice through OnTechnicsChanged; adding, removing and applying
 * raise their own events. Technics are saved by type name and recreated by reflection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// Manager all the Technics
    /// </summary>
    public class TechnicsManager : ISaveLoad
    {
        /// <summary>
        /// Listener for list events; when null, every notification is skipped. If several handlers
        /// are combined, only the last handler's Task is awaited.
        /// </summary>
        public Func<ListItemEventType, Technics, Task> OnTechnicsChanged;

        public List<Technics> AllTechnics { get; private set; }

        /// <summary>
        /// save the technics
        /// </summary>
        public void Save(LitJson.JsonData data)
        {
            data["AllTechnics"] = LitJson.JsonData.NewArray();
            foreach (var t in AllTechnics)
            {
                // Only the full type name is stored, so renaming a technic class stops older saves
                // from loading it.
                data["AllTechnics"].Add(t.GetType().FullName);
            }
        }

        /// <summary>
        /// load all the technics
        /// </summary>
        public void Load(LitJson.JsonData data)
        {
            foreach (LitJson.JsonData jsonData in data["AllTechnics"])
            {
                // Load appends to the existing list and does not call OnCreate, unlike
                // AddTechnics. A saved name that no longer resolves to a type makes the reflection
                // call fail.
                var t = Activator.CreateInstance(Type.GetType((string)jsonData)) as Technics;
                t.TechnicsManager = this;
                AllTechnics.Add(t);
            }
        }

        public TechnicsManager()
        {
            AllTechnics = new List<Technics>();
        }

        private Battle battle;
        private bool isFirstTurn;

        public bool HasTechnics<T>() where T : Technics
        {
            // Matches subclasses of T as well as T itself.
            return AllTechnics.Any(t => t is T);
        }

        public async Task RemoveTechnics(Technics t)
        {
            if (t != null)
            {
                // The Remove notice is sent even when t was not in the list.
                AllTechnics.Remove(t);
                await NotifyEvent(ListItemEventType.Remove, t);
            }
        }

        public T GetTechnics<T>() where T : Technics
        {
            return AllTechnics.OfType<T>().FirstOrDefault();
        }

        public async Task AddTechnics<T>() where T : Technics, new()
        {
            await AddTechnics(new T());
        }

        public async Task AddTechnics(Technics t)
        {
            t.TechnicsManager = this;
            // OnCreate finishes before the technic joins the list, so it receives no events during
            // its own creation; the listener hears of it only after it is added.
            await t.OnCreate();
            AllTechnics.Add(t);
            await NotifyEvent(ListItemEventType.Add, t);
        }

        private async Task NotifyEvent(ListItemEventType eventType, Technics technics)
        {
            if (OnTechnicsChanged != null)
            {
                await OnTechnicsChanged(eventType, technics);
            }
        }

        public async Task NotifyApply(Technics technics)
        {
            await NotifyEvent(ListItemEventType.Apply, technics);
        }

        private async Task NotifyChanged()
        {
            await NotifyEvent(ListItemEventType.Changed, null);
        }

        public async Task AddTechnics(string technicsName)
        {
            // Names are given without the prefix, so a technicsName of "X" resolves to the class
            // IL.Technics_X.
            var type = Type.GetType("IL.Technics_" + technicsName);
            // An unknown name is only logged, and nothing is added.
            if (type is null)
            {
                Debug.LogError("Cannot Find the technics: " + technicsName);
                return;
            }
            await AddTechnics(Activator.CreateInstance(type) as Technics);
        }

        #region Events

        public async Task OnBattleStart(Battle battle)
        {
            // Every technic gets the battle before any OnBattleStart runs, so a start hook can
            // rely on the others already having it.
            foreach (var technics in AllTechnics)
            {
                technics.CurBattle = battle;
            }
            foreach (var technics in AllTechnics)
            {
                await technics.OnBattleStart();
            }

            // The battle is kept so OnBattleEnd can unsubscribe from the same instance; resetting
            // isFirstTurn makes the first-turn hooks fire once per battle.
            this.battle = battle;
            isFirstTurn = true;
            battle.CardManager.AddCardEventCallback(OnCardEvent);
            battle.AddBattleEventCallback(OnBattleEvent);
            // The Changed notice is started here but not awaited.
            NotifyChanged();
        }

        private async Task OnBattleEvent(BattleStatus battleStatus)
        {
            switch (battleStatus)
            {
                case BattleStatus.PlayerStart:
                    await OnTurnStart();
                    break;
                case BattleStatus.PlayerEnd:
                    await OnTurnEnd();
                    break;
                case BattleStatus.BattleEnd:
                    await OnBattleEnd();
                    break;
            }
        }

        private async Task OnCardEvent(CardEvent cardEvent, Card card)
        {
            switch (cardEvent)
            {
                case CardEvent.PlayCard:
                    await OnPlayCard(card);
                    break;
                case CardEvent.ThrowCard:
                    await OnThrowCard(card);
                    break;
                case CardEvent.ShuffleCards:
                    await OnShuffleCards();
                    break;
            }
        }

        public async Task OnBattleEnd()
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnBattleEnd();
            }
            NotifyChanged();
            battle.CardManager.RemoveCardEventCallback(OnCardEvent);
            battle.RemoveBattleEventCallback(OnBattleEvent);
        }

        public async Task OnTurnStart()
        {
            // First-turn hooks run once per battle and before the regular turn-start hooks of that
            // same turn.
            if (isFirstTurn)
            {
                isFirstTurn = false;
                foreach (var technics in AllTechnics)
                {
                    await technics.OnFirstTurnStart();
                }
            }
            foreach (var technics in AllTechnics)
            {
                await technics.OnTurnStart();
            }
            NotifyChanged();
        }

        public async Task OnTurnEnd()
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnTurnEnd();
            }
            NotifyChanged();
        }

        public async Task OnAddEffect(Effect effect)
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnAddEffect(effect);
            }
            NotifyChanged();
        }

        public async Task OnPlayCard(Card card)
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnPlayCard(card);
            }
            NotifyChanged();
        }

        public async Task OnThrowCard(Card card)
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnThrowCard(card);
            }
            NotifyChanged();
        }

        public async Task OnShuffleCards()
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnShuffleCards();
            }
            NotifyChanged();
        }

        public async Task<int> OnPatienceDown(int downNum)
        {
            foreach (var technics in AllTechnics)
            {
                // The first technic that reports itself enabled decides the value and the rest are
                // skipped. With downNum 5, if the first returns (false, x) and the second (true,
                // 2), the result is 2. On that early return no Changed notice is sent.
                var (isEnable, newDownNum) = await technics.OnPatienceDown(downNum);
                if (isEnable)
                {
                    return newDownNum;
                }
            }
            NotifyChanged();
            return downNum;
        }

        public async Task OnPatienceChanged(int changedNum)
        {
            foreach (var technics in AllTechnics)
            {
                await technics.OnPatienceChanged(changedNum);
            }
            NotifyChanged();
        }

        public async Task<int> OnAddTempPatience(int addNum)
        {
            foreach (var technics in AllTechnics)
            {
                // Same first-enabled-wins rule as OnPatienceDown; if none is enabled, addNum is
                // returned unchanged.
                var (isEnable, newAddNum) = await technics.OnAddTempPatience(addNum);
                if (isEnable)
                {
                    return newAddNum;
                }
            }
            NotifyChanged();
            return addNum;
        }

        #endregion
    }
}
