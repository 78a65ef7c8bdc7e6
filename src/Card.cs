/*
 * Holds a card's data and its list of functions, and keeps each function's links to the card and
 * the battle in step. Save writes each function with its full type name under "$Type" so Load can
 * rebuild it by reflection. Clone copies the card and clones each function on its own. Throw and
 * turn-end hooks run the functions one after another in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IL {
	public class Card : ISaveLoad {
		public string Name;

		public int NeedEnergy;
		public bool ConsumeAllEnergy;

		public CardCategory Category;

		public bool NeedEnergyHasChanged;

		public bool IsUpgradedCard = false;


		public List<CardFunction> Functions = new();
		public int Frequency;
		private Battle battle;

		public Enemy TargetEnemy;

		public Battle CurBattle {
			get => battle;
			set {
				// Only a change of battle is pushed to the functions; setting the same battle
				// again does nothing.
				if (battle != value) {
					foreach (var f in Functions) {
						f.CurBattle = value;
					}

					battle = value;
				}
			}
		}

		public bool CanUpgrade {
			get {
				// An upgraded card never upgrades again; otherwise it can when the card lister
				// knows an upgraded card of this name.
				if (IsUpgradedCard) {
					return false;
				}

				return GameManager.Ins.CardLister.GetUpgradedCard(Name) != null;
			}
		}

		public void Save(LitJson.JsonData data) {
			data["Name"] = Name;
			data["NeedEnergy"] = NeedEnergy;
			data["ConsumeAllEnergy"] = ConsumeAllEnergy;
			data["Functions"] = LitJson.JsonData.NewArray();
			foreach (CardFunction f in this.Functions) {
				LitJson.JsonData fnData = new LitJson.JsonData();
				// The full type name lets Load recreate the exact function class.
				fnData["$Type"] = f.GetType().FullName;
				f.Save(fnData);
				data["Functions"].Add(fnData);
			}

			data["CardCategory"] = Category.ToString();
			data["NeedEnergyHasChanged"] = NeedEnergyHasChanged;
			data["IsUpgradedCard"] = IsUpgradedCard;
			data["Frequency"] = Frequency;
		}

		public void Load(LitJson.JsonData data) {
			// Every key written by Save must be present, since each one is read and cast directly.
			Name = (string)data["Name"];
			NeedEnergy = (int)data["NeedEnergy"];
			ConsumeAllEnergy = (bool)data["ConsumeAllEnergy"];
			Functions = new List<CardFunction>();
			foreach (LitJson.JsonData fnData in data["Functions"]) {
				CardFunction fn = System.Activator.CreateInstance(System.Type.GetType((string)fnData["$Type"])) as CardFunction;
				fn.Load(fnData);
				fn.Card = this;
				Functions.Add(fn);
			}

			// The category is stored by name and parsed back into the enum.
			this.Category = (CardCategory)System.Enum.Parse(typeof(CardCategory), (string)data["CardCategory"]);
			NeedEnergyHasChanged = (bool)data["NeedEnergyHasChanged"];
			IsUpgradedCard = (bool)data["IsUpgradedCard"];
			Frequency = (int)data["Frequency"];
		}

		public T GetFunction<T>() where T : CardFunction {
			return Functions.OfType<T>().FirstOrDefault();
		}

		public void AddFunction(CardFunction f) {
			Functions.Add(f);
			f.Card = this;
		}

		public Card Clone() {
			Card copy = new();
			copy.Name = this.Name;
			copy.NeedEnergy = this.NeedEnergy;
			copy.ConsumeAllEnergy = this.ConsumeAllEnergy;
			copy.NeedEnergyHasChanged = this.NeedEnergyHasChanged;
			copy.IsUpgradedCard = this.IsUpgradedCard;
			copy.Frequency = this.Frequency;
			copy.Functions = new List<CardFunction>();
			copy.Category = this.Category;
			// The target enemy is shared by reference, not cloned.
			copy.TargetEnemy = this.TargetEnemy;

			foreach (CardFunction f in this.Functions) {
				// AddFunction points each cloned function at the copy rather than at this card.
				copy.AddFunction(f.Clone());
			}

			// Set last, after the functions exist, so the setter passes the battle on to them.
			copy.CurBattle = this.battle;

			return copy;
		}

		public async Task OnThrow() {
			foreach (CardFunction cardFunction in Functions) {
				await cardFunction.OnThrow();
			}
		}

		public async Task OnTurnEnd() {
			foreach (CardFunction cardFunction in Functions) {
				await cardFunction.OnTurnEnd();
			}
		}
	}
}
