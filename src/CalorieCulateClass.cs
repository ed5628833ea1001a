/*
 * Works out personal body figures. The profile constructor reads height, sex, birthday and weekday
 * and holiday activity levels from the パーソナル section of a ProfileClass, then sets the age as of
 * today through GetAge. GetBMI and GetBMR work from that height and age, and GetMaintain scales
 * GetBMR by the activity level the holiday flag selects. A zero height, age or weight makes the
 * results 0, which is what the parameterless constructor always yields.
 */
using System;

namespace ウエイト日誌
{
	/// <summary>
	/// BMIで基礎代謝、目標値等を求める
	/// </summary>
	public class CalorieCulateClass
	{
        public double PersonalHeight = 0;
		private double PersonalAge=0;
        private int PersonalSex;
		private readonly double PersonalActLevel0;
		private readonly double PersonalActLevel1;
		private readonly DateTime PersonaBirthday;

		public CalorieCulateClass()
		{
		}
		/// <summary>
		/// 個人情報から設定する
		/// </summary>
		/// <param name="prof"></param>
        public CalorieCulateClass(ProfileClass prof)
        {
            PersonalHeight = prof.ReadDouble1("パーソナル", "身長", "100");
            PersonalSex = prof.ReadInt("パーソナル", "性別", "0");
            if (!DateTime.TryParse(prof.ReadString("パーソナル", "生年月日", "1999/10/10"), out PersonaBirthday))
            {
                PersonaBirthday = new DateTime(1999, 10, 10);
            }
            PersonalActLevel0 = prof.ReadDouble1("パーソナル", "生活強度平日", "1.3");
            PersonalActLevel1 = prof.ReadDouble1("パーソナル", "生活強度休日", "1.3");
            var date = DateTime.Today.ToString("yyyy/MM/dd");
            this.GetAge(date);
        }
        /// <summary>
        /// BMIを求める
        /// </summary>
        /// <param name="Weight">ウエイト</param>
        /// <returns>BMI</returns>
        public double GetBMI(double Weight)
        {
            // Height is held in centimetres. Example: 60 kg at 170 cm gives 60 / (1.7 × 1.7) ≈
            // 20.8.
            if (this.PersonalHeight == 0) { return 0; }
            if (Weight == 0) { return 0; }
            return Weight / ((this.PersonalHeight / 100) * (this.PersonalHeight / 100));
        }
        /// <summary>
        /// 基礎代謝を求める
        /// </summary>
        /// <param name="Weight">ウエイト</param>
        /// <returns>基礎代謝</returns>
        public int GetBMR(double Weight)
        {
            if (this.PersonalHeight == 0) { return 0; }
            if (this.PersonalAge == 0) { return 0; }
            if (Weight == 0) { return 0; }
            double dCal;
            // PersonalSex 0 is 男性, as the settings dialog stores it. Example with PersonalSex 0,
            // 50 kg, 160 cm, age 30: 0.1238 + 2.405 + 3.744 − 0.414 − 0.5473 = 5.3115 MJ, and
            // 5311.5 / 4.186 ≈ 1268 kcal after truncation.
            if (this.PersonalSex == 0)  // 男性
            {
                dCal = 0.1238 + 0.0481 * Weight + 0.0234 * this.PersonalHeight - 0.0138 * this.PersonalAge - 0.5473;    // [MJ]
            }
            else // 女性
            {
                dCal = 0.1238 + 0.0481 * Weight + 0.0234 * this.PersonalHeight - 0.0138 * this.PersonalAge - 1.0946;    // [MJ]
            }
            return (int)(dCal * 1000 / 4.186);                         // [Kcal]
        }
        /// <summary>
        /// 維持カロリーを求める
        /// </summary>
        /// <param name="Weight">体重</param>
        /// <param name="holiday">休日フラグ</param>
        /// <returns>維持カロリー</returns>
        public int GetMaintain(double Weight, bool holiday)
        {
            var bmr = this.GetBMR(Weight);
            if (bmr == 0) { return 0; }
            // An activity level of 0 falls back to the plain BMR. Example: a BMR of 1268 on a
            // weekday at level 1.3 gives 1648.4, truncated to 1648.
            if(holiday)
            {
                if (PersonalActLevel1 == 0) { return bmr; }
                return (int)(bmr * PersonalActLevel1);
            }
            if (PersonalActLevel0 == 0) { return bmr; }
            return (int)(bmr * PersonalActLevel0);
        }
        /// <summary>
        /// 年齢を０。x歳ｘｘヶ月推定
        /// </summary>
        /// <param name="dd">基準年月日</param>
        /// <returns>年齢</returns>
        public double GetAge(string dd)
        {
            // Stores the result in PersonalAge, which GetBMR reads, so calling this with another
            // reference date changes later BMR and maintenance results. Text that does not parse
            // means today.
            if (!DateTime.TryParse(dd, out DateTime dt))
            {
                dt = DateTime.Today;
            }
            TimeSpan ts;
            int yy;
            DateTime dx;
            if (dt.Month * 100 + dt.Day < PersonaBirthday.Month * 100 + PersonaBirthday.Day)
            {   // まだ誕生日を迎えていない
                yy = dt.Year - PersonaBirthday.Year - 1;
                var y1 = dt.AddYears(-1).Year;
                // The birthday is clamped to the month's last day, so a 29 February birthday falls
                // on the 28th in other years and the DateTime constructor does not throw.
                dx = new DateTime(y1, PersonaBirthday.Month, Math.Min(PersonaBirthday.Day, DateTime.DaysInMonth(y1, PersonaBirthday.Month)));
            }
            else
            {
                yy = dt.Year - PersonaBirthday.Year;
                dx = new DateTime(dt.Year, PersonaBirthday.Month, Math.Min(PersonaBirthday.Day, DateTime.DaysInMonth(dt.Year, PersonaBirthday.Month)));
            }
            // A reference date before the birth year would give a negative count, so it is held at
            // 0.
            if (yy < 0) { yy = 0; }
            ts = dt - dx;
            // Counts tenths of a year since the last birthday, using whole days over 366 and
            // capping at 9 so the fraction stays below 1. Example: 200 days gives 2000 / 366 = 5,
            // so 30 full years become 30.5.
            var mm = ts.Days * 10 / 366;
            if (mm == 10) { mm = 9; }
            this.PersonalAge = yy + mm / 10.0;
            return this.PersonalAge;
        }
    }
}
