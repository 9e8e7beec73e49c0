using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Xml;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using ToolsHelper.Tool;
using TransferUI.Model;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Asks the maker's web service for this program's update data: its trial limits and its
    /// newest version.
    /// </summary>
    public class UpdateViewModel : ViewModelBase
    {
        private const string UpdateServiceUrl = "http://update.software.example/SoftwareUpdate.asmx";

        public delegate void UpdateCompleteHandler(bool state);

        public event UpdateCompleteHandler UpdateCompleteEvent;

        /// <summary>
        /// Null when there is no connection, no reply or an unreadable one.
        /// </summary>
        public UpdateInfoModel UpdateData { get; set; }

        /// <summary>
        /// Works on a pool thread and raises UpdateCompleteEvent there, true when update data
        /// came back; handlers come back to the UI thread themselves.
        /// </summary>
        public void AutoGetSoftwareUpdateInfo()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (VerifyInternet.CreateInstence().IsConnected()) UpdateData = QueryUpdateData();
                UpdateCompleteHandler handler = UpdateCompleteEvent;
                if (handler != null) handler(UpdateData != null);
            });
        }

        private UpdateInfoModel QueryUpdateData()
        {
            try
            {
                Hashtable pars = new Hashtable();
                pars["appName"] = SoftwareInfo.getInstence().ProgramBaseInfo.AppName;
                pars["version"] = CurrentVersion.ToString();
                XmlDocument reply = WebServicesHelper.QuerySoapWebService(UpdateServiceUrl, "GetSoftwareUpdateInfo", pars);
                if (reply == null) return null;
                XmlElement result = reply.DocumentElement;
                return new UpdateInfoModel
                {
                    IsTimeLimit = Convert.ToBoolean(result["IsTimeLimit"].InnerText),
                    LimitDays = Convert.ToInt32(result["LimitDays"].InnerText),
                    LimitItems = Convert.ToInt32(result["LimitItems"].InnerText),
                    Version = new Version(result["Version"].InnerText),
                    DownloadUrl = result["DownloadUrl"].InnerText
                };
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// When UpdateData names a newer version than this one, offers to open its download address.
        /// </summary>
        public void ShowUpdateWindow()
        {
            if (UpdateData == null || UpdateData.Version <= CurrentVersion) return;
            string message = string.Format(LanguageResManager.GetResourceValue("UpdateWindow_NewVersion"), UpdateData.Version);
            if (MessageBox.Show(message, SoftwareInfo.getInstence().ProgramBaseInfo.AppName, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Process.Start(UpdateData.DownloadUrl);
        }

        private static Version CurrentVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }
    }
}
