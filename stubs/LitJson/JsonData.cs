// Stand-in for LitJson: JsonData (object, array, string, int, double, bool values), JsonType and
// JsonMapper.ToObject, only the members this project calls; parsing and writing by .NET's JavaScriptSerializer.
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace LitJson
{
	public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

	public class JsonData : IEnumerable
	{
		private object m_value;
		private Dictionary<string, JsonData> m_dic;

		public JsonData() { }
		private JsonData(object value)
		{
			IDictionary<string, object> dic = value as IDictionary<string, object>;
			if (dic != null)
			{
				foreach (KeyValuePair<string, object> kvp in dic) this[kvp.Key] = new JsonData(kvp.Value);
				return;
			}
			if (value is decimal) value = (double)(decimal)value;
			m_value = value is object[] ? (object)new List<JsonData>(System.Array.ConvertAll((object[])value, v => new JsonData(v))) : value;
		}

		public JsonData this[string prop_name]
		{
			get { return m_dic[prop_name]; }
			set { if (m_dic == null) m_dic = new Dictionary<string, JsonData>(); m_dic[prop_name] = value; }
		}

		public JsonType GetJsonType()
		{
			if (m_dic != null) return JsonType.Object;
			if (m_value is IList) return JsonType.Array;
			if (m_value is string) return JsonType.String;
			if (m_value is int) return JsonType.Int;
			if (m_value is long) return JsonType.Long;
			if (m_value is double) return JsonType.Double;
			if (m_value is bool) return JsonType.Boolean;
			return JsonType.None;
		}

		public string ToJson() { return new JavaScriptSerializer().Serialize(_plain()); }

		/// <summary>
		/// An object gives its JSON text here, where LitJson's ToString gives the fixed text
		/// "JsonData object".
		/// </summary>
		public override string ToString() { return m_dic != null ? ToJson() : m_value + string.Empty; }

		private object _plain()
		{
			if (m_dic == null) return m_value is List<JsonData> ? ((List<JsonData>)m_value).ConvertAll(v => v._plain()) : m_value;
			Dictionary<string, object> dic = new Dictionary<string, object>();
			foreach (KeyValuePair<string, JsonData> kvp in m_dic) dic[kvp.Key] = kvp.Value._plain();
			return dic;
		}

		/// <summary>
		/// A value that is neither object nor array enumerates as empty here, where LitJson throws
		/// InvalidOperationException.
		/// </summary>
		public IEnumerator GetEnumerator() { return ((IEnumerable)(m_dic != null ? (object)m_dic.Values : m_value as IList ?? new ArrayList())).GetEnumerator(); }

		internal static JsonData parse(string json) { return new JsonData(new JavaScriptSerializer().DeserializeObject(json)); }

		public static implicit operator JsonData(string data) { return new JsonData(data); }
		public static implicit operator JsonData(int data) { return new JsonData(data); }
		public static implicit operator JsonData(double data) { return new JsonData(data); }
		public static implicit operator JsonData(bool data) { return new JsonData(data); }
		public static explicit operator string(JsonData data) { return (string)data.m_value; }
		/// <summary>
		/// Convert turns any number, numeric string or bool into the target type here, whereas
		/// LitJson's int and double casts throw InvalidCastException when the held JSON type
		/// differs, for example a Double cast to int.
		/// </summary>
		public static explicit operator int(JsonData data) { return System.Convert.ToInt32(data.m_value); }
		public static explicit operator double(JsonData data) { return System.Convert.ToDouble(data.m_value); }
	}

	public class JsonMapper
	{
		public static JsonData ToObject(string json) { return JsonData.parse(json); }
	}
}
