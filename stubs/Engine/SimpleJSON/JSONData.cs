// Stand-in for SimpleJSON's JSONData: a value node (string, number, bool or null) keeping its text.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        public enum Kind { String, Number, Bool, Null }

        private string m_Data;
        private Kind m_Kind;

        public JSONData(string aData)
        {
            m_Data = aData;
            m_Kind = Kind.String;
        }

        public JSONData(string aData, Kind aKind)
        {
            m_Data = aData;
            m_Kind = aKind;
        }

        public JSONData(int aData)
            : this(aData.ToString(CultureInfo.InvariantCulture), Kind.Number)
        {
        }

        public JSONData(float aData)
            : this(aData.ToString("R", CultureInfo.InvariantCulture), Kind.Number)
        {
        }

        public JSONData(double aData)
            : this(aData.ToString("R", CultureInfo.InvariantCulture), Kind.Number)
        {
        }

        public JSONData(bool aData)
            : this(aData ? "true" : "false", Kind.Bool)
        {
        }

        public override string Value
        {
            get { return m_Data ?? ""; }
            set
            {
                m_Data = value;
                m_Kind = Kind.String;
            }
        }

        internal override bool IsMissing
        {
            get { return m_Kind == Kind.Null; }
        }

        internal override void Write(StringBuilder sb)
        {
            if (m_Kind == Kind.String)
            {
                WriteString(sb, m_Data);
            }
            else
            {
                sb.Append(m_Kind == Kind.Null ? "null" : m_Data);
            }
        }
    }
}
