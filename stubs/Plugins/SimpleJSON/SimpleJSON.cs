// Stand-in for the SimpleJSON library: a JSON tree (objects, arrays, values kept as strings)
// parsed through System.Text.Json and written back as compact or indented JSON.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A node of a JSON tree. Every value is held as the string the text gave, read through AsInt,
	/// AsBool ... ; a missing key reads as a node that equals null, has Value "" and can still be
	/// indexed or assigned into (the assignment then creates the object or array in its parent).
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int index] { get { return new JSONMissing(this, null); } }

		public virtual JSONNode this[string key] { get { return new JSONMissing(this, key); } set { } }

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string key, JSONNode item) { }

		internal void Add(JSONNode item) { Add(null, item); }

		public virtual int AsInt
		{
			get { int v; return int.TryParse(Value, out v) ? v : 0; }
		}

		/// <summary>"true"/"false", or a number that is not 0; any other text is true unless empty.</summary>
		public virtual bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v)) return v;
				double d;
				if (double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return d != 0;
				return !string.IsNullOrEmpty(Value);
			}
		}

		public static implicit operator JSONNode(string s) { return new JSONData(s); }

		public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONMissing) return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Compact JSON text of this node.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, null);
			return sb.ToString();
		}

		/// <summary>Indented JSON text, each nested line starting with prefix and three spaces per level.</summary>
		public virtual string ToString(string prefix)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, prefix ?? "");
			return sb.ToString();
		}

		/// <summary>Writes the node; indent null writes compact text.</summary>
		internal virtual void Write(StringBuilder sb, string indent) { sb.Append("\"\""); }

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s ?? "")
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
			sb.Append('"');
		}

		/// <summary>Parses JSON text; numbers, true, false and null keep their text as the value.</summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(text, options))
			{
				return FromElement(doc.RootElement);
			}
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					obj.Add(p.Name, FromElement(p.Value));
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					arr.Add(FromElement(item));
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString());
			default:
				return new JSONData(e.GetRawText());
			}
		}
	}

	/// <summary>
	/// A JSON array: reading past its end gives a missing node, and assigning through that node
	/// appends to the array.
	/// </summary>
	public class JSONArray : JSONNode
	{
		List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= items.Count)
					return new JSONMissing(this, null);
				return items[index];
			}
		}

		public override int Count { get { return items.Count; } }

		public override void Add(string key, JSONNode item) { items.Add(item); }

		internal override void Write(StringBuilder sb, string indent)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				if (indent != null) sb.Append('\n').Append(indent).Append("   ");
				items[i].Write(sb, indent == null ? null : indent + "   ");
			}
			if (indent != null && items.Count > 0) sb.Append('\n').Append(indent);
			sb.Append(']');
		}
	}

	/// <summary>
	/// A JSON object keeping its keys in the order they were added; adding an existing key replaces
	/// its value.
	/// </summary>
	public class JSONClass : JSONNode
	{
		OrderedDictionary<string, JSONNode> fields = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				if (key != null && fields.TryGetValue(key, out node))
					return node;
				return new JSONMissing(this, key);
			}
			set { Add(key, value); }
		}

		public override JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= fields.Count)
					return new JSONMissing(this, null);
				return fields.GetAt(index).Value;
			}
		}

		public override int Count { get { return fields.Count; } }

		public override void Add(string key, JSONNode item)
		{
			if (string.IsNullOrEmpty(key))
				key = System.Guid.NewGuid().ToString();
			fields[key] = item;
		}

		internal override void Write(StringBuilder sb, string indent)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in fields)
			{
				if (!first) sb.Append(',');
				first = false;
				if (indent != null) sb.Append('\n').Append(indent).Append("   ");
				WriteString(sb, pair.Key);
				sb.Append(indent != null ? " : " : ":");
				pair.Value.Write(sb, indent == null ? null : indent + "   ");
			}
			if (indent != null && fields.Count > 0) sb.Append('\n').Append(indent);
			sb.Append('}');
		}
	}

	/// <summary>
	/// A JSON value held as its string; it is written back as a JSON string.
	/// </summary>
	public class JSONData : JSONNode
	{
		string data;

		public JSONData(string data) { this.data = data; }

		public override string Value { get { return data; } }

		internal override void Write(StringBuilder sb, string indent) { WriteString(sb, data); }
	}

	/// <summary>
	/// Short name for JSONNode.Parse.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}

	/// <summary>
	/// What a missing key or index reads as: equal to null, Value "", and on assignment it puts a
	/// new object or array (holding the assigned value) into its parent at that place.
	/// </summary>
	internal class JSONMissing : JSONNode
	{
		JSONNode parent;
		string key;

		public JSONMissing(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		void Set(JSONNode node)
		{
			if (key == null)
				parent.Add(node);
			else
				parent.Add(key, node);
			parent = null;
		}

		public override JSONNode this[int index]
		{
			get { return new JSONMissing(this, null); }
		}

		public override JSONNode this[string key]
		{
			get { return new JSONMissing(this, key); }
			set
			{
				JSONClass tmp = new JSONClass();
				tmp.Add(key, value);
				Set(tmp);
			}
		}

		public override void Add(string key, JSONNode item)
		{
			if (key == null)
			{
				JSONArray tmp = new JSONArray();
				tmp.Add(item);
				Set(tmp);
			}
			else
			{
				JSONClass tmp = new JSONClass();
				tmp.Add(key, item);
				Set(tmp);
			}
		}
	}
}
