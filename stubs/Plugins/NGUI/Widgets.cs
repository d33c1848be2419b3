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
		Center,
	}

	public Color color { get; set; } = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public Pivot pivot { get; set; }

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
		Outline,
	}

	string shownText = "";

	public UIFont font { get; set; }

	/// <summary>
	/// A null text is kept as an empty one.
	/// </summary>
	public string text { get { return shownText; } set { shownText = value ?? ""; } }

	public int lineWidth { get; set; }

	public int maxLineCount { get; set; }

	public bool supportEncoding { get; set; } = true;

	public UIFont.SymbolStyle symbolStyle { get; set; }

	public Effect effectStyle { get; set; }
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
	}

	public UIAtlas atlas { get; set; }

	public string spriteName { get; set; }

	public virtual Type type { get { return Type.Simple; } }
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
/// A sprite sheet: its material (a blank one, whose main texture names the sheet) and its list of
/// sprites. With a replacement set, the replacement's material and sprites are used instead.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// One sprite of the sheet; only its name is kept.
	/// </summary>
	public class Sprite
	{
		public string name = "";
	}

	Material material = new Material() { mainTexture = new Texture2D(1, 1) };
	List<Sprite> sprites = new List<Sprite>();

	public UIAtlas replacement;

	public Material spriteMaterial { get { return (replacement != null) ? replacement.spriteMaterial : material; } }

	public List<Sprite> spriteList { get { return (replacement != null) ? replacement.spriteList : sprites; } }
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
