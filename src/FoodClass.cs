/*
 * Holds one food entry: the date text, a meal code, a name, calories, and carbohydrate, fat,
 * protein and salt values. ToCSVString joins the fields with tabs in the order SetCSVString reads
 * them. An entry therefore reads back the same, except that nutrients are rounded to one decimal
 * place and meal codes outside 10 to 49 return as 0.
 */
namespace ウエイト日誌
{
    public class FoodClass
    {
        private string _date = ""; // 年月日
        private int _time; // 食事区分
        private string _name; // 名称
        private int _cal = 0; // カロリー
        private double _Carbo; // 炭水化物
        private double _Fat; // 脂質
        private double _Protein; // たんぱく質
        private int _Na; // 塩分
        public FoodClass()
        {
            _date = "";
            _time = 0;
            _name = "";
            _cal = 0;
            _Carbo = 0; _Fat = 0; _Protein = 0; _Na = 0;
        }
        public string date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int time
        {
            get { return _time; }
            set { _time = value; }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public int cal
        {
            get { return _cal; }
            set { _cal = value; }
        }
        public int Na
        {
            get { return _Na; }
            set { _Na = value; }
        }
        public string ToCSVString()
        {
            return date + "\t" + time.ToString() + "\t" + name + "\t" + cal.ToString() +
                "\t" + _Carbo.ToString("#0.0") + "\t" + _Fat.ToString("#0.0") + "\t" + _Protein.ToString("#0.0") + "\t" + _Na.ToString();
        }
        public void SetCSVString(string[] row)
        {
            // Clear runs first, so any field missing from a short row, or failing to parse, stays
            // zero or empty.
            Clear();
            if (row.Length < 1) { return; }
            date = row[0];
            if (row.Length < 2) { return; }
            if (int.TryParse(row[1], out int cl1))
            {
                // Only meal codes 10 to 49 are kept; any other value leaves time at 0.
                if (cl1 >= 10 && cl1 <= 49) { _time = cl1; }
            }
            if (row.Length < 3) { return; }
            _name = row[2];
            if (row.Length < 4) { return; }
            if (int.TryParse(row[3], out cl1))
            { _cal = cl1; }
            if (row.Length < 5) { return; }
            // Parsing uses the current culture, so the decimal text must use that culture's
            // separator.
            if (double.TryParse(row[4], out double dd))
            { _Carbo = dd; }
            if (row.Length < 6) { return; }
            if (double.TryParse(row[5], out dd))
            { _Fat = dd; }
            if (row.Length < 7) { return; }
            if (double.TryParse(row[6], out dd))
            { _Protein = dd; }
            if (row.Length < 8) { return; }
            if (int.TryParse(row[7], out cl1))
            { _Na = cl1; }
        }
        public void Clear()
        {
            _date = "";
            _time = 0;
            _name = "";
            _cal = 0;
            _Carbo = 0; _Fat = 0; _Protein = 0; _Na = 0;
        }
    }
}
