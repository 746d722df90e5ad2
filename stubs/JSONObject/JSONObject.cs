// Stand-in for the JSONObject asset (the JSON class the scripts build socket messages with and
// read server replies through). Written from its callers in src/; parsing and string/number
// text go through Newtonsoft.Json.
//
// A JSONObject is one JSON value: null, string, number, bool, object or array. Objects and
// arrays hold their children as JSONObjects, so a child added with AddField/Add is shared with
// its parent: filling the child later still shows in the parent's ToString().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    enum Kind { Null, String, Number, Bool, Object, Array }

    Kind kind = Kind.Null;
    string text;                 // a string's value, or a number's JSON text
    bool flag;                   // a bool's value
    List<string> names;          // an object's field names, in order
    List<JSONObject> items;      // an object's field values, or an array's elements

    /// <summary>A null value; it prints "null" until a field or element is added.</summary>
    public JSONObject() { }

    /// <summary>
    /// Parses JSON text. Empty text gives a null value; text that is not JSON gives a string
    /// value holding that text. Never throws.
    /// </summary>
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return;
        JToken token = TryParse(json);
        if (token == null)
        {
            kind = Kind.String;
            text = json;
            return;
        }
        CopyFrom(FromToken(token));
    }

    static JToken TryParse(string json)
    {
        try
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                // Keep date-like strings as strings, exactly as sent.
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(reader);
                // Anything after the value (other than whitespace/comments) is not JSON.
                while (reader.Read())
                    if (reader.TokenType != JsonToken.Comment)
                        return null;
                return token;
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static JSONObject FromToken(JToken token)
    {
        var o = new JSONObject();
        switch (token.Type)
        {
            case JTokenType.Object:
                o.MakeObject();
                foreach (JProperty p in ((JObject)token).Properties())
                {
                    o.names.Add(p.Name);
                    o.items.Add(FromToken(p.Value));
                }
                break;
            case JTokenType.Array:
                o.MakeArray();
                foreach (JToken t in (JArray)token)
                    o.items.Add(FromToken(t));
                break;
            case JTokenType.Integer:
                o.kind = Kind.Number;
                o.text = Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
                break;
            case JTokenType.Float:
                o.kind = Kind.Number;
                o.text = NumberText(Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture));
                break;
            case JTokenType.Boolean:
                o.kind = Kind.Bool;
                o.flag = (bool)((JValue)token).Value;
                break;
            case JTokenType.Null:
            case JTokenType.Undefined:
                break;
            default:
                // Strings, and anything else Newtonsoft hands back as a scalar, keep their text.
                o.kind = Kind.String;
                o.text = Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
                break;
        }
        return o;
    }

    /// <summary>Whole numbers print without ".0"; others in their shortest round-trip form.</summary>
    static string NumberText(double d)
    {
        if (Math.Floor(d) == d && Math.Abs(d) < 1e15)
            return ((long)d).ToString(CultureInfo.InvariantCulture);
        return d.ToString("R", CultureInfo.InvariantCulture);
    }

    void CopyFrom(JSONObject o)
    {
        kind = o.kind; text = o.text; flag = o.flag; names = o.names; items = o.items;
    }

    void MakeObject()
    {
        if (kind == Kind.Object) return;
        kind = Kind.Object; text = null; names = new List<string>(); items = new List<JSONObject>();
    }

    void MakeArray()
    {
        if (kind == Kind.Array) return;
        kind = Kind.Array; text = null; names = null; items = new List<JSONObject>();
    }

    static JSONObject Str(string s) =>
        s == null ? new JSONObject() : new JSONObject { kind = Kind.String, text = s };
    static JSONObject Num(string t) => new JSONObject { kind = Kind.Number, text = t };
    static JSONObject Bool(bool b) => new JSONObject { kind = Kind.Bool, flag = b };
    // float goes through its own shortest text, so 0.1f prints 0.1, not 0.100000001490116.
    static string FloatText(float f) =>
        NumberText(double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));

    // ---- objects ----

    /// <summary>Sets a field (replacing one of the same name); makes this value an object.</summary>
    public void AddField(string name, JSONObject value)
    {
        MakeObject();
        if (value == null) value = new JSONObject();
        int i = names.IndexOf(name);
        if (i >= 0) items[i] = value;
        else { names.Add(name); items.Add(value); }
    }
    public void AddField(string name, string value) => AddField(name, Str(value));
    public void AddField(string name, int value) => AddField(name, Num(value.ToString(CultureInfo.InvariantCulture)));
    public void AddField(string name, float value) => AddField(name, Num(FloatText(value)));
    public void AddField(string name, bool value) => AddField(name, Bool(value));

    /// <summary>The field's value (shared, not copied), or null when absent or not an object.</summary>
    public JSONObject GetField(string name)
    {
        if (kind != Kind.Object) return null;
        int i = names.IndexOf(name);
        return i >= 0 ? items[i] : null;
    }

    public bool HasField(string name) => kind == Kind.Object && names.Contains(name);

    /// <summary>An object's field names in order (a copy); empty for other values.</summary>
    public List<string> keys => kind == Kind.Object ? new List<string>(names) : new List<string>();

    // ---- arrays ----

    /// <summary>Appends an element; makes this value an array.</summary>
    public void Add(JSONObject value)
    {
        MakeArray();
        items.Add(value ?? new JSONObject());
    }
    public void Add(string value) => Add(Str(value));
    public void Add(int value) => Add(Num(value.ToString(CultureInfo.InvariantCulture)));

    // ---- both ----

    /// <summary>Fields of an object or elements of an array; 0 for other values.</summary>
    public int Count => items == null ? 0 : items.Count;

    /// <summary>The i-th element of an array, or the i-th field value of an object.</summary>
    public JSONObject this[int index]
    {
        get
        {
            if (items == null) throw new IndexOutOfRangeException("JSONObject is not an object or array");
            return items[index];
        }
    }

    /// <summary>Removes all fields or elements (an object stays an object, an array an array).</summary>
    public void Clear()
    {
        if (names != null) names.Clear();
        if (items != null) items.Clear();
    }

    /// <summary>Compact JSON text: strings quoted, whole numbers without ".0", null as null.</summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    void Write(StringBuilder sb)
    {
        switch (kind)
        {
            case Kind.Null: sb.Append("null"); break;
            case Kind.String: sb.Append(JsonConvert.ToString(text)); break;
            case Kind.Number: sb.Append(text); break;
            case Kind.Bool: sb.Append(flag ? "true" : "false"); break;
            case Kind.Object:
                sb.Append('{');
                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append(JsonConvert.ToString(names[i])).Append(':');
                    items[i].Write(sb);
                }
                sb.Append('}');
                break;
            case Kind.Array:
                sb.Append('[');
                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    items[i].Write(sb);
                }
                sb.Append(']');
                break;
        }
    }
}
