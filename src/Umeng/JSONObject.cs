/*
 * Implements the object node of a JSON tree as a Dictionary from key to JSONNode, with lookup and
 * replacement by key or by enumeration position, removal, child enumeration, compact and indented
 * text output, and binary serialization. Every write path swaps a null value for a JSONNull, so
 * stored values are never null. Reading a missing key returns a new JSONLazyCreator built from
 * this object and the key instead of null. The static JSON class only forwards Parse to
 * JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Runtime.InteropServices;

#region JSON
namespace Umeng
{
    /// <summary>
    /// Represents a json object, is a collection of key/value pair.
    /// </summary>
    public class JSONObject : JSONNode, IEnumerable
    {
        /// <summary>
        /// Positions used by the int indexer and Remove(int) follow this dictionary's enumeration
        /// order, and removing an entry moves later entries down one position.
        /// </summary>
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public JSONObject()
        {
        }

        /// <summary>
        /// Gets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Umeng.JSONObject"/> is object.
        /// </summary>
        /// <value><c>true</c> if is object; otherwise, <c>false</c>.</value>
        public override bool IsObject { get { return true; } }

        /// <summary>
        /// Gets or sets the <see cref="Umeng.JSONObject"/> with the specified aKey.
        /// </summary>
        /// <param name="aKey">A key.</param>
        public override JSONNode this[string aKey]
        {
            get
            {
                // The read itself adds nothing to m_Dict; a missing key yields a fresh
                // JSONLazyCreator each time.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Umeng.JSONObject"/> with the specified aIndex.
        /// </summary>
        /// <param name="aIndex">A index.</param>
        public override JSONNode this[int aIndex]
        {
            get
            {
                // An out-of-range index gives null, unlike the string indexer; ElementAt walks the
                // dictionary, so the cost grows with the index.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                // An out-of-range index is ignored silently, so this setter never adds an entry;
                // it only replaces the value at an existing position and keeps that entry's key.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();

            // Null or empty keys are stored under a fresh Guid string, so such items are always
            // appended and never collide, while a repeated real key overwrites its old value.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        /// <summary>
        /// Remove the specified aKey.
        /// </summary>
        /// <param name="aKey">A key.</param>
        public override JSONNode Remove(string aKey)
        {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        /// <summary>
        /// Remove the specified aIndex.
        /// </summary>
        /// <param name="aIndex">A index.</param>
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // Matches by the == operator and removes only the first match; when nothing
                // matches, First throws and the catch returns null.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        /// <summary>
        /// Yields each entry boxed as KeyValuePair&lt;string, JSONNode&gt;, so a foreach over the
        /// object must cast to that pair to reach the keys; Children yields only the values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // "{" alone has length 1 and any entry makes the string longer than 2, so a comma
                // goes before every entry but the first, e.g. {"a":1, "b":2}; an object with no
                // entries gives {}.
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
            }
            result += "}";
            return result;
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Same separator test, starting from "{ " of length 2; each child gets the prefix
                // grown by one indent.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + aIndent + "\"" + JSONNode.Escape(N.Key) + "\" : ";
                result += N.Value.ToString(aIndent, aPrefix + aIndent);
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Layout is a type-tag byte, a 4-byte count, then for each entry the key as a
            // BinaryWriter length-prefixed string followed by the child's own serialized form; a
            // reader must consume them in this order.
            aWriter.Write((byte)JSONNodeType.Object);
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }


    }
    /// <summary>
    /// Json.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
#endregion JSON
