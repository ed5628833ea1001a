/*
 * Derives a weight-loss goal from the 目標 section of a ProfileClass: the span from 開始日 to 終了日, the
 * starting weight and the target loss, and from these a daily calorie figure, DietCal.
 */
using System;

namespace ウエイト日誌
{
    public class TargetClass
    {
        public DateTime 開始日;
        public DateTime 終了日;

        public int nDay; //日数

        public double DietCal; //減量に使うカロリー

        public double 開始体重;
        public double 目標減量;

        public TargetClass() { }

        public TargetClass(ProfileClass prof)
        {
            DietCal = 0;

            string str1 = prof.ReadString("目標", "開始日", "");
            if (!DateTime.TryParse(str1, out 開始日))
                開始日 = DateTime.Today;

            string str = prof.ReadString("目標", "終了日", "");
            DateTime.TryParse(str, out 終了日);

            // Unless both dates are stored, the goal stays inactive with nDay 0; the same holds
            // for an end date more than a year in the past.
            if (str1 == "" || str == "")
            {
                nDay = 0;
                開始体重 =0;
                目標減量 =0;
                return;
            }

            if (終了日 < DateTime.Today.AddYears(-1))
            {
                nDay = 0;
                開始体重 = 0;
                目標減量 = 0;
                return;
            }

            // When 開始日 is not before 終了日, the weights stay 0, so the check below also sets DietCal
            // to 0.
            if(開始日 >= 終了日)
            {
                nDay = 0;
                開始体重 = 0;
                目標減量 = 0;
            }
            else
            {
                TimeSpan ts = 終了日 - 開始日;
                nDay = ts.Days;
                開始体重 = prof.ReadDouble1("目標", "開始体重");
                目標減量 = prof.ReadDouble1("目標","目標減量");
            }

            if (開始体重 <= 目標減量)
            {
                DietCal = 0;
                return;
            }

            // The target loss is spread evenly over the days: 3.0 over 90 days gives 3.0 * 7200 /
            // 90 = 240.
            DietCal = 目標減量 * 7200 / nDay;
        }

        public bool IsActive()
        {
            if (nDay <= 0) return false;
            return true;
        }

        public bool DateCheck(string dd)
        {
            if (nDay <= 0) return false;

            if (!DateTime.TryParse(dd, out DateTime d)) return false;

            // Both ends of the range are inclusive.
            if(開始日 <= d && d <= 終了日) return true;

            return false;
        }
    }
}
