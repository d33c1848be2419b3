using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shops: the item shop and the coin shop (ItemShopManager in the ITEM_SHOP and COIN_SHOP
/// scenes), in-app purchases through the store (PurchaseManager, DirectPurchaseManager and
/// DirectItemBuy, on Android) and the point shop popup (PointShop). The store plug-in is the
/// engine's Android bridge: it records calls and answers nothing, so the store never signs in; a
/// test that takes the paid path answers for the store itself, by the messages the plug-in sends.
/// </summary>
public class ShopTests : IDisposable
{
	public void Dispose()
	{
		EngineHost.Platform = RuntimePlatform.WindowsEditor;
	}

	[Fact]
	public void ItemShopListsItsItemsAndABoughtItemCountsOnItsParentItem()
	{
		OpenShop("ShopItem", SCENE_INFO.ITEM_SHOP);
		Assert.NotNull(GameHost.Request(HttpProtocol.ItemShop_Info_Req));
		Assert.Equal(ShopViewType.Item_shop, QueryDataManager.itemShopSceneData.shopViewType);
		Assert.Equal(new[] { 9500, 9501 }, QueryDataManager.itemShopSceneData.itemShopList.Select(i => i.itemInfo.Idx));
		Assert.Equal("500", GameHost.Text("cur_coin"));
		Assert.Equal("2", GameHost.Text("ItemShopData_0/CurNum_Label"));
		Assert.Equal("90", GameHost.Text("ItemShopData_1/HunterCoin_Value"));
		Assert.False(Find("ItemShopData_1/Anchor_HaveCount").activeSelf);

		// A plain item is its own parent.
		Assert.Equal("Buy for 10 hunter coins?\nSoul Potion", BuyItem("ItemShopData_0"));
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Purchase complete.")));
		Assert.Equal("11", (string)GameHost.Request(HttpProtocol.ItemShop_Buy_Req).Data["itemkey"]);
		Assert.Equal(490, QueryDataManager.itemShopSceneData.HaveHunterCoinCount);
		Assert.Equal("490", GameHost.Text("cur_coin"));
		Assert.Equal("3", GameHost.Text("ItemShopData_0/CurNum_Label"));
	}

	[Theory]
	[InlineData("ShopItemNoCoins", "Not enough hunter coins.")]
	[InlineData("ShopItemInvenFull", "Your inventory is full.")]
	public void ItemShopShowsTheServersRefusalAndKeepsTheCoins(string refusal, string message)
	{
		OpenShop("ShopItem", SCENE_INFO.ITEM_SHOP);
		GameHost.SwitchReplies(refusal);
		BuyItem("ItemShopData_1");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(message)));
		Assert.Equal(500, QueryDataManager.itemShopSceneData.HaveHunterCoinCount);
		Assert.Equal("2", GameHost.Text("ItemShopData_0/CurNum_Label"));
	}

	[Fact]
	public void CoinShopListsThePacksAndTheStoreNotSignedInRefusesThePurchase()
	{
		EngineHost.Platform = RuntimePlatform.Android;
		OpenShop("ShopCoin", SCENE_INFO.COIN_SHOP);
		Assert.NotNull(GameHost.Request(HttpProtocol.HunterCoinShop_info_Req));
		Assert.Equal(ShopViewType.hunter_coin_shop, QueryDataManager.itemShopSceneData.shopViewType);
		Assert.Equal(new[] { "coin100", "coin550" }, QueryDataManager.itemShopSceneData.hunterCoinShopList.Select(c => c.ItemPid));
		Assert.Equal("550 Hunter Coin", GameHost.Text("CoinShopData_1/Name_Label"));
		Assert.Empty(GameHost.Text("CoinShopData_0/explain"));
		Assert.Equal("300", GameHost.Text("nextneedhuntercoin"));
		Assert.True(Find("vip_0").activeSelf);
		Assert.Null(GameObject.Find("vip_1"));

		GameHost.Click("CoinShopData_1");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Please sign in with Google first.")));
		Assert.Contains(EngineHost.AndroidCalls, c => c.Contains(".initInapp("));
		Assert.DoesNotContain(EngineHost.AndroidCalls, c => c.Contains(".purchaseProduct("));
		Assert.Null(GameHost.Request(HttpProtocol.CoinShopItem_verify_Receipt));
	}

	[Theory]
	[InlineData(false, "The purchase failed.", 500, "300")]
	[InlineData(true, "You bought 550 hunter coins.", 1050, "1,450")]
	public void CoinPurchaseIsCreditedOnlyWhenTheServerAcceptsTheReceipt(bool paid, string message, int coins, string toNextVip)
	{
		EngineHost.Platform = RuntimePlatform.Android;
		GameObject shop = OpenShop("ShopCoin", SCENE_INFO.COIN_SHOP);
		GameServerStandIn.ReceiptsPaid = paid;
		shop.SendMessage("recvInitInapp", "");
		GameHost.Click("CoinShopData_1");
		Assert.True(GameHost.Run(() => EngineHost.AndroidCalls.Any(c => c.EndsWith(".purchaseProduct(coin550, )"))));
		shop.SendMessage("recvPurchaseData", "order-7;game.package;coin550;1400000000;0;token-7;signature-7");

		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(message)));
		Assert.Equal("order-7", (string)GameHost.Request(HttpProtocol.CoinShopItem_verify_Receipt).Data["orderid"]);
		Assert.Equal("coin550", (string)GameHost.Request(HttpProtocol.CoinShopItem_verify_Receipt).Data["coinpid"]);
		Assert.Contains(EngineHost.AndroidCalls, c => c.EndsWith(".consumeSkuAsync(coin550)"));
		Assert.Equal(coins, QueryDataManager.itemShopSceneData.HaveHunterCoinCount);
		Assert.Equal(toNextVip, GameHost.Text("nextneedhuntercoin"));
	}

	[Theory]
	[InlineData(false, "The purchase failed.", null)]
	[InlineData(true, "Purchase complete.", "cashitem|1050")]
	public void DirectPurchaseHandsOnTheCoinsOnlyWhenTheServerAcceptsTheReceipt(bool paid, string message, string handedOn)
	{
		EngineHost.Platform = RuntimePlatform.Android;
		GameHost.Begin("ShopCoin", SCENE_INFO.MAIN_LOBBY);
		GameServerStandIn.ReceiptsPaid = paid;
		GameObject store = GameHost.Obj("DirectItemBuy");
		store.AddComponent<DirectPurchaseManager>();
		DirectItemBuy direct = store.AddComponent<DirectItemBuy>();
		direct.initInApp();
		store.SendMessage("recvInitInapp", "");
		string result = null;
		// A placement's purchase request starts it (nothing in the game calls it but the placements).
		direct.RunStoreKit("20000022", r => result = r);
		store.SendMessage("recvPurchaseData", "order-8;receipt-8;20000022;1400000000;0;token-8;signature-8");

		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(message)));
		Assert.Equal("20000022", (string)GameHost.Request(HttpProtocol.CoinShopItem_verify_Receipt).Data["coinpid"]);
		Assert.Equal(handedOn, result);
	}

	[Fact]
	public void PointShopBuysWithPointsAndRefusesWhatThePointsDoNotCover()
	{
		// The first shop opened in the run: the move from the lobby into the explore list.
		GameHost.BeginWithTexts("ShopPoint", SCENE_INFO.MAIN_LOBBY);
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE_LIST);
		Assert.True(GameHost.Run(() => SceneManager.GetCurrentSceneInfo() == SCENE_INFO.EXPLORE_LIST));
		GameHost.PopUps();
		GameHost.YesNoPrefab();
		GameObject pop = GameHost.Prefab("Prefabs/Pops/PopPointShop", typeof(PointShop));
		Tagged("bt_element", pop, null, "BT_Left", "BT_Right", "BT_BuyPointItem", "BT_PointShopExit");
		Tagged("element", pop, typeof(SpringPosition), "Anchor_Item");
		Tagged("element", pop, typeof(UILabel), "Label_HaveCount", "Label_ItemExplain", "Label_ItemName", "Label_SellCount", "Label_Cur_Point");
		// The explore list's point shop button: only its press is used, so its Start never runs.
		ExploreListManager list = GameHost.Add<ExploreListManager>("ExploreListManager");
		list.enabled = false;
		list.SendMessage("ReqPointShopItemList");

		Assert.True(GameHost.Run(() => GameObject.Find("PopPointShop(Clone)") != null));
		Assert.Equal("Soul Potion", GameHost.Text("Label_ItemName"));
		Assert.Equal("15 points", GameHost.Text("Label_SellCount"));
		Assert.Equal("20pt", GameHost.Text("Label_Cur_Point"));
		GameHost.Press("BT_BuyPointItem");
		Assert.Equal("Use 15 points to buy Soul Potion x1?", GameHost.AnswerYes());
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Purchase complete.")));
		Assert.Equal("501", (string)GameHost.Request(HttpProtocol.PointShopList_Item_Buy_Req).Data["itemkey"]);
		Assert.Equal(5, GPlayer.CurHonorPoint);
		Assert.Equal("3", GameHost.Text("Label_HaveCount"));
		Assert.Equal("5pt", GameHost.Text("Label_Cur_Point"));

		GameHost.Press("BT_Right");
		Assert.Equal("Mystery Box", GameHost.Text("Label_ItemName"));
		GameHost.Press("BT_BuyPointItem");
		GameHost.AnswerYes();
		Assert.Contains("Not enough points.", GameHost.PopupTexts());
		Assert.Single(GameHost.Requests, r => r.Cmd == (int)HttpProtocol.PointShopList_Item_Buy_Req);
		Assert.Equal(5, GPlayer.CurHonorPoint);
	}

	// ---- the host's part ----

	/// <summary>
	/// Moves from the lobby into the shop scene (its request and reply); the host builds the scene
	/// as ItemShopManager finds it, and its Start runs. The shop object is also where the store
	/// plug-in sends its answers.
	/// </summary>
	static GameObject OpenShop(string job, SCENE_INFO scene)
	{
		GameHost.BeginWithTexts(job, SCENE_INFO.MAIN_LOBBY);
		DataManager.MakeItemSheetInfo();
		EngineHost.SceneLoader = name => name == scene.ToString() && ShopScene();
		MoveSceneCtrl.Instance.ReqSceneMove(scene);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains(scene.ToString())));
		EngineHost.Step();
		return GameObject.Find("ItemShopManager");
	}

	static bool ShopScene()
	{
		GameHost.PopUps();
		GameHost.YesNoPrefab();
		GameObject item = GameHost.Prefab("Prefabs/CommUI/Base_ItemShop", typeof(ItemStorage), typeof(TweenScale));
		Tagged("Untagged", item, null, "ItemAnchor", "Anchor_HaveCount");
		Tagged("Untagged", item, typeof(UILabel), "HunterCoin_Value", "CurNum_Label", "explain_Label", "Name_Label");
		GameObject coin = GameHost.Prefab("Prefabs/CommUI/Base_CoinShop", typeof(ItemStorage), typeof(TweenScale));
		Tagged("Untagged", coin, typeof(UILabel), "HunterCoin_Value", "Name_Label", "explain");
		Tagged("bt_element", null, null, "BT_Shop_Banner", "BT_HunterCoinShop", "BT_MoveBackScene");
		Tagged("element", null, null, "Anchor_CoinShop_Bot_BT", "Anchor_ItemShop_Bot_BT", "HunterCoinShopVipInfo", "Banner_Attach_Image", "Temp_Attach_Image", "NextVipInfo", "MaxVipInfo_Label", "vip_0", "vip_1");
		Tagged("element", null, typeof(UILabel), "cur_coin", "nextneedhuntercoin", "next_vip");
		GameHost.Obj("Vip_Eff");
		GameHost.Add<UIPanel>("ClippedView");
		GameObject shop = GameHost.Obj("ItemShopManager");
		shop.AddComponent<PurchaseManager>();
		shop.AddComponent<ItemShopManager>().grid = GameHost.Add<UIGrid>("UIGrid");
		return true;
	}

	/// <summary>Objects named names under parent, each with the component (if any) and the tag.</summary>
	static void Tagged(string tag, GameObject parent, Type component, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = GameHost.Obj(name, parent);
			go.tag = tag;
			if (component != null)
				go.AddComponent(component);
		}
	}

	/// <summary>The object at a path of names from a top object ("Row/Child" finds Child under Row).</summary>
	static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		return names.Length == 1 ? t.gameObject : t.Search(names[1]).gameObject;
	}

	/// <summary>Taps an item row, answers yes to the shop's question and gives the question.</summary>
	static string BuyItem(string row)
	{
		GameHost.Click(row);
		return GameHost.AnswerYes();
	}
}
