using System.IO;
using System.Xml;

namespace ウエイト日誌
{
    /// <summary>
    /// Stores settings in an XML file as /root/section/key elements whose text is the value; every
    /// read and write goes through that path.
    /// </summary>
    public class ProfileClass
    {
        public ProfileClass()
        {
            document = new XmlDocument();
        }

        private readonly XmlDocument document;

        /// <summary>
        /// プロファイルの読み込み
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public bool Load(string folder = "")
        {
            // With no folder the name is relative, so the file lands in the current directory,
            // which UserClass.ProfileLoad sets to the user's folder beforehand.
            string filename = "Profile.xml";

            if (folder != "")
                filename = Path.Combine(folder, "Profile.xml");
            try
            {
                document.Load(filename);
            }
            catch (FileNotFoundException)
            {
                // A missing file gets a fresh empty root element, so later writes always have a
                // DocumentElement to append to.
                document.CreateComment("--");
                XmlElement elem1 = document.CreateElement("root");
                document.AppendChild(elem1);
            }
            catch (System.Exception)
            {
                // Any other load failure, such as a malformed file or a missing folder, also
                // starts from an empty root element, so later writes still work, and reports false.
                document.AppendChild(document.CreateElement("root"));
                return false;
            }
            // True for a loaded file and for a new one.
            return true;
        }

        public bool Save(string folder = "")
        {
            string filename = "Profile.xml";

            if (folder != "")
                filename = Path.Combine(folder, "Profile.xml");
            try
            {
                document.Save(filename);
            }
            catch (System.Exception)
            {
                // A failed save reports false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 文字列書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteString(string section, string key, string data)
        {
            // (1) "root"要素から"/とsection"で指定された要素を検索
            XmlNode Node1 = document.SelectSingleNode("/root/" + section);

            // (2)　存在しない場合は、addElement
            if (Node1 == null)
            {
                // The section element is added under the document element, which Load guarantees
                // exists; calling this before Load would find no root.
                XmlElement elem1 = document.CreateElement(section);
                _ = document.DocumentElement.AppendChild(elem1);
                Node1 = document.SelectSingleNode("/root/" + section);
            }
            // Node1[key] matches only the first child element with that name, so duplicate keys in
            // the file are ignored after the first.
            XmlElement elem2 = Node1[key];
            if (elem2 == null)
            {
                elem2 = document.CreateElement(key);
                XmlNode Node2 = Node1.AppendChild(elem2);
                XmlText Node3 = document.CreateTextNode(data);
                _ = Node2.AppendChild(Node3);
            }
            else
            {
                //要素value設定
                elem2.InnerText = data;
            }
        }

        /// <summary>
        /// 文字列の列書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteStringArray(string section, string key, string[] data)
        {
            string str;

            try
            {
                str = "";
                // Joins with commas and no escaping, so an item that itself contains a comma
                // splits into extra items on read.
                for (int i = 0; i < data.Length; i++)
                {
                    str += data[i];
                    if (i == data.Length - 1) break;
                    str += ",";
                }
            }
            catch
            {
                // A null array writes an empty string rather than throwing.
                str = "";
            }
            WriteString(section, key, str);
        }

        /// <summary>
        /// 数値書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteInt(string section, string key, int data)
        {
            string str;

            try
            {
                str = data.ToString();
            }
            catch
            {
                str = "";
            }
            WriteString(section, key, str);
        }

        /// <summary>
        /// 数値の列書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteIntArray(string section, string key, int[] data)
        {
            string str;

            try
            {
                str = "";
                for (int i = 0; i < data.Length; i++)
                {
                    str += data[i].ToString();
                    if (i == data.Length - 1) break;
                    str += ",";
                }
            }
            catch
            {
                str = "";
            }
            WriteString(section, key, str);
        }

        /// <summary>
        /// 数値書き込み 1桁小数付き
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteDouble1(string section, string key, double data)
        {
            string str;

            try
            {
                // One decimal place, rounded; for example 65.25 is written as "65.3" under an
                // invariant-style culture, and the separator follows the current culture.
                str = data.ToString("####0.0");
            }
            catch
            {
                str = "";
            }
            WriteString(section, key, str);
        }

        /// <summary>
        /// 論理値の書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteBool(string section, string key, bool? data)
        {
            string str = "0";
            // Null and false are both stored as "0".
            if (data == true) str = "1";
            WriteString(section, key, str);
        }

        /// <summary>
        /// 文字列読む込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public string ReadString(string section, string key, string defualtData = "")
        {
            XmlNode Node1 = document.SelectSingleNode("/root/" + section);
            // The default is returned both when the section is missing and when the key is
            // missing; an element present but empty returns "".
            if (Node1 == null) return defualtData;

            XmlElement elem = Node1[key];
            if (elem == null) return defualtData;

            return elem.InnerText;
        }

        /// <summary>
        /// 文字列の列読み込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public string[] ReadStringArray(string section, string key, string defualtData = "")
        {
            string str;
            str = ReadString(section, key, defualtData);

            // An empty value still yields one element, [""], never an empty array.
            string[] strArray = str.Split(',');
            return strArray;
        }

        /// <summary>
        /// 数値読み込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public int ReadInt(string section, string key, string defualtData = "")
        {
            int n;
            string str;
            str = ReadString(section, key, defualtData);
            // An unparsable or empty value gives 0, not the default; the default only helps when
            // it is itself numeric.
            int.TryParse(str, out n);
            return n;
        }

        /// <summary>
        /// 数値の列読み込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public int[] ReadIntArray(string section, string key, string defualtData = "")
        {
            int[] iArray;
            int n;
            string str = ReadString(section, key, defualtData);
            string[] strArray = str.Split(',');
            // Each field that fails to parse becomes 0, so "3,,5" reads as [3, 0, 5].
            iArray = new int[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                int.TryParse(strArray[i], out n);
                iArray[i] =n;
            }
            return iArray;
        }

        /// <summary>
        /// 数値読み込み 1桁小数付き
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public double ReadDouble1(string section, string key, string defualtData = "0.0")
        {
            double d;
            // Parse failure returns 0 regardless of the default passed in.
            if (!double.TryParse(ReadString(section, key, defualtData), out d)) return 0;
            return d;
        }

        /// <summary>
        /// 論理値の読み込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defualtData"></param>
        /// <returns></returns>
        public bool ReadBool(string section, string key, bool? defualtData = true)
        {
            string str = "0";
            if (defualtData == true) str = "1";
            // Only the exact text "1" counts as true; any other stored value reads as false even
            // when the default is true.
            if (ReadString(section, key, str) == "1") return true;
            return false;
        }


    }
}
