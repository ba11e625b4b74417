// Stand-in for the NGUI kit's UILabel: a small working replacement, not NGUI.
// The text is kept as written; processedText drops the colour tags ("[ff0000]", "[-]") and
// wraps the words at lineWidth characters per line (0 = no wrapping).
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public float lineWidth = 0f;

	public string processedText
	{
		get { return Wrap(StripTags(text ?? ""), (int)lineWidth); }
	}

	// x = the longest processed line's length, y = the number of lines.
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = processedText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				if (line.Length > longest) longest = line.Length;
			}
			return new Vector2(longest, lines.Length);
		}
	}

	// The text is processed when read, so a refresh has nothing left to do.
	public void Update()
	{
	}

	static bool IsHex(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
	}

	// Removes "[rrggbb]" and "[-]"; other bracketed text stays.
	static string StripTags(string s)
	{
		StringBuilder sb = new StringBuilder();
		int i = 0;
		while (i < s.Length)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
				{
					i += 3;
					continue;
				}
				if (i + 7 < s.Length && s[i + 7] == ']')
				{
					bool hex = true;
					for (int k = 1; k <= 6; k++)
					{
						if (!IsHex(s[i + k])) hex = false;
					}
					if (hex)
					{
						i += 8;
						continue;
					}
				}
			}
			sb.Append(s[i]);
			i++;
		}
		return sb.ToString();
	}

	// Greedy word wrap; a word longer than the width gets a line of its own.
	static string Wrap(string s, int width)
	{
		s = s.Replace("\r", "");
		if (width <= 0) return s;
		StringBuilder sb = new StringBuilder();
		string[] lines = s.Split('\n');
		for (int l = 0; l < lines.Length; l++)
		{
			if (l > 0) sb.Append('\n');
			int used = 0;
			foreach (string word in lines[l].Split(' '))
			{
				if (used > 0 && used + 1 + word.Length > width)
				{
					sb.Append('\n');
					used = 0;
				}
				else if (used > 0)
				{
					sb.Append(' ');
					used++;
				}
				sb.Append(word);
				used += word.Length;
			}
		}
		return sb.ToString();
	}
}
