/*
 * Restores earlier in-app purchases and turns matching product ids into SaveState map unlocks.
 * Start subscribes to the StoreKitManager restore events, plus the AmazonIAPManager
 * purchase-updates event when Global.en_publisher is Amazon, and OnDisable removes the same
 * handlers. RestoreButton shows a status popup with its confirm button hidden and starts the
 * restore. The finished or failed handler then shows the confirm button, and RestoreConfirm hands
 * input back to the table camera.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour {
	
	public SpriteText restoreText;
	public GameObject confirmButton;
	
	void Start() {
		StoreKitManager.restoreTransactionsFailed += StoreKitManager_restoreTransactionsFailed;
		
		StoreKitManager.restoreTransactionsFinished += StoreKitManager_restoreTransactionsFinished;
		
		if(Global.en_publisher == PublisherType.Amazon) {
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		}
	}
	
	private void StoreKitManager_restoreTransactionsFinished() {
		confirmButton.SetActiveRecursively(true);
		restoreText.Text = SaveState.txt["attemptRestoreSuccess"];
		
		// Each saved transaction's product id sets its map flag; ids not listed are ignored, and
		// flags are only ever set, never cleared.
		foreach(StoreKitTransaction transaction in StoreKitBinding.getAllSavedTransactions()) {
			switch(transaction.productIdentifier) {
			case "burningsandsmap": SaveState.CaravanBurningSands = true; break;
			case "frostwindmap": SaveState.CaravanFrostWind = true; break;
			case "titanspine": SaveState.CaravanTitanSpine = true; break;
			case "dragonholdmap": SaveState.CaravanDragonHold = true; break;
			case "hellbogmap": SaveState.CaravanHellBog = true; break;
			case "kingtombmap": SaveState.CaravanKingTomb = true; break;
			case "krakenreachmap": SaveState.CaravanKrakenReach = true; break;
			case "havenwoodmap": SaveState.CaravanHavenWood = true; break;
			// The bundle id unlocks all eight maps and also sets CaravanAllMaps.
			case "westkingdom": 
				SaveState.CaravanBurningSands = true;
				SaveState.CaravanFrostWind = true;
				SaveState.CaravanTitanSpine = true;
				SaveState.CaravanHavenWood = true;
				SaveState.CaravanHellBog = true;
				SaveState.CaravanDragonHold = true;
				SaveState.CaravanKrakenReach = true;
				SaveState.CaravanKingTomb = true;
				SaveState.CaravanAllMaps = true;
				break;
			}
		}
	}
	
	private void StoreKitManager_restoreTransactionsFailed(string obj) {
		// The failure text goes through LoadScreen.WordWrap with width 30, and the confirm button
		// appears so the popup can be closed.
		restoreText.Text = LoadScreen.WordWrap(obj, 30);
		confirmButton.SetActiveRecursively(true);
	}
	
	
	void OnDisable() {
		StoreKitManager.restoreTransactionsFailed -= StoreKitManager_restoreTransactionsFailed;		
		StoreKitManager.restoreTransactionsFinished -= StoreKitManager_restoreTransactionsFinished;
		if(Global.en_publisher == PublisherType.Amazon) {
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		}
	}
	
	
	
	private void RestoreButton() {
		// Input is routed to the popup's camera while it is open; RestoreConfirm points UI camera
		// 0 back at the table camera.
		UIManager.instance.uiCameras[0].camera = confirmButton.transform.parent.parent.camera;
		confirmButton.transform.parent.gameObject.SetActiveRecursively(true);
		confirmButton.SetActiveRecursively(false);
		restoreText.Text = SaveState.txt["attemptRestore"];
		StoreKitBinding.restoreCompletedTransactions();
		
		// The book back button stays hidden until RestoreConfirm shows it again.
		MapLocation.tableCamera.bookBackButton.gameObject.SetActiveRecursively(false);
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	private void RestoreConfirm() {
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
		confirmButton.transform.parent.gameObject.SetActiveRecursively(false);
		MapLocation.tableCamera.bookBackButton.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Clears the three tutorial-seen flags so their help popups appear again, and plays the reset
	/// sound.
	/// </summary>
	private void ReenableHelpPopups() {
		SaveState.SeenEquipmentTutorial = false;
		SaveState.SeenGameTutorial = false;
		SaveState.SeenMenuTutorial = false;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.resetCampaignSFX);
	}
	
	void purchaseUpdatesRequestSuccessfulEvent( System.Collections.Generic.List<string> revokedSkus, System.Collections.Generic.List<AmazonReceipt> receipts ) {
		// Revoked SKUs are only logged; each receipt's sku maps to flags the same way as in the
		// StoreKit handler.
		if(Global.en_publisher == PublisherType.Amazon) {
			Debug.Log( "ASK -- purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
			foreach(AmazonReceipt receipt in receipts) {
				switch(receipt.sku) {
				case "burningsandsmap": SaveState.CaravanBurningSands = true; break;
				case "frostwindmap": SaveState.CaravanFrostWind = true; break;
				case "titanspine": SaveState.CaravanTitanSpine = true; break;
				case "dragonholdmap": SaveState.CaravanDragonHold = true; break;
				case "hellbogmap": SaveState.CaravanHellBog = true; break;
				case "kingtombmap": SaveState.CaravanKingTomb = true; break;
				case "krakenreachmap": SaveState.CaravanKrakenReach = true; break;
				case "havenwoodmap": SaveState.CaravanHavenWood = true; break;
				case "westkingdom": 
				SaveState.CaravanBurningSands = true;
				SaveState.CaravanFrostWind = true;
				SaveState.CaravanTitanSpine = true;
				SaveState.CaravanHavenWood = true;
				SaveState.CaravanHellBog = true;
				SaveState.CaravanDragonHold = true;
				SaveState.CaravanKrakenReach = true;
				SaveState.CaravanKingTomb = true;
				SaveState.CaravanAllMaps = true;
				break;
				}
			}
		}
	}
} // class RestorePurchases
