/*
 * Keeps a coin display subscribed to inventory-saved events and passes either the stored inventory
 * at start or each newly saved one to ConfigureForInventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsViewController : UIViewController {

    public Text coinsText;

    Inventory inventory;

	// Use this for initialization
	void Start () {
		base.Start();

        ReloadInventory();

        // OnEnable runs before Start and has already subscribed, so removing first leaves exactly
        // one subscription rather than two.
        PersistenceController.OnInventorySaved -= OnInventorySaved;
        PersistenceController.OnInventorySaved += OnInventorySaved;
	}
	
    void OnEnable () {
        PersistenceController.OnInventorySaved += OnInventorySaved;
    }

    void OnDisable () {
        PersistenceController.OnInventorySaved -= OnInventorySaved;
    }

    public void ReloadInventory () {
        ConfigureForInventory(PersistenceController.Inventory());
    }

    void OnInventorySaved (Inventory inventory) {
        ConfigureForInventory(inventory);
    }

    void ConfigureForInventory (Inventory inventory) {
    }

}
