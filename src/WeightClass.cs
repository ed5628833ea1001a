/*
 * Holds one day's record: the date as "yyyy/MM/dd" text, up to four weighings, body fat, one extra
 * value, an effort text and a note. Each value has a numeric property and a text property for
 * display, and a stored 0 means no entry, shown as an empty string. Setters clamp or discard
 * out-of-range input instead of throwing. ToCSVString and SetCSVString turn a record into and out
 * of one comma-separated row, using the same field order.
 */
using System;
using System.Windows;

namespace ウエイト日誌
{
    public class WeightClass
    {
        public WeightClass()
        {
            // A new record counts as empty until SetCSVString gives it a row.
            _empty = true;
        }


        private double _weight1;  //実体重1
        private double _weight2;  //実体重2
        private double _weight3;  //実体重3
        private double _weight4;  //実体重4 
        private double _bodyfat;  //体脂肪率
        private double _aux;      //補助データ

        bool _empty { get; set; }


        /// <summary>
        /// Every parser below expects exactly the "yyyy/MM/dd" form.
        /// </summary>
        private string _date = "";  //yyyy/mm/dd
        private string _effort = "";
        private string _comment = "";


        public string date
        {
            get
            {
                return _date;
            }
            set { _date = value; }
        }

        /// <summary>
        /// Display form with month, day and abbreviated weekday; a date that does not parse shows
        /// the default DateTime instead.
        /// </summary>
        public string date1
        {
            get
            {
                if (_date == "") return "";

                DateTime d;
                try
                {
                    d = DateTime.ParseExact(_date, "yyyy/MM/dd", null);
                }
                catch
                {
                    d = new DateTime();
                }
                return d.ToString("MM/dd (ddd)");
            }
        }

        /// <summary>
        /// Unlike date1, an empty date does not give an empty result; it also falls back to the
        /// default DateTime.
        /// </summary>
        public DateTime date2
        {
            get
            {
                DateTime d;
                try
                {
                    d = DateTime.ParseExact(_date, "yyyy/MM/dd", null);
                }
                catch
                {
                    d = new DateTime();
                }
                return d;
            }
        }


        public double weight1
        {
            get { return _weight1; }
            // A value below 0, or 150 and above, is dropped and the old value is kept.
            set
            {
                if (value < 0 || value >= 150)
                    return;
                _weight1 = value;
            }
        }
        public double weight2
        {
            get { return _weight2; }
            set
            {
                if (value < 0 || value >= 150)
                    return;
                _weight2 = value;
            }
        }
        public double weight3
        {
            get { return _weight3; }
            set
            {
                if (value < 0 || value >= 150)
                    return;
                _weight3 = value;
            }
        }
        public double weight4
        {
            get { return _weight4; }
            set
            {
                if (value < 0 || value >= 150)
                    return;
                _weight4 = value;
            }
        }

        /// <summary>
        /// Averages only the nonzero weighings and rounds to one decimal by going through text. For
        /// example, 65.0, 0, 66.0 and 0 give 131.0 / 2 = 65.5.
        /// </summary>
        public double average
        {
            get
            {
                double a = _weight1 + _weight2 + _weight3 + _weight4;
                // An all-zero day returns 0 here, before cnt could be 0 in the division.
                if (a == 0) return 0;

                double b;
                int cnt = 0;
                if (_weight1 != 0) cnt++;
                if (_weight2 != 0) cnt++;
                if (_weight3 != 0) cnt++;
                if (_weight4 != 0) cnt++;
                if (!double.TryParse((a / cnt).ToString("###.0"), out b))
                    return 0;
                return b;
            }
        }

        /// <summary>
        /// A weight of 0 shows as empty text; any other weight shows with one decimal.
        /// </summary>
        public string w1
        {
            get {
                if (_weight1 == 0)
                    return "";
                return _weight1.ToString("###.0");
            }
            // Text input goes through CheckWeight; unparseable or out-of-range text stores 0,
            // which clears the weighing.
            set
            {
                double d = CheckWeight(value);
                if (d <= 0) d = 0;
                _weight1 = d;
            }
        }


        public string w2
        {
            get {
                if (_weight2 == 0)
                    return "";
                return _weight2.ToString("###.0");
            }
            set
            {
                double d = CheckWeight(value);
                if (d <= 0) d = 0;
                _weight2 = d;
            }
        }

        public string w3
        {
            get {
                if (_weight3 == 0)
                    return "";
                return _weight3.ToString("###.0");
            }
            set
            {
                double d = CheckWeight(value);
                if (d <= 0) d = 0;
                _weight3 = d;
            }
        }

        public string w4
        {
            get {
                if (_weight4 == 0)
                    return "";
                // Unlike w1 to w3, this format keeps a leading zero, so 0.5 shows as "0.5" rather
                // than ".5".
                return _weight4.ToString("##0.0");
            }
            set
            {
                double d = CheckWeight(value);
                if (d <= 0) d = 0;
                _weight4 = d;
            }
        }

        public double bodyfat
        {
            get { return _bodyfat; }
            set
            {
                double d = value;
                // Body fat outside 2 to 70 is stored as 0, meaning no entry.
                if (d < 2 || 70 < d) d = 0;
                _bodyfat = d;
            }
        }

        public string bodyfatw
        {
            get
            {
                if (_bodyfat == 0)
                    return "";
                return _bodyfat.ToString("##0.0");
            }
            set
            {
                // Unparseable text leaves d at 0, and the range check keeps it at 0.
                _ = double.TryParse(value, out double d);
                if (d < 2 || 70 < d) d = 0;
                _bodyfat = d;
            }
        }

        public double aux
        {
            get { return _aux; }
            set { _aux = value; }
        }

        public string auxw
        {
            get
            {
                if (_aux == 0)
                    return "";
                return _aux.ToString("##0.0");
            }
            set
            {
                // There is no range check here; unparseable text stores 0.
                _ = double.TryParse(value, out double d);
                _aux = d;
            }
        }

        public string effort
        {
            get { return _effort; }
            set { _effort = value; }
        }

        public string Comment
        {
            get { return _comment; }
            // A note set through this property is stored trimmed.
            set { _comment = value.Trim(); }
        }

        public bool IsEmpty
        {
            get { return _empty; }
            set { _empty = value; }
        }

        public bool IsSunday
        {
            get
            {
                // An empty date is never a weekend day; an unparseable one falls back to the
                // default DateTime and its weekday is checked instead.
                if (_date == "") return false;

                DateTime date;
                try
                {
                    date = DateTime.ParseExact(_date, "yyyy/MM/dd", null);
                }
                catch (Exception) //テストデータの対応
                {
                    date = new DateTime();
                }
                if (date.DayOfWeek == DayOfWeek.Sunday) return true;
                return false;
            }
        }

        public bool IsSaturday
        {
            get
            {
                if (_date == "") return false;

                DateTime date;
                try
                {
                    date = DateTime.ParseExact(_date, "yyyy/MM/dd", null);
                }
                catch (Exception) //テストデータの対応
                {
                    date = new DateTime();
                }
                if (date.DayOfWeek == DayOfWeek.Saturday) return true;
                return false;
            }
        }

        /// <summary>
        /// 入力ボタンを表示するか決める。未来のデータのとき非表示
        /// </summary>
        public Visibility IsBtn
        {
            get
            {
                if (_date == "") return Visibility.Hidden;
                // Both strings use the fixed "yyyy/MM/dd" form, so text order matches date order;
                // a date after today hides the button.
                if (DateTime.Now.ToString("yyyy/MM/dd").CompareTo(_date) < 0) return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 数字を検査する。0から150の実数のみを検出する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        static public double CheckWeight(string str)
        {
            // Example: "65.26" passes the range check and is rounded through "###.0" to 65.3,
            // while "abc" or "151" give -1.
            if(!double.TryParse(str,out double d)) return -1;
            if (d < 0 || d > 150) return -1;
            _ = double.TryParse(d.ToString("###.0"), out d);
            return d;
        }

        public string ToCSVString()
        {
            // Field order is the file format read back by SetCSVString: date, four weighings, body
            // fat, extra value, effort, note. The effort and note are quoted when they hold a comma
            // or a quote, so a comma in them keeps its column on reload.
            string text =
                _date + "," +
                w1 + "," + w2 + "," + w3 + "," + w4 + "," +
                bodyfatw + "," + auxw + "," + CsvField(_effort) + "," + CsvField(_comment);
            return text;
        }

        /// <summary>
        /// Encloses a text field in quotes, doubling its own quotes, when it holds a comma or a
        /// quote; the logs' TextFieldParser reads such a field back whole.
        /// </summary>
        static public string CsvField(string str)
        {
            if (str.IndexOfAny(new[] { ',', '"' }) < 0) return str;
            return "\"" + str.Replace("\"", "\"\"") + "\"";
        }

        public void SetCSVString(string[] row)
        {
            if (row.Length < 1)
            {
                IsEmpty = true;
                return;
            }
            IsEmpty = false;
            // The date is set as soon as the row has any field. Later fields are read only as far
            // as the row reaches, so a short row leaves the remaining values unchanged.
            date = row[0];
            if (row.Length < 2) return;
            w1 = row[1];
            if (row.Length < 3) return;
            w2 = row[2];
            if (row.Length < 4) return;
            w3 = row[3];
            if (row.Length < 5) return;
            w4 = row[4];
            if (row.Length < 6) return;
            bodyfatw = row[5];
            if (row.Length < 7) return;
            auxw = row[6];
            if (row.Length < 8) return;
            // The effort text is trimmed here, just as the note is trimmed by its setter.
            _effort = row[7].Trim();
            if (row.Length < 9) return;
            Comment = row[8].Trim();
        }

        public void Clear()
        {
            // Clears the values but keeps the date and the empty flag, so the day stays in its
            // place in the log.
            _weight1 = 0;
            _weight2 = 0;
            _weight3 = 0;
            _weight4 = 0;
            _bodyfat = 0;
            _aux = 0;
            _effort = "";
            _comment = "";
        }
    }
}
