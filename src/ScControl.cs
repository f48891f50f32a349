/*
 * Connects to source control through the config's default branch and syncs three file sets: every
 * cutxml under the asset path, the concatlist files in !!Cutlists and the tracking spreadsheet.
 * connect must run before sync, because sync uses the p4 field that connect sets.
 */
using System;
using RSG.SourceControl.Perforce;
using RSG.Base.Configuration;
using System.IO;

namespace Cutscene_Tracker
{
    class ScControl
    {
        IConfig g_Config;
        IBranch branch;
        P4 p4;
        public void connect()
        {
            g_Config = ConfigFactory.CreateConfig();
            branch = g_Config.Project.DefaultBranch;
            p4 = g_Config.Project.SCMConnect();
        }
        public void sync()
        {
            // mAssetPath ends in "/", so this becomes "cuts/" followed by the recursive "..."
            // wildcard and ".cutxml".
            string[] syncFilespec = {Settings.mAssetPath+"....cutxml"};
            MessageListener.Instance.ReceiveMessage(String.Format("Syncing.... {0}", syncFilespec) );
            p4.Run("sync", syncFilespec);

            String[] syncFilespec1 = { Path.Combine(Settings.mAssetPath,"!!Cutlists\\...concatlist") };
            MessageListener.Instance.ReceiveMessage(String.Format("Syncing..... {0}", syncFilespec1));
            p4.Run("sync", syncFilespec1);

            String[] syncFilespec2 = { Settings.xcelPath};
            MessageListener.Instance.ReceiveMessage(String.Format("Syncing..... {0}", syncFilespec2));
            p4.Run("sync", syncFilespec2);
        }
        private void syncfiles()
        {
        }
    }
}
