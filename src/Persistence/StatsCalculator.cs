/*
 * Blends pedestrian saves (20% weight) and item unlocks (80% weight) into one percentage. For
 * example, 50 of 100 saved and 20 of 40 unlocked gives 0.2 × 50 + 0.8 × 50 = 50.
 */
using UnityEngine;

public class StatsCalculator  {

	public static float PercentComplete () {
		int historySaved = PersistenceController.GameSave().HistoryPedestrianSaves().Count;
		int totalPedoSaves = Pedestrian.AllPedos().Count;
		float percentPedosSaved = (100f * historySaved) / totalPedoSaves;
		float percentPedoWeight = 0.2f;
		float percentStuffWeight = 0.8f;


		int itemsUnlocked = PersistenceController.Inventory().unlocks.Count;
		int totalItems = StatueItem.AllItems().Count;
		float percentItemsUnlocks = (100f * itemsUnlocked) / totalItems;

		return (percentPedoWeight * percentPedosSaved) + (percentStuffWeight * percentItemsUnlocks);
	}

}
