/*
 * The store panels of the Game scene: Store (the product list, made by StoreManager from the list
 * item prefabs built here: the default and highlighted PurchaseItem and the TapJoy item), Store
 * Exchange (coins for cash and back, filled by StoreManager.ShowExchangeMenu as the Store's button
 * opens it), Store Purchase failed, Store Restore Transactions failed, Car Pimp Shop and Car
 * Preview, with the managers' texts, sliders and buttons wired; and the wheel sets of the
 * WheelsManager that the pimp shop and the preview put on the cars.
 */
using UnityEngine;

/// <summary>
/// Every panel built here is found again by the name given to MenuPanels.Panel, and the managers
/// only hold the texts, sliders and buttons assigned below.
/// </summary>
public static class StorePanels
{
	public const string Store = "Store";
	/// <summary>
	/// ChangePanel at the Store's Exchange button switches to the panel of this name, so it must
	/// match the name the exchange panel is built under.
	/// </summary>
	public const string StoreExchange = "Store Exchange";

	public static void Build(GameScene s)
	{
		BuildStore(s);
		BuildCarPimpShop(s);
		BuildCarPreview(s);
		// Adds no panel; it only fills the arrays of the WheelsManager.
		WheelSets(s.wheelsManager);
	}

	static void BuildStore(GameScene s)
	{
		StoreManager st = s.storeManager;
		// The variable p is reused for each of the four panels in this method, so every text and
		// button goes to the panel made just before it.
		GameObject p = MenuPanels.Panel(s, Store).gameObject;
		// These texts start empty and are handed to the StoreManager through its fields.
		st.coinsInventoryText = MenuPanels.Text(p, "Coins Inventory", string.Empty);
		st.contactingServerMsg = MenuPanels.Text(p, "Status", string.Empty);
		st.notificationText = MenuPanels.Text(p, "Notification", string.Empty);
		st.iapScrollList = Blank.Make<UIScrollList>("Product List", p);
		st.iapPurchaseItemDefault = PurchaseItemPrefab(s, "Purchase Item", null, true).gameObject;
		// The two product items differ only in the Mark text, which is added when mark is not
		// null.
		st.iapPurchaseItemHighlighted = PurchaseItemPrefab(s, "Purchase Item Highlighted", "Highlighted", true).gameObject;
		// SetupTapJoy points its Get button at the TapJoyOfferManager
		PurchaseItem tapJoy = PurchaseItemPrefab(s, "TapJoy Item", null, false);
		tapJoy.title.Text = "Free Coins";
		tapJoy.description.Text = "Get free Coins for TapJoy offers.";
		tapJoy.currencyAndPrice.Text = "Free";
		tapJoy.buyButton.Text = "Get";
		// Only the method name is replaced here, so until the button is repointed its script is
		// still the item.
		tapJoy.buyButton.methodToInvoke = "ShowOfferwall";
		st.iapPurchaseItemTapJoy = tapJoy.gameObject;
		// The button that ChangePanel returns gets its script and method overwritten, so a press
		// calls ShowExchangeMenu on the store manager.
		UIButton exchange = MenuPanels.ChangePanel(s, p, "Exchange", StoreExchange);
		exchange.scriptWithMethodToInvoke = st;
		exchange.methodToInvoke = "ShowExchangeMenu";
		MenuPanels.Button(s, p, "Restore Purchases", st, "RestorePurchasedTransactions");
		MenuPanels.Button(s, p, "Back", st, "LeaveStore");

		p = MenuPanels.Panel(s, StoreExchange).gameObject;
		MenuPanels.Text(p, "Info", "Exchange Coins and Race Dollars.");
		st.exchangeCoinsText = MenuPanels.Text(p, "Coins", string.Empty);
		st.exchangeCashText = MenuPanels.Text(p, "Cash", string.Empty);
		// The captions are plain text, so they must be kept in step by hand with the amounts that
		// ExchangeBuyCash and ExchangeBuyCoins trade.
		MenuPanels.Button(s, p, "15 Coins for $100,000", st, "ExchangeBuyCash");
		MenuPanels.Button(s, p, "$400,000 for 5 Coins", st, "ExchangeBuyCoins");
		st.exchangeErrorLineText = MenuPanels.Text(p, "Error Line", string.Empty);
		// The exchange panel's Back calls the same StoreErrorBackToList as the two failure panels
		// below.
		MenuPanels.Button(s, p, "Back", st, "StoreErrorBackToList");

		// Neither failure panel is kept in a manager field, so they are reached by name only.
		p = MenuPanels.Panel(s, "Store Purchase failed").gameObject;
		MenuPanels.Text(p, "Message", "The purchase failed.");
		MenuPanels.Button(s, p, "Back", st, "StoreErrorBackToList");
		p = MenuPanels.Panel(s, "Store Restore Transactions failed").gameObject;
		MenuPanels.Text(p, "Message", "Your purchases could not be restored.");
		MenuPanels.Button(s, p, "Back", st, "StoreErrorBackToList");
	}

	// One item of the store list: title, description, price and Buy button, for a product also
	// the Preview button and the hook shown on what is owned; a highlighted one carries a mark.
	static PurchaseItem PurchaseItemPrefab(GameScene s, string name, string mark, bool product)
	{
		GameObject go = Blank.Prefab(Blank.Object(name, null));
		Blank.Add<UIListItemContainer>(go);
		Blank.Add<SimpleSprite>(go);
		PurchaseItem item = Blank.Add<PurchaseItem>(go);
		item.title = MenuPanels.Text(go, "Title", string.Empty);
		// With a null mark, no Mark object is made.
		if (mark != null)
			MenuPanels.Text(go, "Mark", mark);
		item.description = MenuPanels.Text(go, "Description", string.Empty);
		item.currencyAndPrice = MenuPanels.Text(go, "Price", string.Empty);
		// The Buy button calls BuyButtonClicked on this item, not on the StoreManager.
		item.buyButton = RaceMenuPanels.LabelledButton(s, go, "Buy", item, "BuyButtonClicked");
		item.buyButtonGO = item.buyButton.gameObject;
		// A non-product item returns here, so previewButton, previewButtonGO, hookGO and hook are
		// left unassigned.
		if (!product)
			return item;
		item.previewButton = RaceMenuPanels.LabelledButton(s, go, "Preview", item, "PreviewButtonClicked");
		item.previewButtonGO = item.previewButton.gameObject;
		item.hookGO = MenuPanels.Text(go, "Hook", "Owned").gameObject;
		// hookGO and hook refer to the same Owned text object, which also gets a SimpleSprite.
		item.hook = Blank.Add<SimpleSprite>(item.hookGO);
		return item;
	}

	static void BuildCarPimpShop(GameScene s)
	{
		CarPimpShopManager ps = s.carPimpShopManager;
		GameObject p = MenuPanels.Panel(s, "Car Pimp Shop").gameObject;
		ps.carNameText = MenuPanels.Text(p, "Car Name", string.Empty);
		MenuPanels.Button(s, p, "Colors", ps, "ChangeColorsButton");
		MenuPanels.Button(s, p, "Antenna", ps, "ChangeAntennaButton");
		MenuPanels.Button(s, p, "Wheels", ps, "ChangeWheelsButton");

		// This root is the parent of the six colour sliders and the Reset Color and Default Color
		// buttons.
		ps.rootColorSliders = Blank.Object("Color Sliders", p);
		UISlider[] color = ColorSliders(ps.rootColorSliders, ps);
		// ColorSliders returns red, green and blue first and the specular ones after, so indexes 0
		// to 5 map as written.
		ps.sliderR = color[0]; ps.sliderG = color[1]; ps.sliderB = color[2];
		ps.sliderSpecularR = color[3]; ps.sliderSpecularG = color[4]; ps.sliderSpecularB = color[5];
		MenuPanels.Button(s, ps.rootColorSliders, "Reset Color", ps, "ResetColor");
		MenuPanels.Button(s, ps.rootColorSliders, "Default Color", ps, "DefaultColor");

		ps.rootAntennaSliders = Blank.Object("Antenna Sliders", p);
		// Each antenna slider calls its own setter on the pimp shop manager: SetAntennaR,
		// SetAntennaG or SetAntennaB.
		ps.antennaSliderR = MenuPanels.Slider(ps.rootAntennaSliders, "Antenna Red", ps, "SetAntennaR");
		ps.antennaSliderG = MenuPanels.Slider(ps.rootAntennaSliders, "Antenna Green", ps, "SetAntennaG");
		ps.antennaSliderB = MenuPanels.Slider(ps.rootAntennaSliders, "Antenna Blue", ps, "SetAntennaB");
		MenuPanels.Button(s, ps.rootAntennaSliders, "Reset Antenna", ps, "ResetAntennaColor");
		MenuPanels.Button(s, ps.rootAntennaSliders, "Default Antenna", ps, "DefaultAntennaColor");

		ps.rootWheels = Blank.Object("Wheel Sets", p);
		MenuPanels.Button(s, ps.rootWheels, "Previous Wheels", ps, "PreviousWheelSet");
		MenuPanels.Button(s, ps.rootWheels, "Next Wheels", ps, "NextWheelSet");

		ps.rootYourBill = Blank.Object("Your Bill", p);
		ps.yourBillLeftText = MenuPanels.Text(ps.rootYourBill, "Bill Items", string.Empty);
		ps.yourBillRightText = MenuPanels.Text(ps.rootYourBill, "Bill Prices", string.Empty);
		ps.yourCoinsText = MenuPanels.Text(ps.rootYourBill, "Your Coins", string.Empty);
		// This is the MeshRenderer on the same object as the coins text, or null if that object
		// has none.
		ps.yourCoinsTextRenderer = (MeshRenderer)ps.yourCoinsText.GetComponent(typeof(MeshRenderer));

		// These five buttons are stored as GameObjects rather than as UIButtons.
		ps.saveButton = MenuPanels.Button(s, p, "Save", ps, "SaveCustomConfig").gameObject;
		ps.payButton = MenuPanels.Button(s, p, "Pay", ps, "Pay").gameObject;
		ps.payCancelButton = MenuPanels.Button(s, p, "Cancel", ps, "PayCancel").gameObject;
		ps.payStoreButton = MenuPanels.Button(s, p, "Get Coins", ps, "PayStore").gameObject;
		ps.backButton = MenuPanels.Button(s, p, "Back", ps, "JumpBack").gameObject;
	}

	static void BuildCarPreview(GameScene s)
	{
		CarPreviewManager pv = s.carPreviewManager;
		GameObject p = MenuPanels.Panel(s, "Car Preview").gameObject;
		pv.carNameText = MenuPanels.Text(p, "Car Name", string.Empty);
		// Unlike in the pimp shop, these sliders sit directly on the panel with no root object.
		UISlider[] color = ColorSliders(p, pv);
		pv.sliderR = color[0]; pv.sliderG = color[1]; pv.sliderB = color[2];
		pv.sliderSpecularR = color[3]; pv.sliderSpecularG = color[4]; pv.sliderSpecularB = color[5];
		MenuPanels.Button(s, p, "Previous Wheels", pv, "PreviousWheelSet");
		MenuPanels.Button(s, p, "Next Wheels", pv, "NextWheelSet");
		MenuPanels.Button(s, p, "Buy", pv, "JumpBackAndBuy");
		MenuPanels.Button(s, p, "Back", pv, "JumpBack");
	}

	// Red, Green, Blue and Specular Red, Green, Blue, calling SetR ... SetSpecularB.
	static UISlider[] ColorSliders(GameObject parent, MonoBehaviour target)
	{
		string[] names = { "Red", "Green", "Blue" };
		UISlider[] sliders = new UISlider[6];
		for (int i = 0; i < 6; i++)
			sliders[i] = i < 3 ? MenuPanels.Slider(parent, names[i], target, "Set" + names[i][0])
				: MenuPanels.Slider(parent, "Specular " + names[i - 3], target, "SetSpecular" + names[i - 3][0]);
		return sliders;
	}

	// Four wheel sets (the car prefabs' default sets are 0 to 3): left and right wheel and size.
	static void WheelSets(WheelsManager wheels)
	{
		string[] names = { "Standard", "Sport", "Offroad", "Chrome" };
		// Names, sizes and colours are parallel arrays with one entry per wheel set, so all three
		// must keep the same length.
		float[] sizes = { 1, 0.95f, 1.15f, 1 };
		Color[] colors = { Color.black, Color.gray, new Color(0.3f, 0.2f, 0.1f), Color.white };
		wheels.wheelPrefabsLeft = new GameObject[names.Length];
		wheels.wheelPrefabsRight = new GameObject[names.Length];
		// The sizes array itself is stored, not a copy of it.
		wheels.wheelPrefabsSize = sizes;
		for (int i = 0; i < names.Length; i++)
		{
			// Each set gets a separate left and right prefab at the same index, both with the
			// colour of that set.
			wheels.wheelPrefabsLeft[i] = Blank.Prefab(Blank.Object(names[i] + " Wheel Left", null));
			wheels.wheelPrefabsRight[i] = Blank.Prefab(Blank.Object(names[i] + " Wheel Right", null));
			Blank.Renderer(wheels.wheelPrefabsLeft[i], colors[i]);
			Blank.Renderer(wheels.wheelPrefabsRight[i], colors[i]);
		}
	}
}
