/*
 * Holds twelve years of daily records, ending with the year of the day given to Create, in a fixed
 * array with 31 slots per month. Create must run first, because it fills every slot and sets topYY
 * and today, which Load and toRp depend on. Load and Save use WeightLog.csv in Shift_JIS by a
 * relative name, so the file is the one in the current directory. The getters return the stored
 * WeightClass objects themselves, so changes made through them change the log.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace ウエイト日誌
{
    public class WeightLogClass
    {
        public WeightLogClass() { }

        private int topYY;    //診断期間の起点となる年
        private DateTime today;
        /// <summary>
        /// 12 years of 12 months of 31 slots, 4464 in all; slots for days a month lacks, such as
        /// 02/30, keep an empty date.
        /// </summary>
        private readonly WeightClass[] rec = new WeightClass[31 * 12 * 12];

        //オートコンプリートリスト
        public List<string> autoComplete = new List<string>();

        //ファイル名
        private readonly string fname = "WeightLog.csv";

        /// <summary>
        /// WeightLogファイルがないときファイルを作る
        /// </summary>
        public void Create(DateTime day)
        {
            today = day;

            for (int i = 0; i < rec.Length; i++)
            {
                rec[i] = new WeightClass();
            }

            int yy;
            // A day in year Y gives the years Y - 11 to Y.
            topYY = today.Year - 11;
            for (int k = 0; k < 12; k++)
            {
                yy = k + topYY;
                for (int m = 0; m < 12; m++)
                {
                    int ee = DateTime.DaysInMonth(yy, m + 1);
                    for (int d = 0; d < ee; d++)
                    {
                        int n = toRp(yy, m + 1, d + 1);
                        rec[n].date = $"{yy}/{m + 1:00}/{d + 1:00}";
                    }
                }
            }
        }

        public void Load(string FileName = "")
        {
            TextFieldParser parser;
            try
            {
                parser = new(fname, Encoding.GetEncoding("Shift_JIS"));
            }
            catch (FileNotFoundException)
            {
                // Without a file, the log stays as Create left it.
                return;
            }
            catch(Exception ex)
            {
                _ = MessageBox.Show( ex.Message, "WeightLog CSVの読み込みに失敗しました。");
                return;
            }

            using (parser)
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                while (!parser.EndOfData)
                {
                    string[] row = parser.ReadFields();
                    // Rows with an empty date, such as those Save writes for the unused day slots,
                    // are skipped.
                    if (row[0] == "") continue;

                    DateTime date;
                    try
                    {
                        date = DateTime.ParseExact(row[0], "yyyy/MM/dd", null);
                    }
                    catch (Exception)
                    {
                        // An unparseable date becomes year 1, which the year check below drops.
                        date = new DateTime(0);
                    }
                    if (date.Year < topYY || (topYY + 12) < date.Year) continue;
                    // Rows for days after the day given to Create are dropped.
                    if (date > today) continue;
                    int n = toRp(date.Year, date.Month, date.Day);
                    rec[n].SetCSVString(row);
                }
            }
        }

    private int toRp(int yy, int mm, int dd)
    {
            // Example: with topYY as Y, day 5 of month 3 in year Y + 2 gives 2 * 372 + 2 * 31 + 4
            // = 810.
            int n = (yy - topYY) * 372 + (mm - 1) * 31 + dd - 1;
            // A date outside the twelve years gives -1, which the callers treat as no slot.
            if (n < 0 || n >= rec.Length) return -1;
            return n;
    }

    public void Save(string FileName = "")
    {
            string text;
            StreamWriter sw = null;
                    try
                    {
                        sw = new StreamWriter(fname, append: false, encoding: Encoding.GetEncoding("Shift_JIS"));

                        // Every slot is written, one line each and unused slots included, and the
                        // file is overwritten.
                        for (int i = 0; i < rec.Length; i++)
                        {
                            text = rec[i].ToCSVString();

                            sw.Write(text);
                            sw.WriteLine();
                        }
                    }
                    catch (Exception e)
                    {
                        _ = MessageBox.Show(e.Message, "データの保存に失敗しました。");
                        return;
                    }
                    finally
                    {
                        if (sw != null)
                        {
                            sw.Close();
                        }
                    }
    }


        public void GetMonthData(int n, DateTime dt, ref List<WeightClass> mLog)
        {
            // Hands back the stored objects for each day of the month in order, starting from the
            // slot for day 1.
            int p = toRp(dt.Year,dt.Month, 1);

            mLog.Clear();
            for (int i = 0; i < DateTime.DaysInMonth(dt.Year, dt.Month); i++)
            {
                // A month outside the twelve years gets empty days that carry only their dates.
                mLog.Add(p < 0 ? new WeightClass { date = $"{dt.Year}/{dt.Month:00}/{i + 1:00}" } : rec[p++]);
            }
        }

        public WeightClass GetRec(string date)
        {
            DateTime d;
            try
            {
                // An unparseable date gives null; a date outside the twelve years gives a new
                // record that is not stored in the log.
                d = DateTime.Parse(date);

            }
            catch
            {
                return null;
            }
            int n = toRp(d.Year, d.Month, d.Day);
            if (n < 0) return new WeightClass { date = d.ToString("yyyy/MM/dd") };
            return rec[n];
        }

        /// <summary>
        /// dt1からdt2までのリストを取得
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <param name="mLog"></param>
        public void GetRec1(DateTime dt1,DateTime dt2,List<WeightClass> mLog)
        {

            int n1 = toRp(dt1.Year, dt1.Month, dt1.Day);
            int n2 = toRp(dt2.Year,dt2.Month, dt2.Day);
            // A start before the first year is clamped to the first slot. Both ends are inclusive,
            // and the unused day slots are left out.
            if (n1 < 0) n1 = 0;

            mLog.Clear();
            for (int i = n1; i <= n2; i++)
            {
                if(rec[i].date != "")
                    mLog.Add(rec[i]);
            }
        }

        /// <summary>
        /// dayのデータを書き込む
        /// </summary>
        /// <param name="dat"></param>
        public void SetRec(WeightClass dat)
        {
            DateTime date;
            try
            {
                date = DateTime.Parse(dat.date);
            }
            catch
            {
                return;
            }
            int n = toRp(date.Year, date.Month, date.Day);
            if (n < 0) return;
            // The slot then holds the caller's object itself.
            rec[n] = dat;
        }

        /// <summary>
        /// 当該日から10年遡って診断を行う（リストアップする）
        /// </summary>
        /// <param name="dat"></param>
        public void GetAllRec(ref List<WeightClass> dat)
        {
            dat.Clear();
            var date1 = today.ToShortDateString();
            var date2 = today.AddYears(-10).ToShortDateString();//当日から10年前まで

            for (int i = 0; i < rec.Length; i++)
            {
                if (rec[i].date == "") continue;
                // Dates are compared as strings, so a record is kept only when its text falls
                // between date2 and date1 in text order.
                int d = string.Compare(date1, rec[i].date);
                int f = string.Compare(rec[i].date, date2);
                if (d < 0 || f < 0) continue;
                dat.Add(rec[i]);
            }
        }

        public List<string> GetAutoComplete()
        {
            autoComplete.Clear();
            foreach (var item in rec)
            {
                if (item == null || item.Comment == "") continue;
                // Keeps the list sorted and free of duplicates, because a miss from BinarySearch
                // returns the complement of the insertion point.
                int idx = autoComplete.BinarySearch(item.Comment);
                if (idx >= 0) continue;
                autoComplete.Insert(~idx, item.Comment);
            }
            return autoComplete;
        }

        public double GetLastWeigth()
        {
            DateTime today = DateTime.Today;
            int n = toRp(today.Year, today.Month, today.Day);
            // Walks back from the slot for DateTime.Today, not the day given to Create, and
            // returns the newest nonzero average of a non-empty record; it returns 0 if there is
            // none.
            for (int i = n; i >= 0; i--)
            {
                if (!rec[i].IsEmpty && rec[i].average != 0)
                    return rec[i].average;
            }
            return 0;
        }
        public double GetLastFat()
        {
            DateTime today = DateTime.Today;
            int n = toRp(today.Year, today.Month, today.Day);
            for (int i = n; i >= 0; i--)
            {
                if (!rec[i].IsEmpty && rec[i].bodyfat != 0)
                    return rec[i].bodyfat;
            }
            return 0;
        }

        public double GetLastAux()
        {
            DateTime today = DateTime.Today;
            int n = toRp(today.Year, today.Month, today.Day);
            for (int i = n; i >= 0; i--)
            {
                if (!rec[i].IsEmpty && rec[i].aux != 0)
                    return rec[i].aux;
            }
            return 0;
        }
    }
}
