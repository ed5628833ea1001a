/*
 * Keeps program settings as a list of tab-separated "item<TAB>value" lines, read from and written
 * back to Properties.txt in a given folder. Load fills the list and remembers the file's path, and
 * Save reuses that path when given no folder. Defualt appends entries. The getters and setters
 * find an entry by item name through a linear Search, so an item must already be in the list
 * before Set can change it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ウエイト日誌
{
    /// <summary>
    /// Propertiesクラスのインスタンス。Textデータからリストに読み込む
    /// </summary>
    public class PropertyClass
    {
        public PropertyClass() { }

        /// <summary>
        /// Each line is kept exactly as read; the first tab separates the item name from its value.
        /// </summary>
        public List<string> list = new List<string>();

        private string absolutePath = "";
        private readonly string filename = "Properties.txt";

        /// <summary>
        /// テキストデータからリストに読み込む
        /// </summary>
        public int Load(string folder)
        {
            list.Clear();
            absolutePath = Path.Combine(folder, filename);
            // A missing file leaves the list empty and returns -1, but the path above is still
            // remembered for a later Save.
            if (!File.Exists(absolutePath)) return -1;

            StreamReader sr = new(absolutePath, Encoding.UTF8);
            using (sr)
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    list.Add(line);
                }
            }
            return 0;
        }

        /// <summary>
        /// リストからテキストデータを保存する
        /// </summary>
        public void Save(string folder = "")
        {
            string path = absolutePath;
            // With no folder, the path from the last Load is used.
            if (folder != "")
                path = Path.Combine(folder, filename);
            using StreamWriter sr = new(path, false, Encoding.UTF8);
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                sr.WriteLine(list[i]);
            }
        }

        /// <summary>
        /// デフォルトの設定値をリストに追加
        /// </summary>
        /// <param name="item"></param>
        /// <param name="data"></param>
        public void Defualt(string item, string data)
        {
            // Appends without checking for an entry of the same name; Search returns the first
            // match, so a later duplicate is never read or changed.
            list.Add(item + "\t" +data);
        }

        /// <summary>
        /// 文字列プロパティのゲッター
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetString(string item)
        {
            if (Search(item, out string data) == -1) return "";
            return data;
        }

        /// <summary>
        /// 整数プロパティのゲッター
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetInt(string item)
        {
            if (Search(item, out string data) == -1) return 0;
            // A missing item and a value that is not an integer both give 0.
            _ = int.TryParse(data, out int ndata);
            return ndata;
        }

        /// <summary>
        /// 文字列プロパティのセッター
        /// </summary>
        /// <param name="item"></param>
        /// <param name="data"></param>
        public void Set(string item, string data)
        {
            int n;
            n = Search(item, out _);
            // An unknown item is ignored rather than added.
            if (n == -1) return;

            list[n] = item + "\t" + data;
        }

        /// <summary>
        /// 整数プロパティのセッター
        /// </summary>
        /// <param name="item"></param>
        /// <param name="data"></param>
        public void Set(string item, int data)
        {
            int n;
            n = Search(item, out _);
            if (n == -1) return;

            list[n] = item + "\t" + data.ToString();
        }

        /// <summary>
        /// システムリストを引数で指定した文字列で検索する
        /// </summary>
        /// <param name="item"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private int Search(string item, out string data)
        {
            data = "";
            for (int i = 0; i < list.Count; i++)
            {
                // For "width\t800" the split gives "width" and "800", so 800 goes out through data
                // along with this line's index.
                string[] things = list[i].Split('\t');
                if (things[0].Equals(item))
                {
                    data = things[1];
                    return i;
                }
            }
            return -1;
        }
    }
}
