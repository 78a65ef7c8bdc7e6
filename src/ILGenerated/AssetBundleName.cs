/*
 * Holds constant asset bundle file names, some under folder paths such as prefabs/stages, so code
 * uses these names instead of repeated string literals.
 */
namespace ILGenerated
{
	public class AssetBundleName
	{
		public const string ROOT_ASSETS = "root_assets.ab";
		public const string AUDIOS = "audios.ab";
		public const string PREFABS = "prefabs.ab";
		public const string PREFABS_PANELS = "prefabs/panels.ab";
		public const string PREFABS_STAGES = "prefabs/stages.ab";
		public const string PREFABS_WINS = "prefabs/wins.ab";
		public const string PREFABS_STAGES_GAMESTAGE = "prefabs/stages/gamestage.ab";

	}
}
