// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite) and their assets
// (UIAtlas, UIFont): nothing is drawn; each holds the values the scripts set and read.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of every drawn element: it holds a colour (with its alpha) and a pivot.
/// </summary>
public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get
		{
			return mColor.a;
		}
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// Nothing is drawn here, so there is nothing to rebuild.
	/// </summary>
	public virtual void MarkAsChanged () { }

	/// <summary>
	/// There are no pixels here, so the size stays as it is.
	/// </summary>
	public virtual void MakePixelPerfect () { }
}

/// <summary>
/// A text widget: it holds its text, font, line width and line count, and effect style.
/// </summary>
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] bool mEncoding = true;
	[SerializeField] UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
	[SerializeField] Effect mEffectStyle = Effect.None;

	public UIFont font { get { return mFont; } set { mFont = value; } }

	/// <summary>
	/// A null text is kept as an empty one.
	/// </summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }

	public UIFont.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
}

/// <summary>
/// A sprite widget: the name of a sprite in an atlas.
/// </summary>
public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public virtual Type type { get { return mType; } set { mType = value; } }
}

/// <summary>
/// A sprite drawn as nine slices; it always reports the Sliced type.
/// </summary>
public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get
		{
			return Type.Sliced;
		}
	}
}

/// <summary>
/// A sprite sheet: its material (whose main texture names the sheet; a blank one until the host
/// sets it) and its list of sprites. With a replacement set, the replacement's material and
/// sprites are used instead.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// One sprite of the sheet; only its name is kept.
	/// </summary>
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
	}

	[SerializeField] Material material = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) };
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get
		{
			return (mReplacement != null) ? mReplacement.spriteMaterial : material;
		}
		set
		{
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else material = value;
		}
	}

	public List<Sprite> spriteList
	{
		get
		{
			return (mReplacement != null) ? mReplacement.spriteList : sprites;
		}
		set
		{
			if (mReplacement != null) mReplacement.spriteList = value;
			else sprites = value;
		}
	}

	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value; } }
}

/// <summary>
/// A bitmap font. With no glyph sizes here, every character is one unit wide and every line one
/// unit high, the unit being the font's size (the label's scale).
/// </summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	/// <summary>
	/// Wraps the text into lines at most width characters long, breaking at the last space that
	/// fits when there is one, and keeps at most the lines that fit both height and lines (a
	/// limit of 0 or less means none). Returns whether the whole text was kept. Markup is not
	/// read, so encoding and symbolStyle change nothing.
	/// </summary>
	public bool WrapText (string text, out string finalText, float width, float height, int lines, bool encoding, SymbolStyle symbolStyle)
	{
		int maxChars = Mathf.Max(1, (int)width);
		int maxLines = (lines > 0) ? lines : int.MaxValue;
		if (height > 0f && (int)height < maxLines) maxLines = (int)height;

		StringBuilder sb = new StringBuilder();
		int lineCount = 0;

		foreach (string paragraph in text.Split('\n'))
		{
			string rest = paragraph;

			do
			{
				string line = rest;
				rest = "";

				if (line.Length > maxChars)
				{
					int cut = line.LastIndexOf(' ', maxChars);
					if (cut <= 0) cut = maxChars;
					rest = line.Substring(cut).TrimStart(' ');
					line = line.Substring(0, cut);
				}

				if (lineCount == maxLines)
				{
					finalText = sb.ToString();
					return false;
				}
				if (lineCount > 0) sb.Append('\n');
				sb.Append(line);
				++lineCount;
			}
			while (rest.Length > 0);
		}
		finalText = sb.ToString();
		return true;
	}
}
