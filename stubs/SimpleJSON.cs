// Stand-in for the SimpleJSON library: a small JSON tree written from the game's own callers.
// JSON.Parse reads text into JSONClass / JSONArray / JSONData nodes; a missing key or index gives a
// lazy node that compares equal to null, reads as 0 / false / "" and, when written through,
// creates the objects and arrays above it in its parent. ToString writes JSON that parses back to
// the same tree (numbers with InvariantCulture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazy(this, aKey, -1); }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazy(this, null, aIndex); }
            set { }
        }

        public virtual string Value
        {
            get { return ""; }
            set { SetData(value, true); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        // Writes a leaf value here; only leaves and lazy nodes take one.
        internal virtual void SetData(string aValue, bool aQuoted)
        {
        }

        public int AsInt
        {
            get
            {
                int v;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return v;
                return (int)AsFloat;
            }
            set { SetData(value.ToString(CultureInfo.InvariantCulture), false); }
        }

        public float AsFloat
        {
            get
            {
                float v;
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0f;
            }
            set { SetData(value.ToString("R", CultureInfo.InvariantCulture), false); }
        }

        /// <summary>
        /// Text that is neither true nor false is read through AsInt in this stub, so "0" and any
        /// non-numeric text give false; SimpleJSON itself returns true for any non-empty text
        /// there.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                    return v;
                return AsInt != 0;
            }
            set { SetData(value ? "true" : "false", false); }
        }

        public override string ToString()
        {
            return "";
        }

        // A null reference, a lazy (missing) node and the JSON literal null all count as null.
        internal static bool IsNull(JSONNode aNode)
        {
            if (ReferenceEquals(aNode, null) || aNode is JSONLazy)
                return true;
            JSONData data = aNode as JSONData;
            return !ReferenceEquals(data, null) && !data.quoted && data.data == "null";
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(b, null))
                return IsNull(a);
            string s = b as string;
            if (s != null)
                return (a is JSONData || a is JSONLazy) && a.Value == s;
            JSONNode n = b as JSONNode;
            if (!ReferenceEquals(n, null))
                return IsNull(a) && IsNull(n);
            return false;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? null : new JSONData(s, true);
        }

        /// <summary>
        /// Any parse failure gives null in this stub, while SimpleJSON throws on some malformed
        /// text, such as too many closing brackets or unbalanced quotation marks.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
                return null;
            int i = 0;
            try
            {
                SkipSpace(aJSON, ref i);
                if (i >= aJSON.Length)
                    return null;
                return ParseValue(aJSON, ref i);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                i++;
                SkipSpace(s, ref i);
                if (s[i] == '}')
                {
                    i++;
                    return obj;
                }
                while (true)
                {
                    SkipSpace(s, ref i);
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    if (s[i] != ':')
                        throw new FormatException("':' expected");
                    i++;
                    obj[key] = ParseValue(s, ref i);
                    SkipSpace(s, ref i);
                    if (s[i] == ',')
                    {
                        i++;
                        continue;
                    }
                    if (s[i] == '}')
                    {
                        i++;
                        return obj;
                    }
                    throw new FormatException("',' or '}' expected");
                }
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                i++;
                SkipSpace(s, ref i);
                if (s[i] == ']')
                {
                    i++;
                    return arr;
                }
                while (true)
                {
                    arr.list.Add(ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (s[i] == ',')
                    {
                        i++;
                        continue;
                    }
                    if (s[i] == ']')
                    {
                        i++;
                        return arr;
                    }
                    throw new FormatException("',' or ']' expected");
                }
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref i), true);

            // Number or literal (true, false, null).
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.'))
                i++;
            if (i == start)
                throw new FormatException("value expected");
            return new JSONData(s.Substring(start, i - start), false);
        }

        static string ParseString(string s, ref int i)
        {
            if (s[i] != '"')
                throw new FormatException("'\"' expected");
            i++;
            StringBuilder sb = new StringBuilder();
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c == '\\')
                {
                    c = s[i++];
                    switch (c)
                    {
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            i += 4;
                            break;
                        default: sb.Append(c); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            i++;
            return sb.ToString();
        }

        internal static string Quote(string aValue)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in aValue)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    /// A leaf: a string (quoted) or a number / true / false / null literal (unquoted).
    public class JSONData : JSONNode
    {
        internal string data;
        internal bool quoted;

        public JSONData(string aValue)
            : this(aValue, true)
        {
        }

        internal JSONData(string aValue, bool aQuoted)
        {
            data = aValue;
            quoted = aQuoted;
        }

        public override string Value
        {
            get { return data; }
            set { SetData(value, true); }
        }

        internal override void SetData(string aValue, bool aQuoted)
        {
            data = aValue;
            quoted = aQuoted;
        }

        public override string ToString()
        {
            return quoted ? Quote(data) : data;
        }
    }

    public class JSONClass : JSONNode
    {
        List<string> keys = new List<string>();
        Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (values.TryGetValue(aKey, out n))
                    return n;
                return new JSONLazy(this, aKey, -1);
            }
            set
            {
                // Storing null (or a missing node) leaves the key out.
                if (ReferenceEquals(value, null) || value is JSONLazy)
                {
                    if (values.Remove(aKey))
                        keys.Remove(aKey);
                    return;
                }
                if (!values.ContainsKey(aKey))
                    keys.Add(aKey);
                values[aKey] = value;
            }
        }

        public override int Count
        {
            get { return keys.Count; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(Quote(keys[i])).Append(':').Append(values[keys[i]].ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> list = new List<JSONNode>();
        // An index written past the end is appended; later reads and writes through that same
        // index reach the appended entry.
        Dictionary<int, int> appendedAt = new Dictionary<int, int>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex >= 0 && aIndex < list.Count)
                    return list[aIndex];
                int at;
                if (appendedAt.TryGetValue(aIndex, out at))
                    return list[at];
                return new JSONLazy(this, null, aIndex);
            }
            set
            {
                if (ReferenceEquals(value, null) || value is JSONLazy)
                    value = new JSONData("null", false);
                int at;
                if (aIndex >= 0 && aIndex < list.Count)
                {
                    list[aIndex] = value;
                }
                else if (appendedAt.TryGetValue(aIndex, out at))
                {
                    list[at] = value;
                }
                else
                {
                    list.Add(value);
                    appendedAt[aIndex] = list.Count - 1;
                }
            }
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(list[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    /// A missing key or index of its parent. Writing through it puts the created node (object,
    /// array or leaf) into the parent, creating the parent first when that is lazy too.
    internal class JSONLazy : JSONNode
    {
        JSONNode parent;
        string key;
        int index;
        JSONNode made;

        internal JSONLazy(JSONNode aParent, string aKey, int aIndex)
        {
            parent = aParent;
            key = aKey;
            index = aIndex;
        }

        JSONNode Container(bool aArray)
        {
            if (ReferenceEquals(made, null))
            {
                if (aArray)
                    made = new JSONArray();
                else
                    made = new JSONClass();
                Put(made);
            }
            return made;
        }

        void Put(JSONNode aNode)
        {
            if (key != null)
                parent[key] = aNode;
            else
                parent[index] = aNode;
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                if (!ReferenceEquals(made, null))
                    return made[aKey];
                return new JSONLazy(this, aKey, -1);
            }
            set { Container(false)[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (!ReferenceEquals(made, null))
                    return made[aIndex];
                return new JSONLazy(this, null, aIndex);
            }
            set { Container(true)[aIndex] = value; }
        }

        internal override void SetData(string aValue, bool aQuoted)
        {
            Put(new JSONData(aValue, aQuoted));
        }

        public override string ToString()
        {
            return "";
        }
    }
}
