using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SimpleJSON;

/// <summary>
/// Helpers the scripts share: popups and NGUI children, sprites and labels, saved data, and the
/// protocol helpers that read the server's replies.
/// </summary>
public static class Extensions
{
	// The popup window SetPopToSetMessage fills, and the popup layers of a scene: objects named
	// "PopUp_1" to "PopUp_4", one for each PopUpSeq (seq_1 is PopUp_1, Notice is PopUp_4).
	private const string MsgPopPath = "Prefabs/Pops/MsgPopupWindow";
	private const string WepIconPath = "Prefabs/WepPrefabs/WepIcon";
	private const string OptionDataKey = "optsnd";
	private const string ExploreLastMapKey = "exploreLastMap";

	public const string BGmain01 = "BGmain01";
	public const string fbidSyncSuccess = "fbidSyncSuccess";

	#region NGUI children and popups
	public static GameObject GetPopUpGameObject(PopUpSeq seq = PopUpSeq.seq_1)
	{
		return GameObject.Find(string.Format("PopUp_{0}", (int)seq + 1));
	}

	/// <summary>
	/// Makes a copy of the prefab at path under parent with NGUI's reset: local position zero, no
	/// rotation, scale one (or the prefab's scale when isKeepScale), and the parent's layer.
	/// </summary>
	public static GameObject AddChildToParentTypeNGUI(this string path, GameObject parent, bool isKeepScale)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		GameObject child = AddChild(prefab, parent);
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = isKeepScale ? prefab.transform.localScale : Vector3.one;
		return child;
	}

	public static GameObject AddChildToParentTypeNGUI(this string path, GameObject parent)
	{
		return AddChildToParentTypeNGUI(path, parent, false);
	}

	public static GameObject AddChildToParentTypeNGUI(this GameObject parent, string path)
	{
		return AddChildToParentTypeNGUI(path, parent, false);
	}

	public static GameObject AddChildToParentTypeNGUI(this string path, PopUpSeq seq, bool isKeepScale = false)
	{
		return AddChildToParentTypeNGUI(path, GetPopUpGameObject(seq), isKeepScale);
	}

	public static GameObject AddChildToParentTypeNGUI(this MonoBehaviour mono, string path, PopUpSeq seq, bool isKeepScale = false)
	{
		return AddChildToParentTypeNGUI(path, GetPopUpGameObject(seq), isKeepScale);
	}

	/// <summary>
	/// Like AddChildToParentTypeNGUI, but the copy keeps the prefab's own local position, rotation
	/// and scale.
	/// </summary>
	public static GameObject AddChildToParentTypeNGUIAllTransformCopy(this string path, GameObject parent)
	{
		return AddCopyGameObjectAll(Resources.Load(path) as GameObject, parent);
	}

	public static GameObject AddChildToParentTypeNGUIAllTransformCopy(this string path, PopUpSeq seq)
	{
		return AddChildToParentTypeNGUIAllTransformCopy(path, GetPopUpGameObject(seq));
	}

	/// <summary>
	/// Copies source (a prefab or a scene object) under parent, keeping its local transform.
	/// </summary>
	public static GameObject AddCopyGameObjectAll(GameObject source, GameObject parent)
	{
		GameObject child = AddChild(source, parent);
		child.transform.localPosition = source.transform.localPosition;
		child.transform.localRotation = source.transform.localRotation;
		child.transform.localScale = source.transform.localScale;
		return child;
	}

	public static GameObject AddEmptyChildToParentTypeNGUI(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		AttachChildFromParent(parent, child);
		child.transform.localScale = Vector3.one;
		return child;
	}

	/// <summary>
	/// Moves child under parent at the parent's origin, unrotated; the child keeps its scale.
	/// </summary>
	public static void AttachChildFromParent(this GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.layer = parent.layer;
	}

	static GameObject AddChild(GameObject original, GameObject parent)
	{
		GameObject child = (GameObject)UnityEngine.Object.Instantiate(original);
		if (parent != null)
		{
			child.transform.parent = parent.transform;
			child.layer = parent.layer;
		}
		return child;
	}

	/// <summary>
	/// Depth-first search of target and everything under it for the first object named name;
	/// null when there is none.
	/// </summary>
	public static Transform Search(this Transform target, string name)
	{
		if (target.name == name)
			return target;
		for (int i = 0; i < target.childCount; i++)
		{
			Transform found = Search(target.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Opens the message popup with the text of info and returns it. It closes by itself (MsgPop)
	/// and then calls close.
	/// </summary>
	public static GameObject SetPopToSetMessage(InfoText info, MSG_POP_TYPE type, MsgPop.OnCloseEventHandler close = null)
	{
		return SetPopToSetMessage(EtcTextManager.GetEtcText(info), type, close);
	}

	public static GameObject SetPopToSetMessage(this string msg, MSG_POP_TYPE type, MsgPop.OnCloseEventHandler close = null)
	{
		GameObject pop = AddChildToParentTypeNGUI(MsgPopPath, PopUpSeq.seq_2, true);
		pop.GetComponent<MsgPop>().setMessage(msg, type, close);
		return pop;
	}

	/// <summary>
	/// Slides each row of a list out to the left, one after another, as the scene's exit starts.
	/// </summary>
	public static void GridMoveAnimation(this List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			Hashtable table = new Hashtable();
			table.Add("x", list[i].transform.localPosition.x - 1000.0f);
			table.Add("islocal", true);
			table.Add("time", 0.3f + i * 0.05f);
			table.Add("easetype", iTween.EaseType.easeInOutQuint);
			iTween.MoveTo(list[i], table);
		}
	}
	#endregion

	#region sprites, labels and icons
	public static void SpriteChage(this UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
	}

	public static Color GetColorRGBA(int r, int g, int b, float a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}

	/// <summary>
	/// 1234567 becomes "1,234,567".
	/// </summary>
	public static string MakeNumberComma(this int number)
	{
		return number.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A number written as text gets its commas too; text that is not a whole number stays as it
	/// is.
	/// </summary>
	public static string MakeNumberComma(this string number)
	{
		long value;
		if (!long.TryParse(number, out value))
			return number;
		return value.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Sets the clip up to play backwards from its end, so the animation rolls back.
	/// </summary>
	public static void setAniRollBack(this AnimationState state)
	{
		state.speed = -1f;
		state.time = state.length;
	}

	public static string GetSpiriteNameByType(this SpiritType type, SpiriteInfo info)
	{
		switch (type)
		{
			case SpiritType.Fire: return info.FireSprite;
			case SpiritType.Wind: return info.WindSprite;
			case SpiritType.Sunder: return info.SunderSprite;
		}
		return null;
	}

	/// <summary>
	/// Builds a weapon icon under parent. The icon prefab's children named after the flags (star,
	/// Txt, BG, IsLock, IsEncounter, Legendry) are shown or hidden by them, "Txt" shows the name
	/// and "Lv" the level; the picture is loaded into the child "Anchor_Picture" (attachParent)
	/// at once when isLoadPicture, otherwise a grid loads it later. cardObject gets every
	/// transform of the icon.
	/// </summary>
	public static GameObject SetWepIcon(ref GameObject attachParent, out Transform[] cardObject, Weapon weapon, GameObject parent,
		bool star, bool Txt, bool BG, bool IsLock, bool IsEncounter, bool isLoadPicture, int setGradePlus, bool _isLegendary)
	{
		GameObject icon = AddChildToParentTypeNGUI(WepIconPath, parent);
		cardObject = icon.GetComponentsInChildren<Transform>(true);
		attachParent = icon;
		foreach (Transform child in cardObject)
		{
			switch (child.name)
			{
				case "star": child.gameObject.SetActive(star); break;
				case "BG": child.gameObject.SetActive(BG); break;
				case "IsLock": child.gameObject.SetActive(IsLock); break;
				case "IsEncounter": child.gameObject.SetActive(IsEncounter); break;
				case "Legendry": child.gameObject.SetActive(_isLegendary); break;
				case "Anchor_Picture": attachParent = child.gameObject; break;
				case "Txt":
					child.gameObject.SetActive(Txt);
					child.GetComponent<UILabel>().text = weapon.name;
					break;
				case "Lv": child.GetComponent<UILabel>().text = setGradePlus.ToString(); break;
			}
		}
		if (isLoadPicture)
		{
			if (DevSetting.isNoUseAssetBundle)
				LoadAB.Instance.LoadAssetBundleWepIconInAsset(weapon.IconName, weapon.IconName, attachParent);
			else
				LoadAB.Instance.LoadAssetBundleWepIcon(weapon, weapon.IconName, weapon.IconName, attachParent, setGradePlus, _isLegendary);
		}
		return icon;
	}

	public static GameObject SetWepIcon(out Transform[] cardObject, Weapon weapon, GameObject parent,
		bool star, bool Txt, bool BG, bool IsLock, bool IsEncounter, int setGradePlus, bool _isLegendary)
	{
		GameObject attachParent = null;
		return SetWepIcon(ref attachParent, out cardObject, weapon, parent, star, Txt, BG, IsLock, IsEncounter, true, setGradePlus, _isLegendary);
	}

	public static GameObject SetWepIcon(this Weapon weapon, GameObject parent, bool star, bool Txt, bool BG, bool IsLock, bool IsEncounter,
		bool isLoadPicture, int setGradePlus, bool _isLegendary)
	{
		GameObject attachParent = null;
		Transform[] cardObject;
		return SetWepIcon(ref attachParent, out cardObject, weapon, parent, star, Txt, BG, IsLock, IsEncounter, isLoadPicture, setGradePlus, _isLegendary);
	}

	public static GameObject SetWepIcon(this Weapon weapon, GameObject parent, bool star, bool Txt, bool BG, bool IsLock, bool IsEncounter,
		int setGradePlus, bool _isLegendary)
	{
		return SetWepIcon(weapon, parent, star, Txt, BG, IsLock, IsEncounter, true, setGradePlus, _isLegendary);
	}

	public static GameObject SetWepIcon(Weapon weapon, GameObject parent)
	{
		return SetWepIcon(weapon, parent, false, false, true, true, false, true, 1, false);
	}

	/// <summary>
	/// Writes the card's attack, HP and level on the icon's labels "Atk", "HP" and "LV".
	/// </summary>
	public static void SetCardIconState(this GameObject icon, int atk, int hp, int lv)
	{
		foreach (UILabel label in icon.GetComponentsInChildren<UILabel>(true))
		{
			switch (label.name)
			{
				case "Atk": label.text = atk.ToString(); break;
				case "HP": label.text = hp.ToString(); break;
				case "LV": label.text = lv.ToString(); break;
			}
		}
	}

	/// <summary>
	/// Shows the card's spirit skills in the detail window: the labels "{type}_SkillName" and
	/// "{type}_SkillExplain" (type Fire, Wind or Sunder) of UIElementDic, where the window has them.
	/// </summary>
	public static void UISetSkillDetail(this WeaponCard card, Dictionary<string, GameObject> UIElementDic)
	{
		foreach (WepSpirit spirit in card.spirit)
		{
			if (spirit == null || spirit.Skill == null)
				continue;
			string nameKey = spirit.Type + "_SkillName";
			string explainKey = spirit.Type + "_SkillExplain";
			if (UIElementDic.ContainsKey(nameKey))
				UIElementDic[nameKey].GetComponent<UILabel>().text = spirit.Skill.name;
			if (UIElementDic.ContainsKey(explainKey))
				UIElementDic[explainKey].GetComponent<UILabel>().text = spirit.Skill.explain;
		}
	}

	/// <summary>
	/// Orders the inventory cards by seq (ties keep their order) and lays the grid out again.
	/// </summary>
	public static void SortOrderType(WeaponSortSeq seq, ref List<GameObject> InvenItem, ref RideGridManager GridManager)
	{
		Func<WeaponCard, int> key;
		switch (seq)
		{
			case WeaponSortSeq.Hp_High: key = card => -card.HP; break;
			case WeaponSortSeq.Hp_Low: key = card => card.HP; break;
			case WeaponSortSeq.Atk_High: key = card => -card.Atk; break;
			case WeaponSortSeq.Atk_low: key = card => card.Atk; break;
			case WeaponSortSeq.Cost_High: key = card => -card.WeaponBasicInfo.SpendCost; break;
			case WeaponSortSeq.Cost_Low: key = card => card.WeaponBasicInfo.SpendCost; break;
			case WeaponSortSeq.Grade_High: key = card => -(int)card.WeaponBasicInfo.weaponGrade; break;
			case WeaponSortSeq.Grade_Low: key = card => (int)card.WeaponBasicInfo.weaponGrade; break;
			case WeaponSortSeq.Weapon_Kind: key = card => (int)card.WeaponBasicInfo.weaponType; break;
			case WeaponSortSeq.Weapon_Equip: key = card => card.isEquiped == CardProperty.EQUIPED ? 0 : 1; break;
			default: key = card => -card.making_ord_idx; break;
		}
		List<GameObject> sorted = InvenItem.OrderBy(obj => key(obj.GetComponent<WeaponCard>())).ToList();
		InvenItem.Clear();
		InvenItem.AddRange(sorted);
		GridManager.RePositionNow();
	}

	/// <summary>
	/// Puts a weapon model on the bone it was attached to by its grip: the model's child named after
	/// the attach type (ForBattle, ForExplore) is moved onto the bone.
	/// </summary>
	public static void SetWeaponAnchor(this GameObject weapon, GameObject model, AttachType type)
	{
		Transform grip = Search(model.transform, type.ToString());
		if (grip == null)
			return;
		weapon.transform.localRotation = Quaternion.Inverse(grip.localRotation);
		weapon.transform.localPosition = -(weapon.transform.localRotation * grip.localPosition);
	}

	/// <summary>
	/// A legendary weapon model (first or second model of the weapon) gets its legendary effect.
	/// </summary>
	public static void SetWeaponLegendry(this GameObject model, Weapon weapon, bool isLegendry, bool isSecondModel)
	{
		if (!isLegendry)
			return;
		string modelName = isSecondModel ? weapon.Wep3DName_2 : weapon.Wep3DName;
		AddChildToParentTypeNGUIAllTransformCopy("Prefabs/WepEff/" + modelName + "_Legendry", model);
	}

	/// <summary>
	/// Puts the reward's icon under parent, the way each kind of reward shows its icon.
	/// </summary>
	public static void LoadBaseCommonItem(CommmonItem item, GameObject parent)
	{
		switch (item.rewardType)
		{
			case ItemTypeIdx.Character:
				LoadAB.Instance.LoadCharFaceIcon(item.charinfo, parent);
				break;
			case ItemTypeIdx.Weapon:
			case ItemTypeIdx.Weapon_Legendry:
				SetWepIcon(item.WeaponInfo, parent, false, false, true, true, false, true, 1, item.isLegendry);
				break;
			case ItemTypeIdx.Spirite:
				LoadAB.Instance.LoadSpiriteGod(item.spirite_info.assetBundleName, GetSpiriteNameByType(SpiritType.Wind, item.spirite_info), parent);
				break;
			case ItemTypeIdx.GameItem:
			case ItemTypeIdx.EventItem:
			case ItemTypeIdx.BoxItem:
				LoadAB.Instance.LoadItemIcon(item.itemInfo, parent);
				break;
		}
	}

	/// <summary>
	/// "name x count" of the reward.
	/// </summary>
	public static void SetBaseCommonItemLabel(CommmonItem item, UILabel label)
	{
		string name = null;
		switch (item.rewardType)
		{
			case ItemTypeIdx.Character: name = item.charinfo.Name; break;
			case ItemTypeIdx.Weapon:
			case ItemTypeIdx.Weapon_Legendry: name = item.WeaponInfo.name; break;
			case ItemTypeIdx.Spirite: name = item.spirite_info.name; break;
			case ItemTypeIdx.GameItem:
			case ItemTypeIdx.EventItem:
			case ItemTypeIdx.BoxItem: name = item.itemInfo.Name; break;
		}
		label.text = string.Format("{0} x {1}", name, item.rewardItemcnt);
	}

	/// <summary>
	/// Replaces the character's 2D figure under parent with a new one made from its prefab.
	/// </summary>
	public static void Set2DChar(CharacterInfoSheet info, ref GameObject charObject, GameObject parent)
	{
		if (charObject != null)
			UnityEngine.Object.DestroyObject(charObject);
		charObject = AddChildToParentTypeNGUI(info.prefabs_2d, parent);
	}

	/// <summary>
	/// Puts each label of the prefab copy into the device language: a label whose text is the
	/// compare text of a row of the prefab text sheet gets that row's text.
	/// </summary>
	public static void PrefabsLabelLangTrans(this GameObject target)
	{
		foreach (UILabel label in target.GetComponentsInChildren<UILabel>(true))
		{
			GlobalTextDataScenePrefabs row = DataManager.GlobalTextPrefabsList.Find(obj => obj.compareText == label.text);
			if (row != null)
				label.text = row.text;
		}
	}
	#endregion

	#region sound, screen and scenes
	/// <summary>
	/// Makes sure the scene has the audio controller, so a scene opened on its own can play sound.
	/// </summary>
	public static void SetScreenAndAudioController()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(AudioController)) == null)
		{
			GameObject audio = new GameObject("AudioController");
			audio.AddComponent<AudioController>();
			UnityEngine.Object.DontDestroyOnLoad(audio);
		}
	}

	public static void SetScreenAndAudioController(this MonoBehaviour mono)
	{
		SetScreenAndAudioController();
	}

	public static void PlayCharVoice(this string soundId, GameObject voiceObject, int useAssetbundle = 0)
	{
		AudioController.PlayEx(soundId);
	}

	/// <summary>
	/// Plays the first prologue: the scenario scene runs the prologue scenario for the player's
	/// character.
	/// </summary>
	public static void MoveScenarioPrologue()
	{
		ScenarioManager.runType = ScenearioRunType.First_Prologue;
		if (DataManager.ScenarioMainList.Count == 0)
			DataManager.MakeMainScenarioList();
		QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(DataManager.GetPrologueIndex(), GPlayer.CharTypeIdx, true);
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.SCENARIO_PLAY_SCENE);
	}
	#endregion

	#region text
	/// <summary>
	/// Masks every word of the bad word list in text with '*'. An empty text comes back null: the
	/// edit popup's listeners take null as "nothing entered" and refuse it.
	/// </summary>
	public static string BadWordFilter(string text)
	{
		if (string.IsNullOrEmpty(text))
			return null;
		foreach (string word in DataManager.BadWordFilterList)
		{
			if (word == null)
				break;
			string badWord = word.Trim();
			if (badWord.Length > 0)
				text = text.Replace(badWord, new string('*', badWord.Length));
		}
		return text;
	}

	/// <summary>
	/// Checks a nickname: 0 good, 1 a space or a bad word in it, 2 empty, 3 shorter than min or
	/// longer than max.
	/// </summary>
	public static int CheckInputText(string text, int min, int max)
	{
		if (string.IsNullOrEmpty(text))
			return 2;
		if (text.Length < min || text.Length > max)
			return 3;
		if (text.Any(char.IsWhiteSpace) || BadWordFilter(text) != text)
			return 1;
		return 0;
	}

	/// <summary>
	/// A text the server sends in every language, as a JSON object of language code to text,
	/// becomes the device language's text; any other text stays as it is.
	/// </summary>
	public static string getParseLangData(this string data)
	{
		if (data == null || !data.TrimStart().StartsWith("{"))
			return data;
		return JSON.Parse(data)[DeviceUtil.GetLanguage()].Value;
	}

	public static void ShuffleList<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
	#endregion

	#region saved data
	// Everything is kept in PlayerPrefs under its key; a missing key reads as null.
	public static void SaveUserData(this string data, string key)
	{
		PlayerPrefs.SetString(key, data);
		PlayerPrefs.Save();
	}

	public static string LoadUserData(this string key)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
	}

	public static void SaveNormalData(this MonoBehaviour mono, string data, string key)
	{
		SaveUserData(data, key);
	}

	public static string LoadNormalData(this MonoBehaviour mono, string key)
	{
		return LoadUserData(key);
	}

	public static void DeleteData(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves GPlayer.optSnd as "isPlayMusic|BGM|SE|Voice|Color".
	/// </summary>
	public static void SaveOptionData()
	{
		OptSound opt = GPlayer.optSnd;
		SaveUserData(string.Join("|", new string[] { opt.isPlayMusic.ToString(), Number(opt.BGM_Volume),
			Number(opt.SE_Volume), Number(opt.Voice_Volume), Number(opt.ColorValue) }), OptionDataKey);
	}

	/// <summary>
	/// The saved options, or music on at full volume when none are saved yet.
	/// </summary>
	public static OptSound LoadOptionData()
	{
		OptSound opt = new OptSound();
		string data = LoadUserData(OptionDataKey);
		if (data == null)
		{
			opt.isPlayMusic = true;
			opt.BGM_Volume = opt.SE_Volume = opt.Voice_Volume = opt.ColorValue = 1f;
			return opt;
		}
		string[] values = data.Split('|');
		System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
		opt.isPlayMusic = bool.Parse(values[0]);
		opt.BGM_Volume = float.Parse(values[1], invariant);
		opt.SE_Volume = float.Parse(values[2], invariant);
		opt.Voice_Volume = float.Parse(values[3], invariant);
		opt.ColorValue = float.Parse(values[4], invariant);
		return opt;
	}

	static string Number(float value)
	{
		return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void SaveExploreLastMap(int areaIdx)
	{
		PlayerPrefs.SetInt(ExploreLastMapKey, areaIdx);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The area explored last, or defaultAreaIdx when none is saved.
	/// </summary>
	public static int LoadExploreLastMap(int defaultAreaIdx)
	{
		return PlayerPrefs.GetInt(ExploreLastMapKey, defaultAreaIdx);
	}
	#endregion

	#region protocol helpers
	/// <summary>
	/// A server reply comes encrypted as requests go (MakeProtocol); it is decrypted and parsed.
	/// </summary>
	public static JSONNode GetJSJONData(this string wwwText)
	{
		string plainText = WWWCryptography.DecryptString(wwwText, SimpleConnecter.GetSetting("passphrase"), SimpleConnecter.GetSetting("salt"));
		return JSONNode.Parse(plainText);
	}

	public static JSONNode GetJSJONData(this MonoBehaviour mono, string wwwText)
	{
		return wwwText.GetJSJONData();
	}

	/// <summary>
	/// The reply's "status": 100 is success, 400 and up the request's own failures.
	/// </summary>
	public static int GetRevStatus(this JSONNode json)
	{
		return json["status"].AsInt;
	}

	public static int GetRevStatus(this MonoBehaviour mono, JSONNode json)
	{
		return json.GetRevStatus();
	}

	/// <summary>
	/// Raises or lowers the connecting flag while an outside SDK call is out, as a request does.
	/// </summary>
	public static void SetConnecter(bool isConnect)
	{
		SimpleConnecter.Instance.isConnecting = isConnect;
	}

	#endregion
}
