// Replacement for the SimpleJSON plug-in (namespace SimpleJSON): JSON.Parse really parses, handing
// on to System.Text.Json, into read-only JSONNode trees. As in the lenient original, asking for a
// key or an index that is not there gives an empty node (Value "", AsInt 0, Count 0) rather than
// an exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        /// <summary>
        /// Parses JSON text. Empty or blank text gives the empty node; malformed text throws.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return JSONNode.Missing;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON, Options))
                {
                    return JSONNode.From(doc.RootElement);
                }
            }
            catch (JsonException e)
            {
                throw new FormatException("JSON Parse: " + e.Message, e);
            }
        }
    }

    public class JSONNode
    {
        enum Kind
        {
            Missing,
            Null,
            Bool,
            Number,
            String,
            Array,
            Object
        }

        internal static readonly JSONNode Missing = new JSONNode(Kind.Missing, "");

        readonly Kind kind;
        // The text of a string, the source text of a number, "true"/"false" for a bool.
        readonly string text;
        // Array items, or object values in the order their keys first appear.
        readonly List<JSONNode> items;
        readonly List<string> keys;
        readonly Dictionary<string, int> keyIndex;

        JSONNode(Kind kind, string text)
        {
            this.kind = kind;
            this.text = text;
            if (kind == Kind.Array || kind == Kind.Object)
            {
                items = new List<JSONNode>();
            }
            if (kind == Kind.Object)
            {
                keys = new List<string>();
                keyIndex = new Dictionary<string, int>();
            }
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(Kind.Object, "");
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        JSONNode value = From(p.Value);
                        int at;
                        if (obj.keyIndex.TryGetValue(p.Name, out at))
                        {
                            // A repeated key keeps its first place and takes the last value.
                            obj.items[at] = value;
                        }
                        else
                        {
                            obj.keyIndex[p.Name] = obj.items.Count;
                            obj.keys.Add(p.Name);
                            obj.items.Add(value);
                        }
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode arr = new JSONNode(Kind.Array, "");
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.items.Add(From(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONNode(Kind.String, e.GetString());
                case JsonValueKind.Number:
                    return new JSONNode(Kind.Number, e.GetRawText());
                case JsonValueKind.True:
                    return new JSONNode(Kind.Bool, "true");
                case JsonValueKind.False:
                    return new JSONNode(Kind.Bool, "false");
                default:
                    return new JSONNode(Kind.Null, "");
            }
        }

        /// <summary>An object's member; anything else, or a missing key, gives the empty node.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                int at;
                if (kind == Kind.Object && aKey != null && keyIndex.TryGetValue(aKey, out at))
                {
                    return items[at];
                }
                return Missing;
            }
        }

        /// <summary>An array's item, or an object's value by position; out of range gives the empty node.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                if (items != null && aIndex >= 0 && aIndex < items.Count)
                {
                    return items[aIndex];
                }
                return Missing;
            }
        }

        /// <summary>
        /// A string's text, a number's source text, "true" or "false"; "" for null, arrays, objects
        /// and missing nodes.
        /// </summary>
        public string Value
        {
            get { return text; }
        }

        /// <summary>Items of an array, members of an object, 0 for anything else.</summary>
        public int Count
        {
            get { return items == null ? 0 : items.Count; }
        }

        /// <summary>The value as a whole number (a fractional number is truncated); 0 when it is not one.</summary>
        public int AsInt
        {
            get
            {
                if (kind == Kind.Bool)
                {
                    return text == "true" ? 1 : 0;
                }
                int i;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    return i;
                }
                double d;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    && d >= int.MinValue && d <= int.MaxValue)
                {
                    return (int)d;
                }
                return 0;
            }
        }

        /// <summary>The value as a number; 0 when it is not one.</summary>
        public float AsFloat
        {
            get
            {
                if (kind == Kind.Bool)
                {
                    return text == "true" ? 1f : 0f;
                }
                float f;
                if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    return f;
                }
                return 0f;
            }
        }

        /// <summary>
        /// true/false as written ("true"/"false" strings too, in any case); a number is true when it
        /// is not 0; any other non-empty text is true; empty, null and missing are false.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(text, out b))
                {
                    return b;
                }
                double d;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d != 0;
                }
                return !string.IsNullOrEmpty(text);
            }
        }

        /// <summary>The node's Value; a null reference gives null.</summary>
        public static implicit operator string(JSONNode d)
        {
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        /// <summary>The node as compact JSON text; the empty (missing) node gives "".</summary>
        public override string ToString()
        {
            if (kind == Kind.Missing)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions
                {
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                    SkipValidation = true
                };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        void Write(Utf8JsonWriter writer)
        {
            switch (kind)
            {
                case Kind.Object:
                    writer.WriteStartObject();
                    for (int i = 0; i < items.Count; i++)
                    {
                        writer.WritePropertyName(keys[i]);
                        items[i].Write(writer);
                    }
                    writer.WriteEndObject();
                    break;
                case Kind.Array:
                    writer.WriteStartArray();
                    foreach (JSONNode item in items)
                    {
                        item.Write(writer);
                    }
                    writer.WriteEndArray();
                    break;
                case Kind.String:
                    writer.WriteStringValue(text);
                    break;
                case Kind.Number:
                    writer.WriteRawValue(text, true);
                    break;
                case Kind.Bool:
                    writer.WriteBooleanValue(text == "true");
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }
    }
}
