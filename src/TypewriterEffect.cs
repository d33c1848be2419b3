/*
 * Shows dialogue text one character at a time and manages the speaker portraits shown beside it.
 * CharFaceObject records a loaded portrait, its screen slot, and whether it has already been
 * dimmed. InitTyper must run before SetTextChar, because it creates the portrait dictionary.
 * SetText calls Init, wraps the text into lines, splits them into pages of the label's
 * maxLineCount, loads the first page, and starts Update. Update reveals one character per frame at
 * most, no faster than charsPerSecond. The next button either finishes the current page or moves
 * to the next one. setSkip makes the pages advance automatically every SkipWaitDelay seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharFaceObject
{
	public GameObject gameobj;
	public int	char_pos;
	/// <summary>
	/// Set once this portrait has been dimmed and pushed back, so the colour tween is added to it
	/// only once.
	/// </summary>
	public bool isBackPos;

	public CharFaceObject(GameObject _gameobj, int _char_pos)
	{
		this.gameobj	= _gameobj;
		this.char_pos	= _char_pos;
	}
}

public class TypewriterEffectExtend : MonoBehaviour
{
	/// <summary>
	/// Characters revealed per second.
	/// </summary>

	public int charsPerSecond = 40;
	/// <summary>
	/// Set by setSkip and cleared by OnClickSkip.
	/// </summary>
	public bool	 isSkip = false;
	/// <summary>
	/// Becomes true once the last page has been loaded. After that, SetNextPageText does nothing.
	/// </summary>
	public bool  isDoneText = false;
	public float SkipWaitDelay = 1.0f;


	public UILabel mLabel;
	public UILabel mNameLabel;
	string mText;

    /// <summary>
    /// The wrapped text, one entry per line. Pages are slices of this list.
    /// </summary>
    private List<string> m_DivText;
	int mOffset = 0;

	/// <summary>
	/// One-based count of the pages loaded so far. MaxPage is the total number of pages.
	/// </summary>
	private int curPage = 1;
	private int MaxPage = 0;

	/// <summary>
	/// Game time at which the next character may appear.
	/// </summary>
	float mNextChar  = 0;

	public Camera	UICam;
	public float	OtherCharAlphaValue =  0.7f;

	/// <summary>
	/// Game time of the next automatic page turn while skipping.
	/// </summary>
	private float   SkipWaitTime = 0f;

	private bool	isRun      =  false;

	
	public GameObject Sp_Char_Left;
	public GameObject Sp_Char_Right;
	public GameObject Sp_Char_Center;
	public GameObject Sp_Pic_Pos;
	private Dictionary<string, CharFaceObject> CharFaceDic;
	
		// UI Object;
	public GameObject AllSkipBtn;
	public GameObject SkipBtn;
	public GameObject NextHand;

	/// <summary>
	/// Initialize text
	/// </summary>
	public void Init()
	{
		mText   = null;
		mOffset =  0;
		curPage = 1;
		MaxPage = 0;
		mNextChar = 0;
        isDoneText = false;
		isRun = false;

		NextHand.SetActive(false);

		GameObject nextBTn = GameObject.Find("Btn_TextBoxNext");
		// Plain assignment replaces the handler, so repeated calls to Init do not stack press
		// handlers.
		UIEventListener.Get(nextBTn).onPress = BtnTextBoxNext;
		
	}

	public void ClearLabelText()
	{
		mLabel.text = string.Empty;
	}

	public void SetRun(bool isStart)
	{
		isRun = isStart;
	}

	/// <summary>
	/// text is the speaker's name, and portraits are keyed by it. "0" clears the name label, and
	/// "0" for the sound, bundle or face means none. A speaker's old portrait is destroyed, then
	/// any portrait in the same slot, so each slot holds one portrait. Names containing "prologue"
	/// play as a voice, and others play only when music is enabled. Pos values 0 to 3 pick the
	/// left, right, centre or picture slot, and any other value loads nothing. The name and sound
	/// steps run before the early return.
	/// </summary>
	public void SetTextChar(string text,  string bundlename, string facename, int Pos, int DeleteAllCharFace, string playsoundName , GameObject CharVoice, string charlayer)
	{
		if (text != null)
		{
			if (null != mNameLabel)
			{
				if (text.Equals("0"))
				{
					mNameLabel.text = null;
				}
				else
				{
					mNameLabel.text = text;
				}
			}
		}


		GameObject objStory = null;

		if (DeleteAllCharFace == 1)
		{
			DestroyCharFace();
		}

		if (CharFaceDic.ContainsKey(text))
		{
			GameObject OldObj = CharFaceDic[text].gameobj;
			GameObject.DestroyObject(OldObj);
			CharFaceDic.Remove(text);
		}

		string charName = null;
		// Finds the first other portrait that occupies the requested slot.
		foreach (KeyValuePair<string, CharFaceObject> pair in CharFaceDic)
		{
			if (pair.Value.char_pos == Pos)
			{
				charName = pair.Key;
				break;
			}
		}

		if (charName != null)
		{
			GameObject OldObj = CharFaceDic[charName].gameobj;
			GameObject.DestroyObject(OldObj);
			CharFaceDic.Remove(charName);
		}

		if (playsoundName.Equals("0") == false)
		{
			if (playsoundName.Contains("prologue") == false)
			{
				if ( AudioController.IsMusicEnabled() && playsoundName.Equals("0") == false)
				{
					AudioController.PlayEx(playsoundName);
				}
			}
			else
			{
				Extensions.PlayCharVoice( playsoundName ,   CharVoice );
			}
		}
		 
		if (bundlename.Equals("0") || facename.Equals("0")) return;
		
		// New portraits are placed at z = -20, in front of the others.
		int pos_num = -20;
		if (Pos == 0)
		{
			objStory = LoadAB.Instance.LoadScenarioListResource(bundlename, Sp_Char_Left);
			objStory.transform.localPosition = new Vector3(objStory.transform.localPosition.x,  objStory.transform.localPosition.y,  pos_num);
		}
		else if(Pos == 1)
		{
			objStory = LoadAB.Instance.LoadScenarioListResource(bundlename, Sp_Char_Right);
			objStory.transform.localPosition = new Vector3(objStory.transform.localPosition.x,  objStory.transform.localPosition.y,  pos_num);
		}
		else if(Pos == 2)
		{
			objStory = LoadAB.Instance.LoadScenarioListResource(bundlename, Sp_Char_Center);
			objStory.transform.localPosition = new Vector3(objStory.transform.localPosition.x,  objStory.transform.localPosition.y, pos_num);
		}
		else if (Pos == 3)
		{
			objStory = LoadAB.Instance.LoadScenarioListResource(bundlename, Sp_Pic_Pos);
			objStory.transform.localPosition = new Vector3(objStory.transform.localPosition.x,  objStory.transform.localPosition.y, pos_num);
		}

		
		if (null != objStory)
		{
			

			Transform[] trfArr = objStory.GetComponentsInChildren<Transform>();
		
			foreach (Transform trf in trfArr)
			{
				// Keeps only the face_ child whose name matches facename and hides the rest.
				if (trf.name.Contains("face_") && trf.name.Equals(facename) == false)
				{
					
					trf.gameObject.SetActive(false);
				}
			}

			if (charlayer != null)
			{
				objStory.layer = LayerMask.NameToLayer(charlayer);
			}

			CharFaceObject  coObj = new CharFaceObject(objStory, Pos);
			CharFaceDic.Add(text, coObj);

			foreach (KeyValuePair<string, CharFaceObject> pair in CharFaceDic)
			{
				if (!pair.Key.Equals(text))
				{
					if (!pair.Value.isBackPos)
					{
						// Every other portrait that is not yet dimmed is moved to the new
						// portrait's x and y. Its z is overwritten by the loop below.
						pair.Value.gameobj.transform.localPosition = new Vector3(objStory.transform.localPosition.x, objStory.transform.localPosition.y, 0);

						UISprite [] usArr = pair.Value.gameobj.GetComponentsInChildren<UISprite>();
						pair.Value.isBackPos = true;
						foreach (UISprite us in usArr)
						{
							// Fades each sprite from white to mid grey over 0.1 seconds, marking
							// the other characters as not speaking.
							TweenColor tcc = us.gameObject.AddComponent<TweenColor>();
							tcc.from = new Color(1, 1, 1, 1);
							tcc.to = new Color(0.5f, 0.5f, 0.5f, 1);
							tcc.style = UITweener.Style.Once;
							tcc.method = UITweener.Method.Linear;
							tcc.delay = 0f;
							tcc.duration = 0.1f;
							tcc.Play(true);
						}
						
					}
				}
			}

			// Depths for the other portraits, handed out in dictionary order. A centre-slot
			// portrait gets z = 10 but still uses up an index. For example, if the others are a
			// centre portrait then a left one, they get 10 and then -1.
			int[] posArr = { -10, -1, 0, 10, 20, 30, 40};

			int arrIndex = 0;
			foreach (KeyValuePair<string, CharFaceObject> pair in CharFaceDic)
			{
				if (!pair.Key.Equals(text))
				{
					if (pair.Value.char_pos == 2)
					{
						pair.Value.gameobj.transform.localPosition = new Vector3(objStory.transform.localPosition.x, objStory.transform.localPosition.y, 10);
					}
					else
					{
						pair.Value.gameobj.transform.localPosition = new Vector3(objStory.transform.localPosition.x, objStory.transform.localPosition.y, posArr[arrIndex]);
					}
					
					arrIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Replaces a name that matches any of the three variants in GlobalTextList with its first
	/// variant, so portraits stay keyed the same way. It passes a null layer, so the layer is left
	/// unchanged.
	/// </summary>
	public void SetTextChar(string text,  string bundlename, string facename, int Pos, int DeleteAllCharFace,  string playsoundName ,  GameObject CharVoice)
	{
		
		foreach( GlobalTextData gtdObj  in DataManager.GlobalTextList)
		{
			if (gtdObj.text.Equals(text) || gtdObj.text_1.Equals(text) || gtdObj.text_2.Equals(text))
			{
				text = gtdObj.text;
				break;
			}
		}
	
		SetTextChar( text,   bundlename,   facename,   Pos,   DeleteAllCharFace,   playsoundName , CharVoice, null);		
	}

	public void DestroyCharFace()
	{
		foreach (KeyValuePair<string, CharFaceObject> pair in CharFaceDic)
		{
			GameObject.DestroyObject(pair.Value.gameobj);
		}
		
		CharFaceDic.Clear();
	}


	public void InitTyper()
	{

		// Creates a new, empty portrait dictionary. SetTextChar and DestroyCharFace depend on
		// this.
		CharFaceDic = new Dictionary<string, CharFaceObject>();

		if (SkipBtn != null)
		{
			UIEventListener.Get(SkipBtn).onPress += OnClickSkip;
			SkipBtn.SetActive(false);
		}

		// The label shows the text as written, with no colour codes or symbols parsed.
		mLabel.supportEncoding = false;
		mLabel.symbolStyle = UIFont.SymbolStyle.None;

	}

	/// <summary>
	/// Set the text to be displayed on this label.
	/// </summary>
	public void SetText (string text)
	{
		Init();

		 m_DivText = new List<string>();
	
		// Wraps the text to the label's width divided by its x scale. The result is
		// newline-separated lines in mText.
		mLabel.font.WrapText( text , out mText , mLabel.lineWidth / mLabel.cachedTransform.localScale.x, 
						100, 100, false, UIFont.SymbolStyle.None);
		

        string[] _DivText = mText.Split('\n');

        foreach (string valueDiv in _DivText)
        {
            m_DivText.Add(valueDiv);
        }
        
		// Rounds the page count up. For example, 7 lines with a maxLineCount of 3 gives 7 / 3 = 2,
		// and since 6 < 7 the count becomes 3 pages.
		MaxPage = m_DivText.Count / mLabel.maxLineCount;
		
		if (MaxPage * mLabel.maxLineCount < m_DivText.Count )
		{
			MaxPage++;
		}
		
		
		mText = null;
		
		// Builds the first page from the first maxLineCount lines, each followed by '\n'.
		for( int i=0; i < mLabel.maxLineCount; i++)
		{
			if(i >= m_DivText.Count ) break;
		
			if ( m_DivText[i] != null)
			{
				mText = mText + m_DivText[i] + '\n'; 
			}
		}
		
		
		isRun = true;
	}

	public void OnClickSkip(GameObject go, bool state)
	{
		// Turns automatic paging off and hides the skip button.
		isSkip = false;
		SkipBtn.SetActive(false);
	}

	void Update ()
	{
		if (!isRun)
		{
			return;
		}
        
		if (isSkip == true)
		{
			mLabel.text = mText;
			mOffset = mText.Length;
			// The first page turn happens at once, because setSkip sets SkipWaitTime to the
			// current time.
			if (SkipWaitTime <= Time.time)
			{
				SetNextPageText();
				SkipWaitTime = Time.time + SkipWaitDelay;
			}
		}
        else if (mOffset < mText.Length)
        {
               
			if(mNextChar <= Time.time)
			{
				// Clamped to at least 1, which prevents a division by zero below.
				charsPerSecond = Mathf.Max(1, charsPerSecond);

				// At 40 characters per second, the delay is 0.025 seconds.
				float delay =  1f / charsPerSecond;

				mNextChar = Time.time + delay;
				
				// Adds one character per frame at most, so the frame rate also caps the reveal
				// speed.
				mLabel.text = mText.Substring(0, mOffset +=1);
			}

        }
        else if (isDoneText == false)
        {
			// The next-page hand shows once the page is fully revealed, unless the text is
			// finished.
			NextHand.SetActive(true);
        }

    }
	private void SetNextPageText()
	{
		if (isDoneText == true) return ;

		if (curPage < MaxPage)
		{
			
			 mText = null;
               mOffset = 0;
			mNextChar = 0;
			
			int startPos  = curPage * mLabel.maxLineCount;
			
			for( int i = startPos; i < mLabel.maxLineCount + startPos; i++)
			{
				if( i >= m_DivText.Count ) continue;
				
				if ( m_DivText[i] != null)
				{
					mText = mText + m_DivText[i] + '\n'; 
				}
			}
		
			curPage++;
			
			// Loading the last page marks the text as done straight away, while that page is still
			// typing.
			if(curPage >= MaxPage)
			{
				NextHand.SetActive(false);
				isDoneText = true;
				return ;
			}

                    
		}
		else
		{
			// Reached when the text has only one page, or when called after the last page.
			NextHand.SetActive(false);
			isDoneText = true;
			return ;
		}
	}

	private void BtnTextBoxNext(GameObject go, bool isPress)
	{
		if (isPress == false) return;
		
		if(go.name.Equals("Btn_TextBoxNext"))
		{
			// A fully shown page moves on to the next one. Otherwise, the first press shows the
			// rest of the current page.
			if(mOffset >= mText.Length)
			{
				SetNextPageText();
				if(isDoneText == false)
				{
					// Hides the hand while the newly loaded page types out.
					NextHand.SetActive(false);
				}
				
			}
			else if(mOffset < mText.Length)
			{
				// 내용 보여주기
				mLabel.text = mText;
				mOffset = mText.Length;
				NextHand.SetActive(true);
			}
		}

	}

	public void setSkip()
	{
		isSkip = true;
		SkipWaitTime = Time.time;
	}


}
