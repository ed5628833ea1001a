/*
 * Passes the main window to the tabs tagGrid6_0, tagGrid6_3 and tagGrid6_6 on load, and forwards
 * Closed to tagGrid6_3 and tagGrid6_6.
 */
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
	public partial class TabGrid6 : UserControl
	{
		public MainWindow mainWind;
		public TabGrid6()
		{
			InitializeComponent();
		}
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (mainWind == null) return;

			tagGrid6_0.mainWind = mainWind;
			tagGrid6_3.mainWind = mainWind;
			tagGrid6_6.mainWind = mainWind;
		}
		public void Closed()
		{
			if (mainWind != null)
			{
				tagGrid6_3.Closed();
				tagGrid6_6.Closed();
			}
		}
	}
}
