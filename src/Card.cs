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

		/// <summary>
		/// Setting the battle pushes it to every function, so functions added later need it set
		/// separately.
		/// </summary>
		public Battle CurBattle {
			get => battle;
			set {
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
				if (IsUpgradedCard) {
					return false;
				}

				return GameManager.Ins.CardLister.GetUpgradedCard(Name) != null;
			}
		}

		/// <summary>
		/// Functions are written with their full type name under "$Type" so Load can recreate them
		/// by reflection. TargetEnemy and the battle are not saved.
		/// </summary>
		public void Save(LitJson.JsonData data) {
			data["Name"] = Name;
			data["NeedEnergy"] = NeedEnergy;
			data["ConsumeAllEnergy"] = ConsumeAllEnergy;
			data["Functions"] = LitJson.JsonData.NewArray();
			foreach (CardFunction f in this.Functions) {
				LitJson.JsonData d = new LitJson.JsonData();
				d["$Type"] = f.GetType().FullName;
				f.Save(d);
				data["Functions"].Add(d);
			}

			data["CardCategory"] = Category.ToString();
			data["NeedEnergyHasChanged"] = NeedEnergyHasChanged;
			data["IsUpgradedCard"] = IsUpgradedCard;
			data["Frequency"] = Frequency;
		}

		public void Load(LitJson.JsonData data) {
			Name = (string)data["Name"];
			NeedEnergy = (int)data["NeedEnergy"];
			ConsumeAllEnergy = (bool)data["ConsumeAllEnergy"];
			Functions = new List<CardFunction>();
			foreach (LitJson.JsonData item in data["Functions"]) {
				// The loaded functions have no CurBattle until CurBattle is set on the card.
				CardFunction d = System.Activator.CreateInstance(System.Type.GetType((string)item["$Type"])) as CardFunction;
				d.Load(item);
				d.Card = this;
				Functions.Add(d);
			}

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

		/// <summary>
		/// Functions are cloned one by one and re-parented to the new card, while TargetEnemy is
		/// shared with the original. CurBattle is assigned last so that the loop reaches the cloned
		/// functions.
		/// </summary>
		public Card Clone() {
			Card newItem = new();
			newItem.Name = this.Name;
			newItem.NeedEnergy = this.NeedEnergy;
			newItem.ConsumeAllEnergy = this.ConsumeAllEnergy;
			newItem.NeedEnergyHasChanged = this.NeedEnergyHasChanged;
			newItem.IsUpgradedCard = this.IsUpgradedCard;
			newItem.Frequency = this.Frequency;
			newItem.Functions = new List<CardFunction>();
			newItem.Category = this.Category;
			newItem.TargetEnemy = this.TargetEnemy;

			foreach (CardFunction f in this.Functions) {
				newItem.AddFunction(f.Clone());
			}

			newItem.CurBattle = this.battle;

			return newItem;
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
