// Stand-in for the SimpleJSON library: JSON.Parse, JSONNode with string indexers, JSONClass,
// JSONArray and JSONData, string conversions and ToString writing JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual string Value { get { return ToString(); } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		/// <summary>
		/// This conversion is explicit in this stub, so reading a node as text needs a (string)
		/// cast, whereas SimpleJSON converts a node to string implicitly.
		/// </summary>
		public static explicit operator string(JSONNode n) { return n == null ? null : n.Value; }

		internal static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	// An object: keys in insertion order.
	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string key]
		{
			get
			{
				foreach (var kv in items) if (kv.Key == key) return kv.Value;
				// A missing key gives plain null in this stub, whereas SimpleJSON gives a
				// placeholder node that compares equal to null and adds the key once something is
				// assigned to it.
				return null;
			}
			set
			{
				for (int i = 0; i < items.Count; i++)
					if (items[i].Key == key) { items[i] = new KeyValuePair<string, JSONNode>(key, value); return; }
				items.Add(new KeyValuePair<string, JSONNode>(key, value));
			}
		}

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (var kv in items) parts.Add(Quote(kv.Key) + ":" + (kv.Value == null ? "null" : kv.Value.ToString()));
			return "{" + string.Join(",", parts) + "}";
		}
	}

	public class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> items = new List<JSONNode>();

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (JSONNode n in items) parts.Add(n == null ? "null" : n.ToString());
			return "[" + string.Join(",", parts) + "]";
		}
	}

	// A plain value; numbers, booleans and null keep their literal text and are written unquoted.
	public class JSONData : JSONNode
	{
		readonly string value;
		readonly bool literal;

		public JSONData(string value) { this.value = value; }
		internal JSONData(string value, bool literal) { this.value = value; this.literal = literal; }

		public override string Value { get { return value; } }
		public override string ToString() { return literal ? value : Quote(value ?? ""); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int i = 0;
			JSONNode node = ParseValue(text, ref i);
			SkipSpace(text, ref i);
			if (i != text.Length) throw new FormatException("JSON: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static void Expect(string s, ref int i, char c)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected '" + c + "' at " + i);
			i++;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				var obj = new JSONClass();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					Expect(s, ref i, ':');
					obj[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.items.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
			string word = s.Substring(start, i - start);
			if (word == "true" || word == "false" || word == "null"
				|| double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
				return new JSONData(word, true);
			throw new FormatException("JSON: unexpected '" + (word.Length > 0 ? word : c.ToString()) + "' at " + start);
		}

		static string ParseString(string s, ref int i)
		{
			if (i >= s.Length || s[i] != '"') throw new FormatException("JSON: expected a string at " + i);
			i++;
			var sb = new StringBuilder();
			while (true)
			{
				if (i >= s.Length) throw new FormatException("JSON: unterminated string");
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (i >= s.Length) throw new FormatException("JSON: unterminated string");
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					default: sb.Append(e); break;
				}
			}
		}
	}
}
