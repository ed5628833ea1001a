/*
 * Holds food entries in a list kept sorted by FoodComparer, by date text first and meal code
 * second, so Get and Set can find an entry by binary search. Create sets today and empties the
 * list, and must run before Load. Load reads the tab-separated Shift_JIS file, keeps rows from the
 * last ten years up to today and sorts once at the end. Set inserts at the found position to keep
 * the order, and Save writes every named entry back.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.FileIO;
using System.Windows;
using System.IO;
using System.Text;

namespace ウエイト日誌
{
    /// <summary>
    /// FoodLog記録class
    /// </summary>
    public class FoodLogClass
    {
        private DateTime today;
        public List<FoodClass> log = new List<FoodClass>(); // 領域動的にしてみる
        public List<string> autoComplete = new List<string>();
        public List<string> autoComplete4 = new List<string>();
        private readonly string fname = "FoodLog.csv";
        public FoodLogClass()
        {
        }
        /// <summary>
        /// 今日を設定し、記録を消去する
        /// </summary>
        /// <param name="day">今日</param>
        public void Create(DateTime day)
        {
            today = day;
            log.Clear();
        }
        /// <summary>
        /// ファイルの読み込み
        /// </summary>
        /// <param name="FileName">ファイル名</param>
        public void Load(string FileName = "")
        {
            DateTime dt;
            TextFieldParser tfp;
            try
            {
                tfp = new TextFieldParser(fname, Encoding.GetEncoding("Shift_JIS"));
            }
            catch (FileNotFoundException) { return; }
            catch (Exception e) { MessageBox.Show(e.Message, "FoodLog CSVの読み込みに失敗しました。"); return; }
            using (tfp)
            {
                tfp.TextFieldType = FieldType.Delimited;
                tfp.SetDelimiters(new string[] { "\t" });
                while (!tfp.EndOfData)
                {
                    string[] row = tfp.ReadFields();
                    if (row[0] == "") { continue; }
                    try { dt = DateTime.ParseExact(row[0], "yyyy/MM/dd", null); } catch (Exception) { dt = new DateTime(0); }
                    // Rows that fail to parse become year 1 and fall outside the window. If Create
                    // has not set today, every real date is after it and is dropped.
                    if (dt < today.AddYears(-10) || dt > today) { continue; }
                    var fd = new FoodClass();
                    fd.SetCSVString(row);
                    log.Add(fd);
                }
            }
            log.Sort(new FoodComparer());
        }
        /// <summary>
        /// ファイルに書き込む
        /// </summary>
        /// <param name="FileName">ファイル名</param>
        public void Save(string FileName = "")
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(fname, false, Encoding.GetEncoding("Shift_JIS"));
                for (int n = 0; n < log.Count; n++)
                {
                    if (log[n].name == "") { continue; }
                    var str = log[n].ToCSVString();
                    sw.Write(str);
                    sw.WriteLine();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "データの保存に失敗しました。");
                return;
            }
            finally { if (sw != null) { sw.Close(); } }
            return;
        }
        /// <summary>
        /// 指定された日付と時間に相当するオブジェクトを返す
        /// 見つからない場合には適当にオブジェクトを作って返す
        /// </summary>
        /// <param name="dt">日付</param>
        /// <param name="time">食事</param>
        /// <returns></returns>
        public FoodClass Get(string dt, int time)
        {
            var r1 = new FoodClass();
            r1.date = dt; r1.time = time;
            // On a miss, a new entry carrying the date and meal code is returned but not added; it
            // only enters the log through Set.
            var id = log.BinarySearch(r1, new FoodComparer());
            if (id >= 0) { return log[id]; }
            return r1;
        }
        /// <summary>
        /// データを置き換える
        /// </summary>
        /// <param name="rec"></param>
        public void Set(FoodClass rec)
        {
            var id = log.BinarySearch(rec, new FoodComparer());
            if (id >= 0)
            {
                // A match is replaced even when the new entry has no name; such an entry stays in
                // the list but is skipped by Save.
                log[id] = rec;
            }
            else
            {
                // An unmatched entry without a name is dropped; any other goes in at the
                // complement of the search result, which keeps the list sorted.
                if (rec.name == "") { return; }
                log.Insert(~id, rec);
            }
        }
        /// <summary>
        /// 自動入力リスト
        /// </summary>
        /// <returns></returns>
        public List<string> GetAutoComplete()
        {
            int p;
            autoComplete.Clear();
            foreach (var r1 in log)
            {
                // Entries with meal codes below 40 feed this list, and those with codes of 40 and
                // above feed GetAutoComplete4; each list is sorted and free of duplicates.
                if (r1.name == "" || r1.time >= 40) { continue; }
                p = autoComplete.BinarySearch(r1.name);
                if (p < 0) { autoComplete.Insert(~p, r1.name); }
            }
            return autoComplete;
        }
        public List<string> GetAutoComplete4()
        {
            int p;
            autoComplete4.Clear();
            foreach (var r1 in log)
            {
                if (r1.name == "" || r1.time < 40) { continue; }
                p = autoComplete4.BinarySearch(r1.name);
                if (p < 0) { autoComplete4.Insert(~p, r1.name); }
            }
            return autoComplete4;
        }
        /// <summary>
        /// 食・献立名名称よりCalを返す
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>Cal</returns>
        public int GetCalorie(string name)
        {
            if (log.Count <= 0) { return 0; }
            // Searches from the end, so among entries with the same name, the one latest in date
            // and meal order gives the calories; no match gives 0.
            for (int i = log.Count - 1; i >= 0; i--)
            {
                if (log[i].name == name) { return log[i].cal; }
            }
            return 0;
        }
    }
    public class FoodComparer : IComparer<FoodClass>
    {
        int IComparer<FoodClass>.Compare(FoodClass x, FoodClass y)
        {
            // Dates are compared as text, which follows date order for the yyyy/MM/dd form, and
            // entries on the same date are ordered by meal code.
            var r = x.date.CompareTo(y.date);
            if (r != 0) { return r; }
            return x.time - y.time;
        }
    }
}
