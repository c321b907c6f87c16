// Stand-in for SimpleJSON's JSONClass: a JSON object, keys kept in insertion order.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (aKey != null && m_Dict.TryGetValue(aKey, out node))
                {
                    return node;
                }
                // SimpleJSON's missing-key node keeps this object and the key, so assigning
                // through it adds the key. The node made here has no such link, so writes to it
                // are lost.
                return new JSONLazyCreator();
            }
            set { m_Dict[aKey] = value; }
        }

        // By position, in key order (as SimpleJSON's JSONClass does).
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                {
                    return new JSONLazyCreator();
                }
                return m_Dict.GetAt(aIndex).Value;
            }
            set
            {
                if (aIndex >= 0 && aIndex < m_Dict.Count)
                {
                    m_Dict.SetAt(aIndex, value);
                }
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_Dict.Values.ToArray(); }
        }

        public override IEnumerable<string> Keys
        {
            get { return m_Dict.Keys.ToArray(); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (string.IsNullOrEmpty(aKey))
            {
                aKey = System.Guid.NewGuid().ToString();
            }
            m_Dict[aKey] = aItem;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, pair.Key);
                sb.Append(':');
                if (ReferenceEquals(pair.Value, null))
                {
                    sb.Append("null");
                }
                else
                {
                    pair.Value.Write(sb);
                }
            }
            sb.Append('}');
        }
    }
}
