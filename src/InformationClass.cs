using System;
using System.Reflection;
namespace ウエイト日誌
{
    /// <summary>
    /// WEBより取り込んだデータ
    /// </summary>
    public class InformationClass
    {
        public string[] WebTxData; // WEBより取り込んだデータ
        public int errLevel; // エラーの有無
        public string msg1; // エラーメッセージ;
        public string msg2; // 警告メッセージ
        /// <summary>
        /// コンストラクター
        /// </summary>
        public InformationClass()
        {
            msg1 = "";
            msg2 = "";
        }
        /// <summary>
        /// バージョンを比較して、
        /// ネットのバージョンが高い時にはtrueを返す
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool VersionCheck(string data)
        {
            Version ver = Assembly.GetEntryAssembly().GetName().Version;
            // Example: assembly version 1.5 gives 1.5, so data "1.6" returns true, and 1.10 counts
            // as newer than 1.9. Data that is not a version number returns false.
            Version d1 = new Version(ver.Major, ver.Minor);
            if (!Version.TryParse(data, out Version d2))
            {
                return false;
            }
            if (d1 < d2) { return true; }
            return false;
        }
        /// <summary>
        /// CMページを返す
        /// </summary>
        /// <returns></returns>
        public string GetCMURL()
        {
            string url = "http://www.homepage.example/cm/Free5.html";
            if (WebTxData == null) { return url; }
            // Entries from index 5 on are page addresses. With 8 entries n1 is 3 and CMPage cycles
            // 0, 1, 2, giving entries 5, 6, 7. With 5 or fewer entries the default page is
            // returned.
            int n1 = WebTxData.Length - 5;
            if (n1 > 0)
            {
                int n2 = App.Property.GetInt("CMPage");
                if (n2 >= n1) { n2 = 0; }
                url = WebTxData[n2 + 5];
                // The counter is saved on every call, so the rotation carries on across runs.
                App.Property.Set("CMPage", n2 + 1);
                App.Property.Save("");
            }
            return url;
        }
        /// <summary>
        /// 情報の確認フラグ
        /// trueの時には開かない
        /// </summary>
        /// <param name="b"></param>
        public void setReadFlag(bool b)
        {
            // WebTxData[1] identifies the current information, and storing it marks that
            // information as read.
            if (this.errLevel != 0) { return; }
            if (b)
            {
                App.Property.Set("infoRead", WebTxData[1]);
            }
            else
            {
                App.Property.Set("infoRead", "");
            }
            App.Property.Save("");
        }
        public bool checkReadFlag()
        {
            // With an error the information counts as read, so it is not opened.
            if (this.errLevel != 0) { return true; }
            return (App.Property.GetString("infoRead") == WebTxData[1]);
        }

    }
}
