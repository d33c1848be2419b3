/*
 * Runs the app's opening sequence. Start prepares localized text, player flags, the tutorial,
 * chat, Facebook and option data, then leaves only the Selvonia object showing. Two chained
 * 1.2-second Invoke calls follow: the first swaps Selvonia for the clover table, and the second
 * starts the AdjustLang coroutine. That coroutine points the shared language-text atlas at a
 * Japanese, Korean or English replacement and then loads the movie scene.
 */
using UnityEngine;
using System.Collections;

public class AppCI : MonoBehaviour {
	public GameObject	Selvonia;
	public GameObject   CloverTableAnchor;
	
	void Start () {
            DataManager.MakeGlobalSceneText(DeviceUtil.GetLanguage());
            DataManager.MakeGlobalPrefabsText(DeviceUtil.GetLanguage());
            GPlayer.isLoginFirst			= true;
		GPlayer.isShowNewWepinfoWebView		= true;
		TutorialManager.Instance.InitAll();
		Extensions.SetScreenAndAudioController();
		
		ShowSelvonia();
		
		// Init runs before AllHide, so the chat panel is set up first and then left hidden.
		GameObject.Find("Anchor_Chating").GetComponent<ChatingManager>().Init();
		GameObject.Find("Anchor_Chating").GetComponent<ChatingManager>().AllHide();
        
        FaceBookManager.Instance.InitWithPublishInstall(null);
        GPlayer.LoadOptionData();
        AdjustLang();
        DataManager.MakeBadWordFilterList();
		
		PlugInManager.Instance.PreLoadYDBannerType3();
    }

	private void ShowSelvonia()
	{
		CloverTableAnchor.SetActive(false);
		// Invoke finds the method by its name string, so renaming ShowCloverTable without changing
		// this string stops the sequence here.
		Invoke("ShowCloverTable", 1.2f);
	}
	
	private void ShowCloverTable()
	{
		Selvonia.SetActive(false);
		CloverTableAnchor.SetActive(true);
        // This runs about 2.4 seconds after Start, because it is 1.2 seconds after the clover
        // table swap.
        Invoke("RunAdjustLang", 1.2f);
    }
	
	void PlayMovie( )
    {
    	StartCoroutine(SceneManager.MoveSceneFromName(SCENE_INFO.PLAY_MOVIE_SCENE, null));	
    }

    private void RunAdjustLang()
    {
        StartCoroutine(AdjustLang());
    }
    private IEnumerator AdjustLang()
    {
        string lang = DeviceUtil.GetLanguage();
        GameObject atlasObject = Resources.Load("_Atlas/_LangText") as GameObject;
        UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
        Material mat = atlas.spriteMaterial;


        // Only ja and ko get their own atlas, and every other language code falls to English. Each
        // branch skips the swap when the material's texture already has the target name.
        if (lang.Equals("ja"))
        {
            if (!mat.mainTexture.name.Equals("_LangText_ja"))
            {
                GameObject replace_atlasObject = Resources.Load("_Atlas/_LangText_jp_atlas") as GameObject;
                UIAtlas replace_atlas = replace_atlasObject.GetComponent<UIAtlas>();
                atlas.replacement = replace_atlas;
                if (DevSetting.isONDebug) Debug.Log("SetLang Text :" + mat.mainTexture.name);
            }
        }
        else if (lang.Equals("ko"))
        {
            if (!mat.mainTexture.name.Equals("_LangText_ko"))
            {
                GameObject replace_atlasObject = Resources.Load("_Atlas/_LangText_ko_atlas") as GameObject;
                UIAtlas replace_atlas = replace_atlasObject.GetComponent<UIAtlas>();
                atlas.replacement = replace_atlas;
                if (DevSetting.isONDebug) Debug.Log("SetLang Text :" + mat.mainTexture.name);
            }
        }
        else
        {
            if (!mat.mainTexture.name.Equals("_LangText_en"))
            {
                GameObject replace_atlasObject = Resources.Load("_Atlas/_LangText_en_atlas") as GameObject;
                UIAtlas replace_atlas = replace_atlasObject.GetComponent<UIAtlas>();
                atlas.replacement = replace_atlas;
                if (DevSetting.isONDebug) Debug.Log("SetLang Text :" + mat.mainTexture.name);
            }
        }


        // Waits one frame after setting the replacement before changing scene.
        yield return 0;

        PlayMovie();
    }
}
