// Stands in for SimpleJSON (JSON reader of the news), built on System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Wrap(JsonNode.Parse(aJSON)); }
	}

	// A node over a System.Text.Json node; a missing key (or JSON null) gives a node that equals null.
	public class JSONNode
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		internal readonly JsonNode node;

		internal JSONNode(JsonNode node) { this.node = node; }

		internal static JSONNode Wrap(JsonNode n) { return n is JsonArray ? new JSONArray(n) : new JSONNode(n); }

		public static JSONNode LoadFromStream(Stream aData) { return Wrap(JsonNode.Parse(aData)); }

		/// <summary>
		/// Get only, so a missing key stays missing; in SimpleJSON the indexer can also set, and
		/// assigning through a missing key adds that key.
		/// </summary>
		public JSONNode this[string aKey] {
			get { JsonObject o = node as JsonObject; return Wrap(o == null ? null : o[aKey]); }
		}

		public string Value {
			get {
				JsonValue v = node as JsonValue;
				if (v == null) return "";
				return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
			}
		}

		public int AsInt { get { int r; return int.TryParse(Value, out r) ? r : 0; } }

		public bool AsBool { get { bool r; return bool.TryParse(Value, out r) ? r : !string.IsNullOrEmpty(Value); } }

		public JSONArray AsArray { get { return this as JSONArray ?? (node == null ? new JSONArray(new JsonArray()) : null); } }

		public IEnumerable<JSONNode> Childs {
			get {
				if (node is JsonArray) foreach (JsonNode n in (JsonArray)node) yield return Wrap(n);
				else if (node is JsonObject) foreach (KeyValuePair<string, JsonNode> p in (JsonObject)node) yield return Wrap(p.Value);
			}
		}

		public override string ToString() { return node == null ? "" : node.ToJsonString(options); }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public static implicit operator JSONNode(string s) { return new JSONNode(JsonValue.Create(s)); }

		// A missing node equals null; a node equals a string holding its value.
		public static bool operator ==(JSONNode a, object b)
		{
			object x = Present(a), y = b is JSONNode ? Present((JSONNode)b) : b;
			if (x == null || y == null) return x == null && y == null;
			// A string is matched by value here; SimpleJSON's == compares references, so a node
			// never equals a string there.
			if (y is string) return ((JSONNode)x).Value == (string)y;
			return y is JSONNode && ReferenceEquals(((JSONNode)x).node, ((JSONNode)y).node);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		static JSONNode Present(JSONNode n) { return (object)n == null || n.node == null ? null : n; }
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonNode node) : base(node) { }
	}
}
