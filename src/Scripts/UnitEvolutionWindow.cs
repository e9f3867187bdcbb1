/*
 * Shows a unit beside the unit it evolves into and, on confirmation, performs the evolution. Setup
 * builds the evolved unit from the base and fills the three views. The evolution button then
 * deducts six costs, swaps the base unit for the evolved one in play data, saves, and changes
 * scene. A flag blocks repeat clicks until the window is disabled.
 */
using static PlayData;
using UnityEngine;

public class UnitEvolutionWindow : SubWindow
{
	[SerializeField]
	private UnitEvolutionView m_BaseView;

	[SerializeField]
	private UnitEvolutionView m_EvolutionView;

	[SerializeField]
	private UnitEvolutionCostView m_CostView;

	private UnitData m_BaseUnitData;

	private UnitData m_EvolutionUnitData;

	private bool m_IsSceneChange;

	protected override void OnDisable()
	{
		// Clearing the flag here lets the evolution button work again the next time the window is
		// shown.
		this.m_IsSceneChange = false;
		base.OnDisable();
	}

	public void Setup(UnitData unitData)
	{
		this.m_BaseUnitData = unitData;
		Unit unit = App.Instance.FindUnit(this.m_BaseUnitData.BaseUnit.EvolutionID);
		// With no evolution target, the views and evolved data keep whatever they held before.
		if (unit == null)
		{
			return;
		}
		this.m_EvolutionUnitData = new UnitData(unit);
		// The same unique ID keeps the evolved unit's identity as the base unit it replaces.
		this.m_EvolutionUnitData.UniqueID = this.m_BaseUnitData.UniqueID;
		this.m_EvolutionUnitData.CopyStatus(this.m_BaseUnitData);
		this.m_EvolutionUnitData.CopyEquip(this.m_BaseUnitData);
		this.m_CostView.Setup(this.m_BaseUnitData.BaseUnit);
		this.m_BaseView.Setup(UnitEvolutionView.MODE.BASE, this.m_BaseUnitData);
		this.m_EvolutionView.Setup(UnitEvolutionView.MODE.EVOLUTION, this.m_EvolutionUnitData);
	}

	public void OnClickBackButton()
	{
		Window.FindWindow<UnitListWindow>().Show();
		this.Hide();
	}

	public void OnClickEvolutionButtonEvent()
	{
		// Stops a second click from deducting costs and replacing the unit twice.
		if (this.m_IsSceneChange)
		{
			return;
		}
		this.m_IsSceneChange = true;
		App.Instance.PlayData.Info.UnitEvolutionCount++;
		App.Instance.PlayData.SaveUserInfoData();
		EvolutionSceneParameter evolutionSceneParameter = new EvolutionSceneParameter();
		evolutionSceneParameter.BaseUnitData = this.m_BaseUnitData;
		evolutionSceneParameter.EvolutionUnitData = this.m_EvolutionUnitData;
		// Copies the first six cost entries into a new array for the scene parameter.
		int[] array = new int[6];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = evolutionSceneParameter.BaseUnitData.BaseUnit.EvolutionCoins[i];
		}
		uint[] array2 = new uint[]
		{
			111u,
			112u,
			113u,
			114u,
			115u,
			116u
		};
		for (int j = 0; j < array.Length; j++)
		{
			// Pairs each ID with the cost at the same index; a cost of 3 becomes ItemIncrease(id,
			// -3, false).
			App.Instance.PlayData.ItemIncrease(array2[j], -array[j], false);
		}
		evolutionSceneParameter.CoinsCount = array;
		App.Instance.PlayData.SaveUserItemData();
		// The base unit is removed before the evolved one is added, and the two share one unique
		// ID.
		App.Instance.PlayData.RemoveUnitData(this.m_BaseUnitData);
		App.Instance.PlayData.AddUnitData(this.m_EvolutionUnitData, true);
		App.Instance.PlayData.SaveUserUnitData();
		App.Instance.PlayData.MissionCheck_UnitEvolution(1);
		SceneManager.Instance.ChangeScene<EvolutionScene>(evolutionSceneParameter, false);
		this.Hide();
	}
}
