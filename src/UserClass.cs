/*
 * Tracks up to five user slots, named by the User1 to User5 properties, and which slot is current,
 * keeping the currentUser property in range and saved. Each slot has its own folder, user1 to
 * user5, under the document path. ProfileLoad makes that folder the process's current directory
 * and then loads the profile.
 */
using System.IO;
using System.Windows.Markup;

namespace ウエイト日誌
{
    public class UserClass
    {
        public int currentUser;
        public int cnt;
        public int nSel;
        public string[] UserData = new string[5];
        /// <summary>
        /// index maps a position among the named users to its slot number, with -1 for unused
        /// positions.
        /// </summary>
        public int[] index = new int[5];

        public UserClass()
        {
            currentUser = App.Property.GetInt("currentUser");
            if(currentUser < 0 || currentUser > 4)
            {
                currentUser = 0;
                App.Property.Set("currentUser", 0);
                App.Property.Save();
            }
            GetSetting();
        }

        /// <summary>
        /// ユーザーリストをプロパティから読み込み、存在するユーザーを配列に格納
        /// </summary>
        /// <returns></returns>
        public int GetSetting()
        {
            // ユーザーリストの読み込み
            UserData[0] = App.Property.GetString("User1");
            UserData[1] = App.Property.GetString("User2");
            UserData[2] = App.Property.GetString("User3");
            UserData[3] = App.Property.GetString("User4");
            UserData[4] = App.Property.GetString("User5");

            //存在するユーザーを検索
            cnt = 0;
            nSel = 0;
            for (int i = 0; i < UserData.Length; i++)
            {
                index[i] = -1;
                if (UserData[i] != "")
                {
                    // Example: with only User2 and User3 named and currentUser 2, this gives index
                    // {1, 2, -1, -1, -1}, cnt 2 and nSel 1. If the current slot has no name, nSel
                    // stays 0.
                    if (currentUser == i) nSel = cnt;
                    index[cnt++] = i;
                }
            }

            // With at most one named user the current slot is forced to that user's slot, or to 0
            // when no slot has a name.
            if(cnt <= 1)
            {
                currentUser = cnt == 1 ? index[0] : 0;
                App.Property.Set("currentUser", currentUser);
                App.Property.Save();
            }
            return cnt;
        }

        /// <summary>
        /// プロフィールファイル（Profile.xmlファイル）の読み込み
        /// </summary>
        /// <param name="mainWnd"></param>
        public void ProfileLoad(MainWindow mainWnd)
        {
            int n = currentUser + 1;
            string folder = $"{App.DocumentPath}\\user{n}";
            if (!Directory.Exists(folder))
            {
                _ = Directory.CreateDirectory(folder);
            }

            // Profile.xml is then read by a relative name, so it resolves against this folder.
            Directory.SetCurrentDirectory(folder);

            mainWnd.profile.Load();
        }

        public void SetCurrentUser(int n)
        {
            // Slots outside 0 to 4 are ignored; a valid slot is saved to the property file at
            // once.
            if(n < 0 || n > 4) return;
            currentUser = n;
            App.Property.Set("currentUser", n);
            App.Property.Save();
        }
    }
}
