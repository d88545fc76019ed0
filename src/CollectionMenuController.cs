/*
 * Builds the collection modal from two card panels, basic and premium, filled from the collection
 * helper after the store's owned codes are associated with the item blocks. Selecting an item in
 * either panel clears its unseen marks, refreshes both panels and opens a purchase modal. A
 * purchase spends coins, records the code in the list it was given, saves the store and refreshes
 * again. An analytics session is started when the modal opens, and purchases are logged to it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CollectionMenuController : ViewMenuBarModal {

	PanelCollection collectionSimple;
	PanelCollection collectionPremium;
	GoogleAnalyticsV4 googleAnalytics;
    public CollectionMenuController() { }

	public override bool StartingModal (GameObject modal)
	{
		googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		googleAnalytics.StartSession();
		GameObject PRINCIPAL = ViewController.GetPrefab ("Prefab/UI/Collection/Collection");



		PRINCIPAL.transform.SetParent (modal.transform);
		PRINCIPAL.transform.localScale = Vector3.one;
		PRINCIPAL.GetComponent<RectTransform> ().localPosition = Vector3.zero;


		// Done before Generate, so whatever state these calls set on the item blocks is in place
		// when the panels read their items.
		CollectionHelper.AssociateInformation (CollectionHelper.simpleItemBlocks, ManagerStore.dataStore.simpleCardCodes);
		CollectionHelper.AssociateInformation (CollectionHelper.premiumItemBlocks, ManagerStore.dataStore.premiumCardCodes);
		collectionSimple = new PanelCollection (new RectOffset (0, 0, 0, 0)) {
			parent = PRINCIPAL,
			localScale = new Vector3 (1.35f, 1.35f, 1),
			items = CollectionHelper.simpleItemCards,
			spriteTitle = ViewController.GetSprite ("Sprites/UI Menu/Collection/Basic") };
		collectionSimple.Generate ();
		collectionSimple.SelectItem += (object o, ItemCardEvent e) => {


		    GenerateModal(ManagerStore.dataStore.simpleCardCodes, modal, o, e);

		};		
		// Unlike the basic panel, the premium panel gets a top padding of 20 and is laid out as a
		// single row.
		collectionPremium = new PanelCollection (new RectOffset (0, 0, 20, 0)) {
			parent = PRINCIPAL,
			localScale = new Vector3 (1.35f, 1.35f, 1),
			items = CollectionHelper.premiumItemCards,
			singleRow = true,
			spriteTitle = ViewController.GetSprite ("Sprites/UI Menu/Collection/Premium") };
		collectionPremium.Generate ();
		collectionPremium.SelectItem += (object o, ItemCardEvent e) => {
			GenerateModal(ManagerStore.dataStore.premiumCardCodes, modal, o, e);
		};

		return false;
	}
	void GenerateModal(List<string> cardCodes, GameObject modal, object o, ItemCardEvent e){
			SoundsMenuController.MenuButton ();
			// Unseen marks are cleared for every card in the selected item before the modal opens,
			// and both panels are refreshed so either one drops the marks.
			GlobalSettings.DeleteUnseenCards (e.item.items.Select (p => p.code).ToList ());
			collectionSimple.UpdateView ();
			collectionPremium.UpdateView ();


			ModalCollection modalCollection = new ModalCollection (e.item);
			modalCollection.priorityFocus = 2;
			modalCollection.parent = modal;
			modalCollection.localScale = new Vector3 (1.5f, 1.5f, 1);

			modalCollection.BuyItemEvent += (object _o, ItemBlockEvent _e) => {
				SoundsMenuController.MenuButton ();
				// A purchase is refused when the cost exceeds the coins, e.g. 30 coins and a cost
				// of 50 gives -20, or when the code is already in cardCodes. The coin message wins
				// when both hold, and nothing is spent or saved.
				if (ManagerStore.dataStore.coins - _e.item.cost < 0 || cardCodes.Contains (_e.item.code)) {
					if (ManagerStore.dataStore.coins - _e.item.cost < 0) {
						ViewController.GenerateGlobalMessageUpper ().Message (new List<Message> () {
							new Message () {
								text = "You need more coins.",
								duration = 2
							}
						}).Show (false);
					} else {
						ViewController.GenerateGlobalMessageUpper ().Message (new List<Message> () {
							new Message () {
								text = "Code Obtained.",
								duration = 2
							}
						}).Show (false);
					}

					return;
				}
				googleAnalytics.LogEvent ("Collection", e.item.title, _e.item.title, 1);

				// Coins are deducted and the code is added before the single SaveStore, so both
				// changes are written together; both panels are refreshed because either may show
				// this item.
				ManagerStore.dataStore.coins -= _e.item.cost;
				cardCodes.Add (_e.item.code);
				ManagerStore.SaveStore ();
				_e.item.bought = true;
				((ModalCollection)_o).ChangeStatusBuyItem (_e.buyItem);
				collectionSimple.UpdateView ();
				collectionPremium.UpdateView ();
			};
	}

}
