/// <summary>
/// ガチャシーンのパラメータクラス
/// </summary>
public class GachaSceneParameter : SceneParameter
{
	/// <summary>
	/// When this is null or empty, GachaScene draws ten random units instead.
	/// </summary>
	public PlayData.UnitData[] Units;
}
