/*
 * A record-sheet tab that lets the user pick a month and open a print dialog for it. Loading
 * limits the month spinner to one year either side of the main window's current date. The print
 * button passes the main window and the chosen month to a modal TagGrid6_1 dialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
	//------------------------------------------------------------------------------
	// TagGrid6_0_記録用紙.xaml
	//------------------------------------------------------------------------------
	public partial class TagGrid6_0_記録用紙 : UserControl
	{
		public MainWindow mainWind;

		public TagGrid6_0_記録用紙()
		{
			InitializeComponent();
		}
		//------------------------------------------------------------------------------
		// 起動
		//------------------------------------------------------------------------------
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// mainWind must be assigned before loading. Otherwise the spinner keeps its default
			// range.
			if (mainWind == null) return;

			monthSpin1.SetRange(mainWind.today, mainWind.today.AddYears(-1), mainWind.today.AddYears(1));
		}
		//------------------------------------------------------------------------------
		// 印刷
		//------------------------------------------------------------------------------
		private void button13_Click(object sender, RoutedEventArgs e)
		{
			TagGrid6_1 dialog = new TagGrid6_1();
			dialog.Owner = mainWind;
			dialog.mainWind = mainWind;
			// The dialog receives the month that the spinner shows when print is clicked.
			dialog.day = monthSpin1.date;
			dialog.ShowDialog();
			return;
		}
	}
}
