// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    return new JSONLazyCreator();
                }
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    m_List.Add(value);
                }
                else
                {
                    m_List[aIndex] = value;
                }
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            // Enumerates a copy, so adding nodes while iterating works here; SimpleJSON yields
            // from the live list, where that would throw.
            get { return m_List.ToArray(); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                if (ReferenceEquals(m_List[i], null))
                {
                    sb.Append("null");
                }
                else
                {
                    m_List[i].Write(sb);
                }
            }
            sb.Append(']');
        }
    }
}
