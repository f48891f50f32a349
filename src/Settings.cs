/*
 * Shared static paths to the spreadsheet, cutscene asset root and renders, read by every class
 * here.
 */
namespace Cutscene_Tracker
{
    public class Settings
    {
        public static string xcelPath = "X:/gta5/docs/production/GTAV_CAMERA_TRACKING.xlsm";
        public static string mAssetPath = "X:/gta5/assets/cuts/";
        public static string mRenderpath = "X:/gta5/art/animation/cutscene/Renders/";
    }
}
