/*
 * Tests ranking paging and category choice in one scene. The move loads ranks 11 and 12. The row
 * prefab, the upper and lower page prefabs, and the sort popup with its item prefab are built
 * before RankingManager, and one step shows the list. Ranks joins each entry's rank number and
 * player name, so 11Jo means rank 11 held by Jo.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Ranking (RANKING, RankingManager and RankPopManager): the ranking the move asks for, the upper
/// page, the lower page refused at the end, another category chosen in the popup, and the top.
/// </summary>
public class FriendRankingTests
{
	static string[] Ranks()
	{
		return QueryDataManager.rankSceneData.rankDataList.Select(r => r.RankingNumber + r.player_name).ToArray();
	}

	[Fact]
	public void RankingPagesUpStopsAtTheEndAndSwitchesCategoryAndTop()
	{
		FriendHost.Begin("FriendRanking");
		// Kai matches the player name of the 12th entry in the first list.
		GPlayer.GameNickName = "Kai";
		FriendHost.MoveInto(SCENE_INFO.RANKING);
		Assert.Equal(new[] { "11Jo", "12Kai" }, Ranks());

		FriendHost.Tagged("bt_element", "BT_TopRanking", "BT_ArrayPop", "BT_MoveBackScene");
		FriendHost.Row("Prefabs/CommUI/Base_Ranking", "Msg_Label", "Name_Label", "Ranking_Label", "RankingItem_Label", "LV_Label");
		GameHost.Prefab("Prefabs/CommUI/UpperRanking", typeof(GTouchListener), typeof(TweenScale));
		GameHost.Prefab("Prefabs/CommUI/LowerRanking", typeof(GTouchListener), typeof(TweenScale));
		GameObject pop = GameHost.Prefab("Prefabs/Pops/RankingArrayPopup", typeof(RankPopManager));
		GameObject sortGrid = GameHost.Obj("SortGrid", pop);
		sortGrid.tag = "Sort_Window_Grid";
		sortGrid.AddComponent<UIGrid>();
		pop.GetComponent<RankPopManager>().GridGameObject = sortGrid;
		GameHost.Obj("BT_PopupExit", pop);
		GameObject item = GameHost.Prefab("Prefabs/CommUI/RankingPopItem", typeof(SortItem));
		GameHost.Obj("Checkmark", item);
		GameHost.Label("PopLabel", item);
		RankingManager ranking = GameHost.Add<RankingManager>("RankingManager");
		ranking.TitleLabel = GameHost.Label("TitleLabel");
		ranking.grid = GameHost.Add<UIGrid>("UIGrid");
		ranking.RankDataAttackParent = ranking.grid.gameObject;
		ranking.ClippedViewPostion = FriendHost.Obj("ClippedView", typeof(UIPanel));
		EngineHost.Step();
		Assert.Equal("Attack", ranking.TitleLabel.text);
		Assert.Equal("12th", GameHost.RowText("Ranking_1", "Ranking_Label"));
		Assert.Equal("9,000", GameHost.RowText("Ranking_0", "RankingItem_Label"));

		// Paging up sends the top rank shown, 11, and replaces the list with ranks 1 and 2. The
		// upper page object is then gone.
		GameHost.Click("UpperRanking");
		Assert.Equal("11", (string)FriendHost.Sent(HttpProtocol.Ranking_UpperRanking_Data_Req)["pointrank"]);
		Assert.Equal(new[] { "1Lee", "2Max" }, Ranks());
		Assert.Null(GameObject.Find("UpperRanking"));

		// Paging down sends the bottom rank shown, 2. The reply has nothing more, so a popup shows
		// and the list is unchanged.
		GameHost.Click("LowerRanking");
		Assert.Equal("2", (string)FriendHost.Sent(HttpProtocol.Ranking_LowRanking_Data_Req)["pointrank"]);
		Assert.Contains("There are no more rankings.", GameHost.PopupTexts());
		Assert.Equal(new[] { "1Lee", "2Max" }, Ranks());

		// The popup marks the active first category. Picking the second sends key 2, loads rank 5,
		// retitles the screen and closes the popup.
		GameHost.Press("BT_ArrayPop");
		Assert.Equal("Cooperation", GameHost.RowText("Title_Item2", "PopLabel"));
		Assert.True(GameObject.Find("Title_Item1").transform.Search("Checkmark").gameObject.activeSelf);
		GameHost.Click("Title_Item2");
		Assert.Equal("2", (string)FriendHost.Sent(HttpProtocol.Ranking_Selected_Data_Req)["activeranktitlekey"]);
		Assert.Equal(2, QueryDataManager.rankSceneData.Active_keyValue);
		Assert.Equal(new[] { "5Ned" }, Ranks());
		Assert.Equal("Cooperation", ranking.TitleLabel.text);
		Assert.Null(GameObject.Find("Title_Item2"));

		// Top sends the active key, now 2, and brings back ranks 1 and 2.
		GameHost.Press("BT_TopRanking");
		Assert.Equal("2", (string)FriendHost.Sent(HttpProtocol.Ranking_Top_Data_Req)["activeranktitlekey"]);
		Assert.Equal(new[] { "1Lee", "2Max" }, Ranks());
	}
}
