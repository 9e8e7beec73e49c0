/*
 * Enforces the trial limits of an unregistered program. On a first run it records a first-use
 * time, taken from a time web service when one is reachable, and writes default limits to the
 * program's config file. On later runs it reads those values back and works out the remaining days
 * and remaining items. VerifyProgramValid fixes ConfigIniPath and firstUseTime, and sets the
 * InitialUse flag that updateVm_UpdateCompleteEvent checks before it writes the limits fetched by
 * AutoUpdateProgramConfig. Before a transfer, OpenRegisterWindow decides whether the user may go
 * on, the CheckImport methods cut an import down to the remaining item count, and
 * RecordTransFreeCount stores the new count. Most values are stored encrypted with AESManage, but
 * IsTimeLimit and UsingTimesCount are read as plain text.
 */
using CalrivioPodLib.Transfer.Util;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using ToolsHelper;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using ToolsHelper.Tool;
using TransferUI.Model;
using TransferUI.View;
using TransferUI.View.Windows;
using TransferUI.ViewModel;
using TransferUI.ViewModel.WindowViewModel;

namespace TransferUI.Utilities
{
    /// <summary>
    /// The limit state lives in ordinary properties on this object. When callers go through
    /// getInstance, a value computed in one call, such as FreeItems or IsExpired, is what the later
    /// checks read.
    /// </summary>
    public class ProgramValidTools
    {
        #region 私有变量
        private string _configIniPath = "";    //程序配置文件路径 
        private string _sectionName = "";     //自定义节段 
        private UpdateViewModel _updateVm;  //软件更新的视图库
        private int ComputeFreeDays;    //每次运行只计算一次剩余天数的标识，0--没有计算过，1--已经计算过 
        private bool _isExpiredForever;    //永久限制使用 
        private bool _initialUse;             //是否是首次使用 
        private bool _isTimeLimit;           //使用时间限制
        private int _limitDays;            //限制使用天数 
        private int _limitItems;          //限制使用数量 
        private bool _isStartupLitmit;     //是否启动限制 
        private int _freeDays;         //限制使用的剩余天数 
        private int _freeItems;         //限制使用的剩余数量 
        private bool _isExceedLimit;        //是否超过限制
        private bool _isCloseTimeCount;     //是否关闭计时(每次取消注册窗口需要计时，注册成功后不再计时)
        private bool _isExpired;        //是否使用到期 
        /// <summary>
        /// ComputerFreeDays measures the days used from this value. It starts as the construction
        /// time. It is replaced either by the stored RunTime in CheckReadWebTimeOrlocalTime or, on
        /// a first run, by the time just read in VerifyProgramValid.
        /// </summary>
        private DateTime firstUseTime = DateTime.Now; //记录第一次使用时间
        public string ConfigIniPath
        {
            get { return _configIniPath; }
            set { _configIniPath = value; }
        }

        public string SectionName
        {
            get { return _sectionName; }
            set { _sectionName = value; }
        }

        public bool IsExpiredForever
        {
            get { return _isExpiredForever; }
            set { _isExpiredForever = value; }
        }

        public bool InitialUse
        {
            get { return _initialUse; }
            set { _initialUse = value; }
        }

        public bool IsTimeLimit
        {
            get { return _isTimeLimit; }
            set { _isTimeLimit = value; }
        }

        public int LimitDays
        {
            get { return _limitDays; }
            set { _limitDays = value; }
        }

        public int LimitItems
        {
            get { return _limitItems; }
            set { _limitItems = value; }
        }

        public bool IsStartupLitmit
        {
            get { return _isStartupLitmit; }
            set { _isStartupLitmit = value; }
        }

        public int FreeDays
        {
            get { return _freeDays; }
            set { _freeDays = value; }
        }

        public int FreeItems
        {
            get { return _freeItems; }
            set { _freeItems = value; }
        }

        public bool IsExceedLimit
        {
            get { return _isExceedLimit; }
            set { _isExceedLimit = value; }
        }


        public bool IsCloseTimeCount
        {
            get { return _isCloseTimeCount; }
            set { _isCloseTimeCount = value; }
        }

        public bool IsExpired
        {
            get { return _isExpired; }
            set { _isExpired = value; }
        }
        #endregion
        #region 构造与单例
        public ProgramValidTools()
        {
        }

        private static ProgramValidTools _instance;

        /// <summary>
        /// Creates one shared instance on the first call and returns that same object on every
        /// later call. Objects made with the public constructor keep their own separate state,
        /// including the once-per-run ComputeFreeDays flag.
        /// </summary>
        public static ProgramValidTools getInstance()
        {
            if (_instance == null)
            {
                _instance = new ProgramValidTools();
                return _instance;
            }
            else
                return _instance;
        }

        #endregion


        /// <summary>
        /// 验证使用期限或数量
        /// </summary>
        public void VerifyProgramValid()
        {
            // The path and section name must be set before CheckReadWebTimeOrlocalTime, because
            // that method reads RunTime from this path.
            ConfigIniPath = SoftwareInfo.CalrivioConfigPath;
            SoftwareInfo registSoftware = SoftwareInfo.getInstence();
            SectionName = registSoftware.ProgramBaseInfo.AppName.ToString();
            // A true result means no usable first-use record exists: the file or key is missing,
            // decryption gives an empty string, or the date does not parse. In that case this
            // branch treats the run as the first one.
            bool isWebTime = CheckReadWebTimeOrlocalTime();
            if (isWebTime)
            {
                // updateVm_UpdateCompleteEvent reads InitialUse and writes the initial limits only
                // when it is true.
                InitialUse = true;
                IsStartupLitmit = false;
                //设置首次使用程序时间
                DateTime runTime = ReadTimeAlsoRecordTime();
                firstUseTime = runTime;
                // If encryption gives an empty string, RunTime is not written, so the next run
                // again finds no record and counts as a first run.
                string strRunTime = EncryptDateTime(runTime);//加密
                if (!string.IsNullOrEmpty(strRunTime))
                    CommonTools.WriteConfigValue(ConfigIniPath, "RunTime", strRunTime);
                else
                    LogMessager.WriteInfo("Encrypt Run DateTime Is Error.");
                // This stores an encrypted "false". ReadConfigFileData treats any other non-empty
                // decrypted value as permanently expired.
                string expiredStrValue = AESManage.AESEncrypt("false", true); //默认不是永久期限
                if (!string.IsNullOrEmpty(expiredStrValue))
                    CommonTools.WriteConfigValue(ConfigIniPath, "IsExpiredForever", expiredStrValue);
            }
            else
            {
                // A stored first-use time was found and firstUseTime already holds it, so the
                // limits and remaining days are read and computed from that time.
                InitialUse = false;
                IsStartupLitmit = true;
                //直接验证
                ReadConfigFileData();
            }
        }

        /// <summary>
        /// 读取配置文件内的数据
        /// </summary>
        public void ReadConfigFileData()
        {
            //读取是否限制使用时间设置
            string strValue = CommonTools.GetConfigValue(ConfigIniPath, "IsTimeLimit");
            // IsTimeLimit is stored as plain text and parsed directly; an unparsable value gives
            // false. Throughout this method an empty key leaves the current property value
            // unchanged, and only a failed read falls back to a default.
            try
            {
                if (!string.IsNullOrEmpty(strValue)) IsTimeLimit = Convert.ToBoolean(strValue);
            }
            catch
            {
                IsTimeLimit = false;
            }
            //读取限制使用天数
            strValue = CommonTools.GetConfigValue(ConfigIniPath, "LimitDays");
            // A decryption or parse failure falls back to 7 days, the same default that
            // SetProgramUseLimit uses.
            try
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    string strDays = AESManage.AESDecrypt(strValue, true);
                    LimitDays = Convert.ToInt32(strDays);
                }
            }
            catch
            {
                LimitDays = 7;
            }
            //读取是否过期的设置
            strValue = CommonTools.GetConfigValue(ConfigIniPath, "IsExpiredForever");
            try
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    string strExpiredValue = AESManage.AESDecrypt(strValue, true);
                    if (!string.IsNullOrEmpty(strExpiredValue))
                    {
                        // Any decrypted value other than exactly "false" counts as expired
                        // forever. FreeItems and LimitDays are then zeroed so later checks find
                        // nothing left. LimitItems is read after this step, so it is not zeroed.
                        IsExpiredForever = strExpiredValue == "false" ? false : true;
                        if (IsExpiredForever)
                        {
                            //已经过期
                            FreeItems = 0;
                            LimitDays = 0;
                        }
                    }
                }
            }
            catch
            {
                IsExpiredForever = false;
            }
            //读取限制使用最大数
            strValue = CommonTools.GetConfigValue(ConfigIniPath, "LimitItems");
            try
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    string strItems = AESManage.AESDecrypt(strValue, true);
                    LimitItems = Convert.ToInt32(strItems);
                }
            }
            catch
            {
                // A failure falls back to 50 items, matching the default trial in
                // SetProgramUseLimit.
                LimitItems = 50;
            }

            // With a time limit, the remaining days and items come from ComputerFreeDays. Without
            // one, only FreeItems decides IsExpired; for example, a stored 0 or an unreadable
            // value gives IsExpired true.
            if (IsTimeLimit)
            {
                ComputerFreeDays();
            }
            else
            {
                strValue = CommonTools.GetConfigValue(ConfigIniPath, "FreeItems");
                try
                {
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        string strItems = AESManage.AESDecrypt(strValue, true);
                        FreeItems = Convert.ToInt32(strItems);
                    }
                }
                catch
                {
                    FreeItems = 0;
                }
                if (FreeItems <= 0)
                    IsExpired = true;
                else
                    IsExpired = false;
            }
            //记录计数
            strValue = CommonTools.GetConfigValue(ConfigIniPath, "UsingTimesCount");
            // UsingTimesCount is stored unencrypted and this class only reads it.
            if (!string.IsNullOrEmpty(strValue))
                UsingTimesCount = Convert.ToInt32(strValue);

            GC.Collect();
        }

        /// <summary>
        /// 计算限制剩余天数
        /// </summary>
        private void ComputerFreeDays()
        {
            try
            {
                // The first call on an instance recomputes the days from firstUseTime and writes
                // them back. Later calls only read FreeDays and FreeItems from the file, so the
                // day count stays fixed for the rest of the run.
                if (ComputeFreeDays == 0)
                {
                    //首次读取该配置
                    string strValue = CommonTools.GetConfigValue(ConfigIniPath, "FreeDays");
                    // freeDay holds the count stored by the previous computation. It is compared
                    // below with the new count.
                    int freeDay = 0;
                    try
                    {
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            string strItems = AESManage.AESDecrypt(strValue, true);
                            freeDay = Convert.ToInt32(strItems);
                        }
                    }
                    catch { freeDay = 0; }

                    DateTime currentTime = DateTime.Now;
                    TimeSpan ts1 = new TimeSpan(currentTime.Ticks);
                    TimeSpan ts2 = new TimeSpan(firstUseTime.Ticks);
                    // Duration makes the difference absolute, so a clock set earlier than
                    // firstUseTime still counts as days used. Days drops partial days: a first use
                    // 3 days 5 hours ago with LimitDays 7 gives usingDays 3 and FreeDays 4.
                    TimeSpan diffDays = ts1.Subtract(ts2).Duration();
                    int usingDays = diffDays.Days;
                    FreeDays = LimitDays - usingDays;

                    if (IsExpiredForever)
                    {
                        //已经过期
                        FreeDays = 0;
                    }
                    //是否处于可用状态
                    if (FreeDays <= 0)
                    {
                        // Reaching zero is made permanent by writing IsExpiredForever. A positive
                        // count leaves IsExpired as it was, because this branch never sets it to
                        // false.
                        FreeDays = 0;
                        IsExpired = true;
                        string expiredStrValue = AESManage.AESEncrypt("true", true);
                        if (!string.IsNullOrEmpty(expiredStrValue))
                            CommonTools.WriteConfigValue(ConfigIniPath, "IsExpiredForever", expiredStrValue); //永久限制使用
                    }

                    // If the stored count was positive and differs from the new one, the item
                    // allowance is refilled to LimitItems and saved. For example, stored 5, now 4,
                    // with LimitItems 50 gives FreeItems 50. A stored 0, or an unchanged count,
                    // keeps the stored FreeItems instead.
                    if ((freeDay != FreeDays) && freeDay > 0)
                    {
                        FreeItems = LimitItems;
                        //每次更改限制天数，都将同步限制使用最大数为最大值
                        var freeDaysStrValue = AESManage.AESEncrypt(FreeItems.ToString(), true);
                        CommonTools.WriteConfigValue(ConfigIniPath, "FreeItems", freeDaysStrValue);
                    }
                    else
                    {
                        strValue = CommonTools.GetConfigValue(ConfigIniPath, "FreeItems");

                        try
                        {
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                string strItems = AESManage.AESDecrypt(strValue, true);
                                FreeItems = Convert.ToInt32(strItems);
                            }
                        }
                        catch
                        {
                            FreeItems = 0;
                        }
                    }

                    //更新配置文件内该条目的值
                    var freeDaysStrValues = AESManage.AESEncrypt(FreeDays.ToString(), true);
                    // The value stored here is what the freeDay comparison reads on the next run.
                    // Setting the flag afterwards sends later calls in this run to the read-only
                    // branch.
                    CommonTools.WriteConfigValue(ConfigIniPath, "FreeDays", freeDaysStrValues);
                    ComputeFreeDays = 1;
                }
                else
                {
                    //有保留剩余天数直接读取
                    string strValue = CommonTools.GetConfigValue(ConfigIniPath, "FreeDays");
                    try
                    {
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            string strItems = AESManage.AESDecrypt(strValue, true);
                            FreeDays = Convert.ToInt32(strItems);

                            // IsExpired follows the stored day count. An empty key leaves both
                            // FreeDays and IsExpired unchanged.
                            if (FreeDays <= 0)
                                IsExpired = true;
                            else
                                IsExpired = false;
                        }
                    }
                    catch
                    {
                        // A decryption or parse failure here gives FreeDays 0 while IsExpired
                        // becomes false.
                        IsExpired = false;
                        FreeDays = 0;
                    }
                    strValue = CommonTools.GetConfigValue(ConfigIniPath, "FreeItems");
                    try
                    {
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            string strItems = AESManage.AESDecrypt(strValue, true);
                            FreeItems = Convert.ToInt32(strItems);
                        }
                    }
                    catch
                    {
                        FreeItems = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any other error sets FreeDays to the full LimitDays and only logs the exception.
                FreeDays = LimitDays;
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }


        /// <summary>
        ///  加密
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private string EncryptDateTime(DateTime dateTime)
        {
            // DateTime.ToString formats with the current culture. CheckReadWebTimeOrlocalTime
            // parses the value back with Convert.ToDateTime, which also depends on the current
            // culture.
            string destr = dateTime.ToString();
            string datetimeStr = AESManage.AESEncrypt(destr, true);
            return datetimeStr;
        }

        /// <summary>
        /// 检查是否能够读取网站时间
        /// </summary>
        /// <returns></returns>
        private bool CheckReadWebTimeOrlocalTime()
        {
            // Falls back to the path from ToolsHelperView when ConfigIniPath has not been set.
            if (string.IsNullOrEmpty(ConfigIniPath))
            {
                ConfigIniPath = ToolsHelperView.GetSoftwareConfigFile();
            }

            var datetimeValue = "";
            if (System.IO.File.Exists(ConfigIniPath))
            {
                string runTimeValue = CommonTools.GetConfigValue(ConfigIniPath, "RunTime");
                if (!string.IsNullOrEmpty(runTimeValue))
                {
                    datetimeValue = runTimeValue;
                }
            }

            if (string.IsNullOrEmpty(datetimeValue))
            {
                return true;
            }
            else
            {
                string strValue = AESManage.AESDecrypt(datetimeValue, true);
                if (string.IsNullOrEmpty(strValue))
                {
                    return true;
                }
                else
                {
                    // On success the parsed date is stored in firstUseTime as a side effect and
                    // false is returned. A parse failure returns true, so the run is treated as a
                    // first run.
                    var isTime = false;
                    try
                    {
                        firstUseTime = Convert.ToDateTime(strValue);
                    }
                    catch
                    {
                        isTime = true;
                    }
                    return isTime;
                }
            }
        }

        /// <summary>
        /// 获取并记录时间
        /// </summary>
        /// <returns></returns>
        private DateTime ReadTimeAlsoRecordTime()
        {
            LogMessager.WriteInfo("Read time from server.");
            VerifyInternet vi = VerifyInternet.CreateInstence();
            DateTime recordTime = DateTime.Now;
            // Without a connection, or when no server answers, the local clock is used as the
            // recorded time.
            if (vi.IsConnected())
            {
                LogMessager.WriteInfo("Verify internet isconnected:true");
                System.Collections.Generic.List<string> webUrl_Count = new System.Collections.Generic.List<string>();
                // Servers are tried in order and the first non-null SOAP reply wins; a failing
                // server is logged and the next one tried.
                // The first time server is the config file's TimeServer setting; unset, it is
                // this machine.
                string timeServer = CommonTools.GetConfigValue(ConfigIniPath, "TimeServer");
                webUrl_Count.Add(string.IsNullOrEmpty(timeServer) ? "http://127.0.0.1/" : timeServer);
                webUrl_Count.Add("http://site1.timehost.example/");
                webUrl_Count.Add("http://timeserver.example/");
                webUrl_Count.Add("http://cal.timeserver.example/");
                webUrl_Count.Add("http://mirror.timeserver.example/");
                int count = webUrl_Count.Count;
                int i = 0;
                XmlDocument xmlDoc = null;
                do
                {
                    string webUrl = webUrl_Count[i];
                    if (string.IsNullOrEmpty(webUrl)) break;
                    try
                    {
                        // Each URL ends in a slash, so Path.Combine simply appends the service
                        // file name to it.
                        string codeWebServiceUrl = System.IO.Path.Combine(webUrl, "USERREGWEBS.asmx");
                        xmlDoc = WebServicesHelper.QuerySoapWebService(codeWebServiceUrl, "GetServerDateTime", null);
                        if (xmlDoc != null) break;
                    }
                    catch (System.Exception ex)
                    {
                        LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                        xmlDoc = null;
                    }
                    i++;
                }
                while (i < count);
                if (xmlDoc != null)
                {
                    // The whole reply text is taken as a GMT time and shifted to local time. An
                    // empty reply leaves recordTime as the DateTime.Now set above.
                    string strGTime = xmlDoc.InnerText;
                    if (!string.IsNullOrEmpty(strGTime))
                    {
                        try
                        {
                            DateTime GTimeValue = Convert.ToDateTime(strGTime);
                            recordTime = this.GreenwishTimeConvertLocalTime(GTimeValue);
                        }
                        catch (Exception ex)
                        {
                            recordTime = DateTime.Now;
                            LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                        }
                    }
                }
                else
                {
                    recordTime = DateTime.Now;
                }
            }
            else
            {
                LogMessager.WriteInfo("Verify internet isconnected:false");
                recordTime = DateTime.Now;
            }
            LogMessager.WriteInfo("Read server time:" + recordTime.ToLongDateString());
            return recordTime;
        }

        /// <summary>
        /// 格林威治时间转换成本地时间
        /// </summary>
        /// <param name="greenWishTime"></param>
        /// <returns></returns>
        private DateTime GreenwishTimeConvertLocalTime(DateTime greenWishTime)
        {
            //当前时区
            var curTimeZone = TimeZone.CurrentTimeZone;
            //与GMT相差小时数
            var timeSpan = curTimeZone.GetUtcOffset(greenWishTime);
            //本地时间 = 标准时间 + 差值
            var localTime = greenWishTime + timeSpan;
            // For example, in a zone eight hours ahead of GMT, 02:00 is returned as 10:00. The
            // offset is looked up for the given value itself, so daylight saving follows that
            // date.
            return localTime;
        }

        /// <summary>
        /// 自动更新
        /// </summary>
        public void AutoUpdateProgramConfig()
        {
            LogMessager.WriteInfo("Start auto update program config info.");
            // Each call replaces any earlier view model, and OpenUpdateWindow uses whichever one
            // is current. The handler is attached before the check is started.
            _updateVm = new UpdateViewModel();
            _updateVm.UpdateCompleteEvent += updateVm_UpdateCompleteEvent;
            _updateVm.AutoGetSoftwareUpdateInfo();//自动检查更新
        }

        void updateVm_UpdateCompleteEvent(bool state)
        {
            bool isFreeUse;
            // Removing the handler first means it runs once for each AutoUpdateProgramConfig call.
            _updateVm.UpdateCompleteEvent -= new UpdateViewModel.UpdateCompleteHandler(updateVm_UpdateCompleteEvent);
            //读取程序配置文件(从程序的配置文件中读取是什么类型的程序，体验版？免费版？)
            LogMessager.WriteInfo("Auto update program config info completed.");
            // UpdateData carries this program's limits, and LimitDays is taken only for a
            // time-limited program. A null UpdateData means no matching configuration, which
            // selects the default 7-day, 50-item trial below.
            if (_updateVm.UpdateData != null)
            {
                IsTimeLimit = _updateVm.UpdateData.IsTimeLimit;
                if (IsTimeLimit)
                {
                    LimitDays = _updateVm.UpdateData.LimitDays;
                    LimitItems = _updateVm.UpdateData.LimitItems;
                }
                else
                {
                    LimitItems = _updateVm.UpdateData.LimitItems;
                }
                isFreeUse = false;
            }
            else
            {
                isFreeUse = true;//无匹配配置文件
            }
            //检查程序有新的更新
            if (Application.Current != null)
            {
                // Window access goes through the application dispatcher with Invoke, which waits
                // until the action finishes. If the main window has not loaded its view yet,
                // OpenUpdate is set on its view model instead of opening the window.
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.Invoke(new Action(() =>
                    {
                        var mainViewManager = MainViewManager.getInstence();
                        MainWindow mainWindow = mainViewManager.MainWindowObject;
                        if (mainWindow != null && mainWindow.IsLoadView)
                        {
                            OpenUpdateWindow();
                        }
                        else
                        {
                            MainWindowViewModel mainWindowViewModel = mainViewManager.MainWindowVM;
                            if (mainWindowViewModel != null)
                            {
                                mainWindowViewModel.OpenUpdate = true;
                            }
                        }
                    }));
            }

            //限制设置
            if (InitialUse)
            {
                // With no configuration the default trial is applied; otherwise the remaining
                // counts are set from the limits just copied from UpdateData.
                if (isFreeUse)
                    SetProgramUseLimit(true);
                else
                    SetProgramUseLimit(false);
                // Writing before ComputerFreeDays matters, because that method reads the stored
                // values back. With the defaults, the stored FreeDays of 7 equals the computed 7
                // minus 0 days used, so the stored FreeItems of 50 is kept, provided the
                // ComputeFreeDays flag is still 0.
                WriteInitialUseLimitInfo();
                //计算剩余限制天数
                if (IsTimeLimit) ComputerFreeDays();
            }
        }

        /// <summary>
        /// 写入定制化的限制使用信息
        /// </summary>
        private void WriteInitialUseLimitInfo()
        {
            // Uses the path from ToolsHelperView when none is set yet.
            if (string.IsNullOrEmpty(ConfigIniPath))
            {
                ConfigIniPath = ToolsHelperView.GetSoftwareConfigFile();
            }

            if (string.IsNullOrEmpty(ConfigIniPath))
            {
                SoftwareInfo registSoftware = SoftwareInfo.getInstence();
                SectionName = registSoftware.ProgramBaseInfo.AppName.ToString();
            }

            // IsTimeLimit is written as plain "True" or "False", matching the unencrypted read in
            // ReadConfigFileData.
            CommonTools.WriteConfigValue(ConfigIniPath, "IsTimeLimit", IsTimeLimit.ToString());

            string strDays = AESManage.AESEncrypt(LimitDays.ToString(), true);
            // When encryption returns an empty string, the plain default is written in its place;
            // the same applies to the values below.
            if (string.IsNullOrEmpty(strDays)) strDays = "7";
            CommonTools.WriteConfigValue(ConfigIniPath, "LimitDays", strDays);

            string strItems = AESManage.AESEncrypt(LimitItems.ToString(), true);
            if (string.IsNullOrEmpty(strItems)) strItems = "50";
            CommonTools.WriteConfigValue(ConfigIniPath, "LimitItems", strItems);

            // FreeDays is written only for a time-limited program, while FreeItems is written in
            // every case.
            if (IsTimeLimit)
            {
                string strFreeDays = AESManage.AESEncrypt(FreeDays.ToString(), true);
                if (string.IsNullOrEmpty(strFreeDays)) strFreeDays = "7";
                CommonTools.WriteConfigValue(ConfigIniPath, "FreeDays", strFreeDays);
            }

            string strFreeItems = AESManage.AESEncrypt(FreeItems.ToString(), true);
            if (string.IsNullOrEmpty(strFreeItems)) strFreeItems = "50";
            CommonTools.WriteConfigValue(ConfigIniPath, "FreeItems", strFreeItems);

            // IsExpiredForever is reset to an encrypted "false" on every initial write.
            string inirtDays = AESManage.AESEncrypt("false", true); //默认不是永久期限
            if (string.IsNullOrEmpty(inirtDays)) _isExpiredForever = false;
            CommonTools.WriteConfigValue(ConfigIniPath, "IsExpiredForever", inirtDays);
        }

        /// <summary>
        /// 设置程序的最大使用限制
        /// </summary>
        private void SetProgramUseLimit(bool isDefault)
        {
            // isDefault gives a time-limited 7-day, 50-item trial with full allowances. Otherwise
            // the limits already in the properties are kept, and the remaining counts are set
            // equal to them, with FreeDays set only when the program is time-limited.
            if (isDefault)
            {
                IsTimeLimit = true;
                LimitDays = 7;
                LimitItems = 50;
                FreeDays = LimitDays;
                FreeItems = LimitItems;
            }
            else
            {
                if (IsTimeLimit)
                    FreeDays = LimitDays;
                FreeItems = LimitItems;
            }
        }

        /// <summary>
        /// 打开程序自动升级提醒的界面
        /// </summary>
        public void OpenUpdateWindow()
        {
            // Does nothing until AutoUpdateProgramConfig has created the update view model.
            if (_updateVm != null)
            {
                _updateVm.ShowUpdateWindow();
            }
        }

        /// <summary>
        /// 打开注册界面
        /// </summary>
        /// <param name="timingEnum"></param>
        /// <param name="isClone"></param>
        /// <param name="isMerge"></param>
        public bool OpenRegisterWindow(TimingEnum timingEnum, bool isClone = false,bool isMerge=false)
        {
            // Registered programs and free programs skip the dialog and return true.
            bool isTransfer = false;
            //不是已经注册和不是免费的程序
            if (!SoftwareInfo.IsRegister && !SoftwareInfo.IsFreeProgram())
            {
                //检测程序是否过期了
                ReadConfigFileData();
                // IsExpired is recomputed from the freshly read values: days decide for a
                // time-limited program, items for any other.
                if (IsTimeLimit)
                    IsExpired = FreeDays > 0 ? false : true;
                else
                    IsExpired = FreeItems > 0 ? false : true;
                Dispatcher dispatcher = Application.Current.Dispatcher;
                // Invoke runs the dialog on the UI thread and blocks until the action returns.
                // That is why isTransfer has been set by the lambda before this method returns it.
                dispatcher.Invoke(new Action(() =>
                {
                    var registerWindowViewModel = new RegisterWindowViewModel(IsTimeLimit, IsExpired, timingEnum, isClone, isMerge);
                    var registerWindow = new RegisterWindow();
                    MainViewManager mainViewManager = MainViewManager.getInstence();
                    MainWindowViewModel mainWindowViewModel = mainViewManager.MainWindowVM;

                    // When a device is connected, its serial number is passed to the window
                    // through Tag.
                    if (mainWindowViewModel != null && mainWindowViewModel.CurrDeviceVM != null && mainWindowViewModel.CurrDeviceVM.iPod != null)
                    {
                        registerWindow.Tag = mainWindowViewModel.CurrDeviceVM.iPod.DeviceInfo.SerialNumber;
                    }
                    registerWindow.DataContext = registerWindowViewModel;
                    // When IsCloseTimeCount is true, the window starts with LimitCount 0 for this
                    // one showing. The flag is cleared after the dialog closes.
                    if (IsCloseTimeCount) registerWindow.LimitCount = 0;
                    if (mainViewManager.MainWindowObject != null)
                        registerWindow.Owner = mainViewManager.MainWindowObject;
                    registerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // ShowDialog is modal, so the checks below see SoftwareInfo.IsRegister after
                    // any registration made in the dialog.
                    registerWindow.ShowDialog();
                    //限制次数计算标志
                    IsCloseTimeCount = false;
                    //未注册用户的情况下
                    if (isClone && !SoftwareInfo.IsRegister)
                    {
                        // Clone and merge are refused unless the user registered while the dialog
                        // was open.
                        isTransfer = false;
                        return;
                    }
                    if (isMerge && !SoftwareInfo.IsRegister)
                    {
                        isTransfer = false;
                        return;
                    }

                    // A time-limited trial needs both days and items left; for example, FreeDays 3
                    // with FreeItems 0 refuses the transfer. An item-limited trial needs FreeItems
                    // above 0, and a registration made in the dialog allows the transfer.
                    if (IsTimeLimit && !SoftwareInfo.IsRegister)
                    {
                        if (FreeDays > 0 && FreeItems > 0)
                        {
                            isTransfer = true;
                        }
                        else
                        {
                            isTransfer = false;
                        }
                    }
                    else
                    {
                        if (!SoftwareInfo.IsRegister)
                        {
                            if (FreeItems > 0)
                            {
                                isTransfer = true;
                            }
                            else
                            {
                                isTransfer = false;
                            }
                        }
                        else
                        {
                            isTransfer = true;
                        }
                    }
                }
                ));
            }
            else
            {
                isTransfer = true;
                LogMessager.WriteInfo("Program Register:true");
            }
            return isTransfer;
        }

        /// <summary>
        /// For an unregistered, non-free program, keeps only the first FreeItems entries and sets
        /// IsExceedLimit. For example, 80 files with FreeItems 50 return the first 50. In every
        /// other case the same array is returned and IsExceedLimit is cleared.
        /// </summary>
        public string[] CheckImportDeviceData(string[] fileArray)
        {
            string[] allFiles;
            if (!SoftwareInfo.IsRegister && !SoftwareInfo.IsFreeProgram())
            {
                int count = fileArray.Count();
                // When FreeItems is 0 or below, any non-empty input returns an empty array with
                // IsExceedLimit set.
                if (count > FreeItems)
                {
                    System.Collections.Generic.List<string> strList = new System.Collections.Generic.List<string>();
                    for (int i = 0; i < FreeItems; i++)
                    {
                        strList.Add(fileArray[i]);
                    }
                    IsExceedLimit = true;
                    allFiles = strList.ToArray();
                }
                else
                {
                    IsExceedLimit = false;
                    allFiles = fileArray;
                }
            }
            else
            {
                IsExceedLimit = false;
                allFiles = fileArray;
            }
            return allFiles;
        }

        /// <summary>
        /// Applies the same rule as the array overload to a list of models. The input list itself
        /// is returned when no cut is needed.
        /// </summary>
        public System.Collections.Generic.List<ImportAppleFileModel> CheckImportDeviceData(
            System.Collections.Generic.List<ImportAppleFileModel> ImportAppleFiles)
        {
            System.Collections.Generic.List<ImportAppleFileModel> allFiles;
            if (!SoftwareInfo.IsRegister && !SoftwareInfo.IsFreeProgram())
            {
                int count = ImportAppleFiles.Count();
                if (count > FreeItems)
                {
                    System.Collections.Generic.List<ImportAppleFileModel> list = new System.Collections.Generic.List<ImportAppleFileModel>();
                    for (int i = 0; i < FreeItems; i++)
                    {
                        list.Add(ImportAppleFiles[i]);
                    }
                    IsExceedLimit = true;
                    allFiles = list;
                }
                else
                {
                    IsExceedLimit = false;
                    allFiles = ImportAppleFiles;
                }
            }
            else
            {
                IsExceedLimit = false;
                allFiles = ImportAppleFiles;
            }
            return allFiles;
        }

        /// <summary>
        /// Totals the items across all lists, counting a null list as 0. When the total exceeds
        /// FreeItems, items are copied in the dictionary's enumeration order until the limit is
        /// reached.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> CheckImportDictionaryData(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> importData)
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> allFiles;
            if (!SoftwareInfo.IsRegister && !SoftwareInfo.IsFreeProgram())
            {
                int tempCount = 0;
                foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> item in importData)
                {
                    if (item.Value != null)
                    {
                        tempCount += item.Value.Count;
                    }
                }
                if (tempCount > FreeItems)
                {
                    //回复原始值
                    tempCount = 0;
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> list_all = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> item in importData)
                    {
                        // A key is copied only if the count is still below the limit when it is
                        // reached, and a null list is copied as an empty one. For example, A with
                        // 3 items and B with 4 under FreeItems 5 give all 3 of A and the first 2
                        // of B.
                        if (tempCount >= FreeItems) break;
                        System.Collections.Generic.List<string> _tempList = new System.Collections.Generic.List<string>();
                        if (item.Value != null)
                        {
                            foreach (string va in item.Value)
                            {
                                if (tempCount >= FreeItems) break;
                                _tempList.Add(va);
                                tempCount++;
                            }
                        }
                        list_all.Add(item.Key, _tempList);
                    }
                    IsExceedLimit = true;
                    allFiles = list_all;
                }
                else
                {
                    IsExceedLimit = false;
                    allFiles = importData;
                }
            }
            else
            {
                IsExceedLimit = false;
                allFiles = importData;
            }
            return allFiles;
        }

        //记录迁移次数
        public void RecordTransFreeCount(int freeItems)
        {
            if (string.IsNullOrEmpty(ConfigIniPath))
            {
                // Uses the path from ToolsHelperView when none is set yet.
                ConfigIniPath = ToolsHelperView.GetSoftwareConfigFile();
            }
            if (string.IsNullOrEmpty(ConfigIniPath))
            {
                SoftwareInfo registSoftware = SoftwareInfo.getInstence();
                SectionName = registSoftware.ProgramBaseInfo.AppName.ToString();
            }
            // Nothing is written when there is no path or the file does not exist.
            if (!string.IsNullOrEmpty(ConfigIniPath) && System.IO.File.Exists(ConfigIniPath))
            {
                try
                {
                    // The argument is the new remaining count to store, not an amount to subtract.
                    // A negative value is stored as 0.
                    if (freeItems < 0) freeItems = 0;
                    //写入加密数据
                    string strItems = AESManage.AESEncrypt(freeItems.ToString(), true);
                    // After writing, ReadConfigFileData reloads the properties so FreeItems and
                    // IsExpired reflect the new value.
                    CommonTools.WriteConfigValue(ConfigIniPath, "FreeItems", strItems);
                    //重新读配置文件
                    ReadConfigFileData();
                }
                catch (Exception ex)
                {
                    LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                }
            }
        }

        /// <summary>
        /// ReadConfigFileData loads this from the UsingTimesCount key; this class never writes it.
        /// </summary>
        public int UsingTimesCount { get; set; }

    }
}
