/*
 * Keeps twelve years of daily CalorieClass records in a fixed array, one slot per day, ending with
 * the year of the day given to Create. Create must run first, because it fills every slot with a
 * record and stamps real dates; Load, Save and the getters all rely on those slots and on the
 * stored today. Load overlays rows from the Shift_JIS CSV onto the matching slots, and Save writes
 * the filled ones back. The getters hand out the live record objects, so changes made through them
 * are what Save later writes.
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
    /// CalorieLog記録class
    /// </summary>
    public class CalorieLogClass
    {
        private int topYY;
        /// <summary>
        /// 4464 is 12 × 372, matching the fixed layout of 31 days per month that ToRp uses, so
        /// slots for days a month lacks keep an empty date.
        /// </summary>
        private readonly CalorieClass[] rec = new CalorieClass[4464]; // 12年分
        private DateTime today;
        public List<string> autoComplete = new List<string>();
        private readonly string fname = "CalorieLog.csv";
        public CalorieLogClass()
        {
        }
        /// <summary>
        /// 今日を12年分の最後において、領域を確保する
        /// </summary>
        /// <param name="day">今日</param>
        public void Create(DateTime day)
        {
            int yy;
            today = day;
            for (int i = 0; i < this.rec.Length; i++) { this.rec[i] = new CalorieClass(); }
            // The current year is the last of the twelve, so topYY is eleven years back.
            topYY = today.Year - 11;
            for (int i = 0; i < 12; i++)
            {
                yy = i + this.topYY;
                for (int j = 0; j < 12; j++)
                {
                    int n = DateTime.DaysInMonth(yy, j + 1);
                    for (int k = 0; k < n; k++)
                    {
                        var p = this.ToRp(yy, j + 1, k + 1);
                        rec[p].date = string.Format("{0}/{1:00}/{2:00}", yy, j + 1, k + 1);
                    }
                }
            }
        }
        /// <summary>
        /// ファイルの読み込み
        /// </summary>
        /// <param name="FileName">ファイル名</param>
        public void Load(string FileName = "")
        {
            DateTime dt;
            int p;
            TextFieldParser tfp;
            try
            {
                // Opens the file named by fname, a relative path resolved against the current
                // directory. A missing file leaves the slots as Create made them, while other
                // errors are shown and end the load.
                tfp = new TextFieldParser(fname, Encoding.GetEncoding("Shift_JIS"));
            }
            catch (FileNotFoundException) { return; }
            catch (Exception e) { MessageBox.Show(e.Message, "CalorieLog CSVの読み込みに失敗しました。"); return; }
            using (tfp)
            {
                tfp.TextFieldType = FieldType.Delimited;
                tfp.SetDelimiters(new string[] { "," });
                while (!tfp.EndOfData)
                {
                    string[] row = tfp.ReadFields();
                    if (row[0] == "") { continue; }
                    // A row whose first field is not in yyyy/MM/dd form becomes year 1, which
                    // fails the range check below and is dropped; rows dated after today are
                    // dropped too.
                    try { dt = DateTime.ParseExact(row[0], "yyyy/MM/dd", null); } catch (Exception) { dt = new DateTime(0); }
                    if (dt.Year < this.topYY || dt.Year > this.topYY + 12 || dt > this.today) { continue; }
                    p = this.ToRp(dt.Year, dt.Month, dt.Day);
                    // Overlays the row onto the slot's existing record, so a later row for the
                    // same day overrides the fields it contains.
                    this.rec[p].SetCSVString(row);
                }
            }
        }
        private int ToRp(int yy, int mm, int dd)
        {
            // Example: with topYY 2014, 2016/03/05 gives 2·372 + 2·31 + 4 = 810. Out-of-range
            // dates give -1, which the callers treat as no slot.
            var n = (yy - this.topYY) * 372 + (mm - 1) * 31 + dd - 1;
            if (n < 0 || n >= this.rec.Length) { return -1; }
            return n;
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
                for (int i = 0; i < this.rec.Length; i++)
                {
                    // Only days with a meal or exercise value are written, so a day holding just a
                    // comment, a flag or a free number is dropped. The file is overwritten each
                    // time.
                    if (this.rec[i].meal == 0 && this.rec[i].exercise == 0) { continue; }
                    var str = this.rec[i].ToCSVString();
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
        /// 月毎のデータリスト
        /// </summary>
        /// <param name="n"></param>
        /// <param name="dt"></param>
        /// <param name="mLog"></param>
        public void GetMonthData(int n, DateTime dt, ref List<CalorieClass> mLog)
        {
            // A month's days sit in consecutive slots, so q steps through the month from its first
            // day.
            var q = ToRp(dt.Year, dt.Month, 1);
            mLog.Clear();
            for (int i = 0; i < DateTime.DaysInMonth(dt.Year, dt.Month); i++)
            {
                // A month outside the twelve years gets empty days that carry only their dates.
                mLog.Add(q < 0 ? new CalorieClass { date = string.Format("{0}/{1:00}/{2:00}", dt.Year, dt.Month, i + 1) } : rec[q++]);
            }
            return;
        }
        /// <summary>
        /// 指定された日付のオブジェクトを返す
        /// 該当無しの時はnull
        /// </summary>
        /// <param name="date">日付</param>
        /// <returns></returns>
        public CalorieClass GetRec(string date)
        {
            DateTime dt;
            try
            {
                dt = DateTime.Parse(date);
            }
            catch { return null; }
            // Returns null only when the text does not parse. An out-of-range date returns an
            // empty record that carries only its date.
            var q = ToRp(dt.Year, dt.Month, dt.Day);
            if (q < 0) { return new CalorieClass { date = dt.ToString("yyyy/MM/dd") }; }
            return rec[q];
        }
        /// <summary>
        /// データを設定する
        /// </summary>
        /// <param name="dat"></param>
        public void SetRec(CalorieClass dat)
        {
            System.DateTime dt;
            try
            {
                dt = System.DateTime.Parse(dat.date);
            }
            catch { return; }
            var q = this.ToRp(dt.Year, dt.Month, dt.Day);
            if (q < 0) { return; }
            // Replaces the slot's object itself; text that does not parse, or a date outside the
            // twelve years, is ignored without notice.
            this.rec[q] = dat;
        }
        /// <summary>
        /// 過去10年分のレコードリストを返す
        /// </summary>
        /// <param name="dat">リスト</param>
        public void GetAllRec(ref List<CalorieClass> dat)
        {
            dat.Clear();
            // Slots without a date are skipped. The bounds are compared as text against the stored
            // yyyy/MM/dd dates, which orders correctly only when the short date format gives that
            // same form, as a Japanese culture does.
            var ed = today.ToShortDateString();
            var st = today.AddYears(-10).ToShortDateString();
            for (int i = 0; i < rec.Length; i++)
            {
                if (rec[i].date == "") { continue; }
                if (string.Compare(ed, rec[i].date) < 0) { continue; }
                if (string.Compare(rec[i].date, st) < 0) { continue; }
                dat.Add(rec[i]);
            }
        }
        /// <summary>
        /// 自動入力リスト
        /// </summary>
        /// <returns></returns>
        public List<string> GetAutoComplete()
        {
            int p;
            this.autoComplete.Clear();
            foreach (var item in rec)
            {
                if (item == null || item.Comment == "") { continue; }
                // Inserting at the complement of the search result keeps the list sorted and free
                // of duplicates, which the binary search relies on. The same list object is
                // cleared and rebuilt on each call.
                p = this.autoComplete.BinarySearch(item.Comment);
                if (p < 0) { this.autoComplete.Insert(~p, item.Comment); }
            }
            return this.autoComplete;
        }
    }
}
