/*
 * Field-only record for one scenario entry: display text, ordering, assets and run type.
 */
using UnityEngine;

public class ScenarioMain {
	public string Title;
	public string SubTitle;
	public string ChapterNum;
	public int sortOrder;
	public int unique_idx;
	public string bundleAssetName;
	public string spriteName;
	public ScenearioRunType runtype;
	public int isShowChapter;
}
