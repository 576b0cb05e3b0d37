/*
 * Extension methods that wrap a string in Unity rich-text tags for colour, bold, italic and size,
 * as Story_DebugInfo does for debug text. Each method concatenates a fixed opening tag, the text
 * and the matching closing tag. Tags already present in the text are not escaped.
 */
using System.Linq;
using UnityEngine;

public static class StringExtensions
{
	//get the colors from here: http://www.rapidtables.com/web/color/RGB_Color.htm
	private const string COLOR_START = "<color=#";
	private const string COLOR_MID = ">";
	private const string COLOR_GREEN = "<color=#008000ff>";
	private const string COLOR_ORANGE = "<color=#ffa500ff>";
	private const string COLOR_BLUE = "<color=#0000ffff>";
	private const string COLOR_RED = "<color=#ff0000ff>";
	private const string COLOR_YELLOW = "<color=#ffff00ff>";
	private const string COLOR_MAGENTA = "<color=#ff00ffff>";
	private const string COLOR_GREY = "<color=#808080ff>";
	private const string COLOR_LIGHTBLUE = "<color=#add8e6ff>";
	private const string COLOR_NAVY = "<color=#000080ff>";
	private const string COLOR_TEAL = "<color=#008080ff>";
	private const string COLOR_BLACK = "<color=#000000ff>";

	private const string COLOR_LOADING_MODULE =	"<color=#7DFEC7FF>";

	private const string COLOR_END = "</color>";

	private const string BOLD_START = "<b>";
	private const string BOLD_END = "</b>";

	private const string ITALIC_START = "<i>";
	private const string ITALIC_END = "</i>";

	private const string SIZE_START = "<size=";
	private const string SIZE_MIDDLE = ">";
	private const string SIZE_END = "</size>";
	
	public static string Colored(this string text, int hex8Digits)
	{
		// x8 formats the int as eight lowercase hex digits with leading zeros, so 255 gives
		// <color=#000000ff>. The value is read as RGBA with alpha in the lowest byte, and a
		// negative int such as -1 becomes ffffffff.
		return COLOR_START + hex8Digits.ToString("x8") + COLOR_MID + text + COLOR_END;
	}
	
	public static string Green(this string text)
	{
		return COLOR_GREEN + text + COLOR_END;
	}
	
	public static string Orange(this string text)
	{
		return COLOR_ORANGE + text + COLOR_END;
	}
	
	public static string Blue(this string text)
	{
		return COLOR_BLUE + text + COLOR_END;
	}
	
	public static string Red(this string text)
	{
		return COLOR_RED + text + COLOR_END;
	}
	
	public static string Yellow(this string text)
	{
		return COLOR_YELLOW + text + COLOR_END;
	}
	
	public static string Magenta(this string text)
	{
		return COLOR_MAGENTA + text + COLOR_END;
	}
	
	public static string Grey(this string text)
	{
		return COLOR_GREY + text + COLOR_END;
	}
	
	public static string LightBlue(this string text)
	{
		return COLOR_LIGHTBLUE + text + COLOR_END;
	}
	
	public static string Navy(this string text)
	{
		return COLOR_NAVY + text + COLOR_END;
	}
	
	public static string Teal(this string text)
	{
		return COLOR_TEAL + text + COLOR_END;
	}

	public static string Black(this string text)
	{
		return COLOR_BLACK + text + COLOR_END;
	}


	public static string LoadingModuleColor(this string text)
	{
		return COLOR_LOADING_MODULE + text + COLOR_END;
	}

	/// <summary>
	/// Tags nest in call order, so "a".Bold().Red() gives
	/// &lt;color=#ff0000ff&gt;&lt;b&gt;a&lt;/b&gt;&lt;/color&gt;.
	/// </summary>
	public static string Bold(this string text)
	{
		return BOLD_START + text + BOLD_END;
	}

	public static string Italic(this string text)
	{
		return ITALIC_START + text + ITALIC_END;
	}

	public static string Sized(this string text, int size)
	{
		// size is inserted as an integer, so Sized("Hi", 20) gives <size=20>Hi</size>.
		return SIZE_START + size + SIZE_MIDDLE + text + SIZE_END;
	}
}
