/*
 * Trades a fixed 10 patience for money that shrinks with difficulty and grows with the layer's
 * position in its section.
 */
namespace IL
{
	/// <summary>
	/// 去兼职
	/// </summary>
	public class ChoiceNode_去兼职 : ChoiceNodeView
	{
		int reducePatience => 10;
		/// <summary>
		/// The float result is truncated to int before OnObtainMoney: normal difficulty 0 at layer
		/// 3 of 6 gives 50 × 1 × (1 + 0.5/3) ≈ 58.3, so 58.
		/// </summary>
		int addMoney => GameUtils.OnObtainMoney( (int)( 50f * ( 1 - GameData.DifficultLevelNormal / 2f ) * ( 1 + (float)GameData.CurLayerIndex / GameData.LayerCountInSection / 3 ) ) );


		protected override string Content => $"耐心-{reducePatience},金钱+{addMoney}";
		protected override string FirstButtonText => "兼职";

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			int patienceChange = -reducePatience;
			GameData.AddPatience( patienceChange );
			GameData.AddMoney( addMoney );
			Main.ShowAddPatienceTip( patienceChange );
			await EnterNextLevel();
		}
	}

}
