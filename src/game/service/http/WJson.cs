/*
 * Converts between JSON text and plain .NET objects with a recursive parser and a recursive
 * encoder. jsonDecode moves one shared index, passed by ref, through _parse and _skip, then
 * requires that only whitespace remains. jsonEncode branches on the runtime type: null, strings,
 * bools, enums and other IConvertible values come first, then dictionaries and other enumerables.
 * Any other object falls back to a reflection pass over its public fields and properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace game.service.http
{
	/// <summary>
	/// JSON编解码：对象解为Hashtable，数组解为ArrayList，整数为int（超出则long），小数为double。
	/// </summary>
	public static class WJson
	{
		/// <summary>
		/// The argument's ToString() text is parsed, so a null argument throws before parsing
		/// starts. Trailing text, as in "1 2", raises FormatException naming the first leftover
		/// character and its index.
		/// </summary>
		public static object jsonDecode(object json)
		{
			string s = json.ToString();
			int i = 0;
			object result = _parse(s, ref i);
			_skip(s, ref i);
			if (i < s.Length)
				throw new FormatException("JSON: unexpected '" + s[i] + "' at " + i);
			return result;
		}

		public static string jsonEncode(object obj)
		{
			StringBuilder sb = new StringBuilder();
			_encode(obj, sb);
			return sb.ToString();
		}

		private static void _skip(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		/// <summary>
		/// Reads one value starting at i and leaves i just past it; the first non-space character
		/// picks the branch. Inside objects, arrays and strings the index is read without a length
		/// check, so truncated input such as "[1" or an unclosed string throws
		/// IndexOutOfRangeException from the string indexer.
		/// </summary>
		private static object _parse(string s, ref int i)
		{
			_skip(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				Hashtable hash = new Hashtable();
				i++;
				_skip(s, ref i);
				// The empty object must be caught here because the loop below always parses a key
				// first, and '}' cannot be parsed as a key.
				if (s[i] == '}') { i++; return hash; }
				while (true)
				{
					_skip(s, ref i);
					// Keys are parsed as any value and then cast, so a non-string key such as
					// {1:2} throws InvalidCastException.
					string key = (string)_parse(s, ref i);
					_skip(s, ref i);
					if (s[i++] != ':') throw new FormatException("JSON: ':' expected at " + (i - 1));
					// A repeated key overwrites the earlier value, so the last occurrence wins.
					hash[key] = _parse(s, ref i);
					_skip(s, ref i);
					c = s[i++];
					if (c == '}') return hash;
					if (c != ',') throw new FormatException("JSON: ',' or '}' expected at " + (i - 1));
				}
			}
			if (c == '[')
			{
				ArrayList list = new ArrayList();
				i++;
				_skip(s, ref i);
				if (s[i] == ']') { i++; return list; }
				while (true)
				{
					// A trailing comma such as [1,] is rejected: the next parse reads an empty
					// word and double.Parse throws.
					list.Add(_parse(s, ref i));
					_skip(s, ref i);
					c = s[i++];
					if (c == ']') return list;
					if (c != ',') throw new FormatException("JSON: ',' or ']' expected at " + (i - 1));
				}
			}
			if (c == '"')
			{
				StringBuilder sb = new StringBuilder();
				i++;
				// An escaped quote never ends this loop, because the backslash branch consumes it
				// together with the backslash.
				while (s[i] != '"')
				{
					c = s[i++];
					if (c != '\\') { sb.Append(c); continue; }
					c = s[i++];
					switch (c)
					{
						case 'n': sb.Append('\n'); break;
						case 't': sb.Append('\t'); break;
						case 'r': sb.Append('\r'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
						// Every other escaped character, including \", \\ and \/, is kept as
						// itself.
						default: sb.Append(c); break;
					}
				}
				i++;
				return sb.ToString();
			}
			// A bare word runs up to the next structural character or space, tab, CR or LF.
			int start = i;
			while (i < s.Length && "{}[],: \t\r\n".IndexOf(s[i]) < 0) i++;
			string word = s.Substring(start, i - start);
			switch (word)
			{
				case "true": return true;
				case "false": return false;
				case "null": return null;
			}
			int n;
			// Numbers are tried as int, then long, then double. "42" gives int 42, "3000000000" is
			// over int.MaxValue and gives long, and "1.5" or "1e3" give double. Invariant culture
			// keeps '.' as the decimal point, and an unquoted word that is none of these makes
			// double.Parse throw FormatException.
			if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
			long l;
			if (long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static void _encode(object obj, StringBuilder sb)
		{
			if (obj == null) { sb.Append("null"); return; }
			// Strings must be tested before IEnumerable below, because a string is also a sequence
			// of chars and would otherwise be written as an array.
			if (obj is string || obj is char)
			{
				sb.Append('"');
				foreach (char c in obj.ToString())
				{
					switch (c)
					{
						case '"': sb.Append("\\\""); break;
						case '\\': sb.Append("\\\\"); break;
						case '\n': sb.Append("\\n"); break;
						case '\r': sb.Append("\\r"); break;
						case '\t': sb.Append("\\t"); break;
						default:
							if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
							break;
					}
				}
				sb.Append('"');
				return;
			}
			if (obj is bool) { sb.Append((bool)obj ? "true" : "false"); return; }
			// Enums are written as their number rather than their name. This test must come before
			// IConvertible, which enums also implement and which would print the name.
			if (obj is Enum) { sb.Append(Convert.ToInt64(obj)); return; }
			// Numbers are formatted with invariant culture, so 1.5 is written as 1.5 whatever the
			// current culture is.
			if (obj is IConvertible) { sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture)); return; }
			if (obj is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry de in (IDictionary)obj)
				{
					if (!first) sb.Append(',');
					first = false;
					// Keys are turned into strings first, so an integer key 1 is written as the
					// quoted name "1".
					_encode(de.Key.ToString(), sb);
					sb.Append(':');
					_encode(de.Value, sb);
				}
				sb.Append('}');
				return;
			}
			if (obj is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object o in (IEnumerable)obj)
				{
					if (!first) sb.Append(',');
					first = false;
					_encode(o, sb);
				}
				sb.Append(']');
				return;
			}
			// Any other object becomes a Hashtable of its public instance fields and readable
			// non-indexed properties, which is then written as a JSON object. A property with a
			// field's name overwrites that field, and the Hashtable does not keep declaration
			// order.
			Hashtable fields = new Hashtable();
			foreach (FieldInfo fi in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				fields[fi.Name] = fi.GetValue(obj);
			foreach (PropertyInfo pi in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (pi.CanRead && pi.GetIndexParameters().Length == 0) fields[pi.Name] = pi.GetValue(obj, null);
			_encode(fields, sb);
		}
	}
}
