/*
 * Holds one day's entry in the calorie log: the date, holiday and skip flags, three meals,
 * exercise, two free numbers and a comment. Numbers are kept as ints, while the string properties
 * give their text form, show zero as an empty string and turn bad input into 0. CSV rows are read
 * and written through those string properties. The public _BMR, _Maintain and _TgetCal fields are
 * filled in from outside and only drive the colour and target-difference properties, where zero
 * means no value.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ウエイト日誌
{
    /// <summary>
    /// １日分のデータ
    /// </summary>
    public class CalorieClass
    {
        private string _date = "";			// 年月日
        private bool _holiday = false;		// 休日
        private bool _skip = false;			// Skipフラグ
        private int _meal1 = 0;				//  食事量
        private int _meal2 = 0;
        private int _meal3 = 0;
        private int _exercise = 0;			//  運動量
        private int _sub1 = 0;				//  自由欄
        private int _sub2 = 0;
        /// <summary>
        /// Starts true from the constructor and becomes false once SetCSVString gets a row with at
        /// least one field; Clear leaves both this and the date unchanged.
        /// </summary>
        private bool _empty { get; set; }
        private string _comment = "";
        public int _BMR = 0;					// 基礎代謝
        public int _Maintain = 0;				// 維持カロリー
        public int _TgetCal = 0;				// 目標カロリー

        public CalorieClass()
        {
            _empty = true;
        }
        public string date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }
        public string date1
        {
            get
            {
                DateTime dt;
                // A date that does not parse falls back to the default DateTime, the first day of
                // year 1, rather than throwing.
                try { dt = DateTime.ParseExact(_date, "yyyy/MM/dd", null); } catch { dt = new DateTime(); }
                return dt.ToString("MM/dd (ddd)");
            }
        }
        public DateTime date2
        {
            get
            {
                DateTime dt;
                try { dt = DateTime.ParseExact(_date, "yyyy/MM/dd", null); } catch { dt = new DateTime(); }
                return dt;
            }
        }
        public int meal1
        {
            get { return _meal1; }
            set { _meal1 = value; }
        }
        public int meal2
        {
            get { return _meal2; }
            set { _meal2 = value; }
        }
        public int meal3
        {
            get { return _meal3; }
            set { _meal3 = value; }
        }
        public int meal
        {
            // meal ignores exercise, while total subtracts it and can go negative. Example: meals
            // of 500, 700 and 600 with exercise of 300 give a meal of 1800 and a total of 1500.
            get { return _meal1 + _meal2 + _meal3; }
        }
        public int total
        {
            get { return _meal1 + _meal2 + _meal3 - _exercise; }
        }
        public int exercise
        {
            get { return _exercise; }
            set { _exercise = value; }
        }
        public bool holiday
        {
            get
            {
                return _holiday;
            }
            set
            {
                _holiday = value;
            }
        }
        public bool skip
        {
            get
            {
                return _skip;
            }
            set
            {
                _skip = value;
            }
        }
        public int sub
        {
            get
            {
                return _sub1;
            }
            set
            {
                _sub1 = value;
            }
        }
        public string w1
        {
            get
            {
                // "####" prints no leading zeros, and zero is shown as an empty string, so an
                // unfilled cell reads as no entry.
                if (_meal1 == 0) { return ""; }
                return _meal1.ToString("####");
            }
            set
            {
                // Input goes through Checkmeal, so text that is not a whole number, or that lies
                // outside 0 to 9998, stores 0, which then reads back as empty.
                int i = Checkmeal(value);
                if (i <= 0) { i = 0; }
                _meal1 = i;
            }
        }
        public string w2
        {
            get
            {
                if (_meal2 == 0) { return ""; }
                return _meal2.ToString("####");
            }
            set
            {
                int i = Checkmeal(value);
                if (i <= 0) { i = 0; }
                _meal2 = i;
            }
        }
        public string w3
        {
            get
            {
                if (_meal3 == 0) { return ""; }
                return _meal3.ToString("####");
            }
            set
            {
                int i = Checkmeal(value);
                if (i <= 0) { i = 0; }
                _meal3 = i;
            }
        }
        public string w9
        {
            get
            {
                if (this.meal == 0) { return ""; }
                return this.meal.ToString("####");
            }
        }
        public string ex
        {
            get
            {
                if (_exercise == 0) { return ""; }
                return _exercise.ToString("####");
            }
            set
            {
                int i = Checkmeal(value);
                if (i <= 0) { i = 0; }
                _exercise = i;
            }
        }
        public string hday
        {
            get
            {
                // The marker text round-trips through the CSV: the setter treats any non-empty
                // text as true and only the empty string as false.
                if (_holiday == true) { return "◯"; }
                return "";
            }
            set
            {
                if (value == "") { _holiday = false; return; }
                _holiday = true;
            }
        }
        public string skp
        {
            get
            {
                if (_skip == true) { return "◯"; }
                return "";
            }
            set
            {
                if (value == "") { _skip = false; return; }
                _skip = true;
            }
        }
        public string su1
        {
            get
            {
                if (_sub1 == 0) { return ""; }
                return _sub1.ToString("####");
            }
            set
            {
                // Unlike the meal fields, the free numbers have no range check and may be
                // negative; only text that fails to parse becomes 0.
                int i; if (!int.TryParse(value, out i)) { i = 0; }
                _sub1 = i;
            }
        }
        public string su2
        {
            get
            {
                if (_sub2 == 0) { return ""; }
                return _sub2.ToString("####");
            }
            set
            {
                int i; if (!int.TryParse(value, out i)) { i = 0; }
                _sub2 = i;
            }
        }
        public string tot
        {
            get
            {
                if (this.total == 0) { return ""; }
                return this.total.ToString("####");
            }
        }
        public string Comment
        {
            get { return _comment; }
            // Trims surrounding whitespace on every set, so a stored comment never begins or ends
            // with spaces.
            set { _comment = value.Trim(); }
        }
        /// <summary>
        /// 空の時にはtrue
        /// </summary>
        public bool IsEmpty
        {
            get { return _empty; }
            set { _empty = value; }
        }
        /// <summary>
        /// 日曜日にはtrue
        /// </summary>
        public bool IsSunday
        {
            get
            {
                if (_date == "") { return false; }
                DateTime dt;
                // A date that fails to parse becomes the first day of year 1, which is a Monday,
                // so the answer is then false.
                try { dt = DateTime.ParseExact(_date, "yyyy/MM/dd", null); } catch (Exception) { dt = new DateTime(); }
                if (dt.DayOfWeek == DayOfWeek.Sunday) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 土曜日にはtrue
        /// </summary>
        public bool IsSaturday
        {
            get
            {
                if (_date == "") { return false; }
                DateTime dt;
                try { dt = DateTime.ParseExact(_date, "yyyy/MM/dd", null); } catch (Exception) { dt = new DateTime(); }
                if (dt.DayOfWeek == DayOfWeek.Saturday) { return true; }
                return false;
            }
        }
        public Visibility IsBtn
        {
            get
            {
                if (_date == "") { return Visibility.Hidden; }
                // Both sides are yyyy/MM/dd text, so string order matches date order: the button
                // is hidden for days after today and shown for today and earlier.
                if (DateTime.Now.ToString("yyyy/MM/dd").CompareTo(_date) < 0) { return Visibility.Hidden; }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// 基礎代謝以上の時に色づける
        /// </summary>
        public Brush BgColor1
        {
            get
            {
                if (this._skip) { return Brushes.Transparent; }
                // Pink marks a day whose meal total is above zero but below the base metabolism in
                // _BMR; an empty or skipped day stays clear. Example: a _BMR of 1268 with meals
                // totalling 1000 gives Pink.
                if (this._BMR > this.meal && this.meal > 0)
                {
                    return Brushes.Pink;
                }
                return Brushes.Transparent;
            }

        }
        /// <summary>
        /// 日常使用カロリー以上の時に色づける
        /// </summary>
        public Brush BgColor2
        {
            get
            {
                // Khaki marks a day whose net total exceeds the maintenance value; with _Maintain
                // at 0 no colour is shown. Example: a _Maintain of 1648 with a total of 1800 gives
                // Khaki.
                if (this._Maintain < this.total && this._Maintain > 0)
                {
                    return Brushes.Khaki;
                }
                return Brushes.Transparent;
            }
        }
        public Brush totalColor
        {
            get
            {
                if (this._skip) { return Brushes.Silver; }
                return Brushes.Black;
            }
        }
        /// <summary>
        /// 目標カロリーとの差
        /// </summary>
        public string Target
        {
            get
            {
                // Nothing is shown when no target is set or when the net total is zero.
                if (this._TgetCal == 0 || this.total == 0) { return ""; }
                if (this._skip)
                {
                    if (this._exercise == 0) { return ""; }
                    if (this._exercise > this._TgetCal) { return (this._exercise - this._TgetCal).ToString("0"); }
                    return (this._TgetCal - this._exercise).ToString("▲ 0");
                }
                // Example: a _Maintain of 2000 and a _TgetCal of 500 give an iDiff of 1500. A
                // total of 1800 then shows "▲ 300" and a total of 1200 shows "300", so ▲ marks
                // intake above iDiff.
                var iDiff = this._Maintain - this._TgetCal;
                if (this.total > iDiff)
                {
                    return (this.total - iDiff).ToString("▲ 0");
                }
                return (iDiff - this.total).ToString("0");
            }
        }
        /// <summary>
        /// 食事項目の値チェック
        /// </summary>
        /// <param name="str">元の値</param>
        /// <returns>チェック後の値</returns>
        public int Checkmeal(string str)
        {
            int num;
            if (!int.TryParse(str, out num)) { return 0; }
            // Accepts 0 to 9998; negatives, 9999 and above, and non-numbers all give 0, so a meal
            // or exercise value never exceeds four digits.
            if (num < 0 || num >= 9999) { return 0; }
            return num;
        }
        public string ToCSVString()
        {
            // Field order must match the indices read in SetCSVString: date, holiday, skip,
            // meal1-3, exercise, sub1, sub2, comment. Zero values are written as empty fields, and
            // a comment with a comma or a quote is quoted.
            return _date + "," + this.hday +
                    "," + this.skp +
                    "," + this.w1 + "," + this.w2 + "," + this.w3 + "," + this.ex +
                    "," + this.su1 + "," + this.su2 + "," + WeightClass.CsvField(_comment);
        }
        public void SetCSVString(string[] row)
        {
            // Short rows are accepted: reading stops at the last field present, and fields not
            // reached keep whatever the record held before.
            if (row.Length < 1)
            {
                IsEmpty = true; return;
            }
            // Any row with a first field, even one that is not a date, marks the record as filled.
            IsEmpty = false;
            date = row[0];
            if (row.Length < 2) { return; }
            hday = row[1];
            if (row.Length < 3) { return; }
            skp = row[2];
            if (row.Length < 4) { return; }
            w1 = row[3];
            if (row.Length < 5) { return; }
            w2 = row[4];
            if (row.Length < 6) { return; }
            w3 = row[5];
            if (row.Length < 7) { return; }
            ex = row[6];
            if (row.Length < 8) { return; }
            su1 = row[7];
            if (row.Length < 9) { return; }
            su2 = row[8];
            if (row.Length < 10) { return; }
            this.Comment = row[9].Trim();
            return;
        }
        public void Clear()
        {
            // Resets every value except the date and IsEmpty, including the three externally set
            // targets, so the slot keeps its day.
            _holiday = false;
            _skip = false;
            _meal1 = 0;
            _meal2 = 0;
            _meal3 = 0;
            _exercise = 0;

            _sub1 = 0; _sub2 = 0;
            _comment = "";
            _TgetCal = 0;
            _Maintain = 0;
            _BMR = 0;
        }
    }
}
