/*
 * Builds the grid from the tracking sheet. Each sheet row whose cut name, in lower case, matches a
 * parsed cutscene gets that cutscene's exported length, the difference from the sheet's Length,
 * and whether it is concatenated. The grid then shows the view and the splash window closes.
 */
using System.Data;
using System.Windows;

namespace Cutscene_Tracker
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shows the tracking sheet's rows beside the exported cutscene of the same name.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Parser_cut parser = new Parser_cut();
            parser.ReadCutsceneData();
            ExcelParser excel = new ExcelParser();
            excel.GetExcelView();
            foreach (DataRow row in excel.data.Rows)
            {
                // Lower-cased because the parsed cutscenes are keyed in lower case; a list named
                // Heist is found as heist.
                string cutName = row["CutName"].ToString().ToLower();
                if (parser.gCutsceneList.ContainsKey(cutName))
                {
                    CutInfo cut = parser.gCutsceneList[cutName];
                    row["Export Length"] = cut.TotalDuration;
                    int length;
                    // For example, a Length of 120 and an export of 100 give a Dif of 20. A blank
                    // or non-numeric Length leaves Dif as it was.
                    if (int.TryParse(row["Length"].ToString(), out length))
                    {
                        row["Dif"] = length - cut.TotalDuration;
                    }
                    row["Is Concat"] = cut.isConcat;
                }
            }
            grid.ItemsSource = excel.dv;
            SplashScreen.Splash.Close();
        }
    }
}
