/*
 * Loads the dictionary list and user settings at startup and hosts the program entry point.
 * Edic2Config's constructor runs three steps in a fixed order: ReadInfo reads the installed
 * dictionary tables and builds a default order string from config.ini, LoadSettings reads the
 * per-machine Config.xml (rewriting it from defaults when missing or when its dictionary count
 * differs), and InitOrderTables reorders the tables and fills the lookup maps from the resulting
 * order string. The settings object keeps its Xmlconfig open until SaveSettings writes every field
 * back and releases it. Main stops a second running copy, bringing the first one's window forward,
 * and otherwise runs the main form.
 */
#pragma warning disable 618
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using System.IO;
using XMLConfig;
using Drarenor.TextOut;
using Drarenor.Search;


namespace EDIC2
{
    class Edic2Config
    {
        /// <summary>
        /// Appended directly to dataPath, so it begins with a backslash.
        /// </summary>
        const string CONFIGNAME = "\\Config.xml";
        /// <summary>
        /// Three slots, all null until a caller assigns through RedSrcWordInfo.
        /// </summary>
        string[] m_RedSrcWordInfo = new string[3];

        string userDicRowKey;
        string edic2Version = "1.0.0.0";
        string setting_FontSize = "Normal";
        string setting_FontListName = "MS Gothic";
        string setting_FontContentName = "MS Gothic";
        int setting_FontListSmallSize = 9;
        int setting_FontListNormalSize = 12;
        int setting_FontListLargeSize = 14;
        int setting_FontContentSmallSize = 9;
        int setting_FontContentNormalSize = 12;
        int setting_FontContentLargeSize = 14;
        int setting_PrintMarginTop = 100;
        int setting_PrintMarginBottom = 100;
        int setting_PrintMarginRight = 100;
        int setting_PrintMarginLeft = 100;
        /// <summary>
        /// Stored as 1 or 0; PrintLandscape converts to and from bool.
        /// </summary>
        int setting_PrintLandscape= 0;
        int setting_MainWndSizeW = 700;
        int setting_MainWndSizeH = 540;
        int setting_MainWndPosX = 0;
        int setting_MainWndPosY = 0;
        bool setting_UseHookingText = true;
        bool setting_isDicTotalSearch= true;
        /// <summary>
        /// Number of dictionary tables declared in config.ini; sizes infoTables and iniTables and
        /// is compared with the saved CountDics.
        /// </summary>
        int tbCount;
        bool productKey_valid;
        SearchArrMode setting_SearchArrangeMethod;
        /// <summary>
        /// Pipe-separated TableName$Flag entries, for example A$True|B$False; ReadInfo builds it
        /// with every flag True and LoadSettings may replace it with the saved one.
        /// </summary>
        string setting_OrderDics = string.Empty;
        /// <summary>
        /// Maps each dictionary display name to its table name.
        /// </summary>
        Hashtable htEdic2DicNameTable = new Hashtable();
        /// <summary>
        /// Maps each table name to its short dictionary name.
        /// </summary>
        Hashtable htEdic2DicShortName = new Hashtable();
        TableInfo[] infoTables;
        string[] iniTables;
        /// <summary>
        /// Install folder; config.ini is read from its Dicts subfolder.
        /// </summary>
        string path;
        /// <summary>
        /// Table names in search order, filled once by InitOrderTables.
        /// </summary>
        IList<string> searchingOrder = new List<string>();
        /// <summary>
        /// Open settings file between LoadSettings and SaveSettings; null before and after.
        /// </summary>
        XMLConfig.Xmlconfig xcfg;
        /// <summary>
        /// Folder under the common application data directory that holds Config.xml.
        /// </summary>
        string dataPath;
        /// <summary>
        /// Mirrors the enable flag of the table named U_015; forced true when all dictionaries are
        /// searched.
        /// </summary>
        bool useU015 = true;

        public string UserDicRowKey
        {
            get
            {
                return this.userDicRowKey;
            }
            set
            {
                this.userDicRowKey = value;
            }
        }

        public bool ProductKey_valid
        {
            get
            {
                return this.productKey_valid;
            }
            set
            {
                this.productKey_valid = value;
            }
        }

        public string Edic2Version
        {
            get
            {
                return this.edic2Version;
            }
        }

        public bool UseU015 {
            get {
                return this.useU015;
            }
            set {
                this.useU015 = value;
            }
        }
        /// <summary>
        /// The getter returns the array itself, so writing into it changes this object's state.
        /// </summary>
        public string[] RedSrcWordInfo {
            get {
                return this.m_RedSrcWordInfo;
            }
            set {
                this.m_RedSrcWordInfo = value;
            }
        }

        public int PrintMarginTop
        {
            get
            {
                return this.setting_PrintMarginTop;
            }
            set
            {
                this.setting_PrintMarginTop = value;
            }
        }

        public int PrintMarginBottom
        {
            get
            {
                return this.setting_PrintMarginBottom;
            }
            set
            {
                this.setting_PrintMarginBottom = value;
            }
        }

        public int PrintMarginRight
        {
            get
            {
                return this.setting_PrintMarginRight;
            }
            set
            {
                this.setting_PrintMarginRight = value;
            }
        }

        public int PrintMarginLeft
        {
            get
            {
                return this.setting_PrintMarginLeft;
            }
            set
            {
                this.setting_PrintMarginLeft = value;
            }
        }

        public bool PrintLandscape
        {
            get
            {
                // Any stored value other than 1 reads as false.
                return this.setting_PrintLandscape==1 ? true : false;
            }
            set
            {
                this.setting_PrintLandscape = value ? 1:0;
            }
        }

        public SearchArrMode SearchArrangeMethod
        {
            get
            {
                return this.setting_SearchArrangeMethod;
            }
            set
            {
                this.setting_SearchArrangeMethod = value;
            }
        }

        public Hashtable HtEdic2DicShortName
        {
            get
            {
                return this.htEdic2DicShortName;
            }
        }

        public IList<string> SearchingOrder
        {
            get
            {
                return this.searchingOrder;
            }
            // Replacing the list does not rebuild the hashtables built alongside it.
            set
            {
                this.searchingOrder = value;
            }
        }

        public Hashtable HtEdic2DicNameTable
        {
            get
            {
                return this.htEdic2DicNameTable;
            }
        }

        public int MainWndSizeH
        {
            get
            {
                return this.setting_MainWndSizeH;
            }
            set
            {
                this.setting_MainWndSizeH = value;
            }
        }

        public int MainWndSizeW
        {
            get
            {
                return this.setting_MainWndSizeW;
            }
            set
            {
                this.setting_MainWndSizeW = value;
            }
        }

        public int MainWndPosY
        {
            get
            {
                return this.setting_MainWndPosY;
            }
            set
            {
                this.setting_MainWndPosY = value;
            }
        }

        public int MainWndPosX
        {
            get
            {
                return this.setting_MainWndPosX;
            }
            set
            {
                this.setting_MainWndPosX = value;
            }
        }

        public bool IsUseHookingText
        {
            get
            {
                return this.setting_UseHookingText;
            }
            set
            {
                this.setting_UseHookingText = value;
            }
        }


        public string FontSize
        {
            get
            {
                return this.setting_FontSize;
            }
            set
            {
                this.setting_FontSize = value;
            }
        }

        public string FontListName
        {
            get
            {
                return this.setting_FontListName;
            }
        }

        public string FontContentName
        {
            get
            {
                return this.setting_FontContentName;
            }
        }

        public int FontListSmallSize
        {
            get
            {
                return this.setting_FontListSmallSize;
            }
        }

        public int FontListNormalSize
        {
            get
            {
                return this.setting_FontListNormalSize;
            }
        }

        public int FontListLargeSize
        {
            get
            {
                return this.setting_FontListLargeSize;
            }
        }

        public int FontContentSmallSize
        {
            get
            {
                return this.setting_FontContentSmallSize;
            }
        }

        public int FontContentNormalSize
        {
            get
            {
                return this.setting_FontContentNormalSize;
            }
        }

        public int FontContentLargeSize
        {
            get
            {
                return this.setting_FontContentLargeSize;
            }
        }

        /// <summary>
        /// Changing this after construction only affects what SaveSettings writes; table order and
        /// flags were already applied by InitOrderTables.
        /// </summary>
        public string Setting_OrderDics
        {
            get
            {
                return this.setting_OrderDics;
            }
            set
            {
                this.setting_OrderDics = value;
            }
        }
        /// <summary>
        /// The array itself, in the order set by InitOrderTables.
        /// </summary>
        public TableInfo[] InfoTables
        {
            get
            {
                return this.infoTables;
            }
        }
        /// <summary>
        /// Dictionary names in config.ini order; InitOrderTables does not reorder this array.
        /// </summary>
        public string[] IniTables
        {
            get
            {
                return this.iniTables;
            }
        }

        /// <summary>
        /// Setting this only changes the CountDics value SaveSettings writes; the table arrays keep
        /// their size.
        /// </summary>
        public int TbCount
        {
            get
            {
                return this.tbCount;
            }
            set
            {
                this.tbCount=value;
            }
        }

        public string strPath
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public bool IsDicTotalSearch
        {
            get
            {
                return setting_isDicTotalSearch;
            }
            set
            {
                setting_isDicTotalSearch = value;
            }
        }
        /// <summary>
        /// ReadInfo must run first: it sets tbCount and the default order string that LoadSettings
        /// compares and may write, and InitOrderTables needs both the tables and the final order
        /// string. Any failure is rethrown as a plain Exception carrying only the original message,
        /// not its type or stack trace.
        /// </summary>
        public Edic2Config(string path)
        {
            this.path = path;
            try
            {
                // dataPath must be set before LoadSettings, which reads and writes Config.xml
                // there.
                dataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\E-DIC2";
                this.ReadInfo();
                this.LoadSettings();
                this.InitOrderTables();
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Expects a root EDIC2DB with VerSion, TableCount and DBInfo elements, each DBInfo
        /// carrying FileName, TableName, TableFormat, DicName and DicShortName attributes. A
        /// missing element or attribute gives null, and reading its value throws, which the
        /// constructor rethrows.
        /// </summary>
        public void ReadInfo()
        {
            System.Xml.XmlDataDocument document = new System.Xml.XmlDataDocument();
            document.Load(path + "\\Dicts\\config.ini");


            // Get Setting Data     
            System.Xml.XmlNode SingleNode;
            System.Xml.XmlElement xmlElem = document.DocumentElement;

            SingleNode = xmlElem.SelectSingleNode("/EDIC2DB/VerSion");
            this.edic2Version = SingleNode.InnerText;

            

            SingleNode = xmlElem.SelectSingleNode("/EDIC2DB/TableCount");
            this.tbCount = Convert.ToInt32(SingleNode.InnerText);
            // Both arrays are sized from TableCount, so the loop relies on there being that many
            // DBInfo nodes; with fewer, the trailing entries keep default values.
            this.infoTables = new TableInfo[this.tbCount];
            this.iniTables = new string[this.tbCount];

            int i = 0;
            System.Xml.XmlAttribute attr;

            System.Xml.XmlNodeList lstDicInfo = xmlElem.SelectNodes("/EDIC2DB/DBInfo");
            StringBuilder sb = new StringBuilder();
            foreach (System.Xml.XmlNode xnF in lstDicInfo)
            {

                attr = (System.Xml.XmlAttribute)xnF.Attributes.GetNamedItem("FileName");
                infoTables[i].filePath = attr.Value;

                attr = (System.Xml.XmlAttribute)xnF.Attributes.GetNamedItem("TableName");
                infoTables[i].tableName = attr.Value;
                sb.Append(attr.Value);
                sb.Append("$True");
                // The separator goes only between entries: for tables A and B the string becomes
                // A$True|B$True.
                if (lstDicInfo.Count != i + 1)
                {
                    sb.Append("|");
                }

                attr = (System.Xml.XmlAttribute)xnF.Attributes.GetNamedItem("TableFormat");
                infoTables[i].tableFormat = attr.Value;

                attr = (System.Xml.XmlAttribute)xnF.Attributes.GetNamedItem("DicName");
                infoTables[i].dicName = attr.Value;
                iniTables[i] = attr.Value;


                attr = (System.Xml.XmlAttribute)xnF.Attributes.GetNamedItem("DicShortName");
                infoTables[i].dicShortName = attr.Value;

                // Every table starts enabled; InitOrderTables may turn some off.
                infoTables[i].enable = true;
                i++;
            }

            this.setting_OrderDics = sb.ToString();
        }

        /// <summary>
        /// Rearranges infoTables by swapping to follow setting_OrderDics, then applies the
        /// per-table flags and builds searchingOrder and both hashtables. It runs once per
        /// instance: a second run would append to searchingOrder again and Hashtable.Add would
        /// throw on the existing keys.
        /// </summary>
        private void InitOrderTables()
        {
            string[] or = setting_OrderDics.Split(new char[] { '|' });
            string[] t = new string[2];

            bool enable = false;


            for (int i = 0; i < this.infoTables.Length; i++ )       //순서변경
            {
                // Entries past the end of the order string mark position i to stay as it is.
                if (i < or.Length)
                    t = or[i].Split(new char[] { '$' });
                else
                    t[0] = "NotTableName";

                TableInfo temp = this.infoTables[i];
                // Example: tables [A,B,C] with order C|A|B. i=0 finds C at j=2 and swaps, giving
                // [C,B,A]; i=1 finds A at j=2, giving [C,A,B]; i=2 finds B in place. A name not
                // present causes no swap.
                for (int j = 0; j < this.infoTables.Length; j++)        //교체
                {
                    if (t[0] == this.infoTables[j].tableName)
                    {
                        this.infoTables[i] = this.infoTables[j];
                        this.infoTables[j] = temp;
                        break;
                    }
                    else if (t[0] == "NotTableName")               //정보가 없으면 순서교체 없이 그대로 진행
                    {
                        break;
                    }

                }
            }

            // When the name in or[i] was found, position i now holds that table, so the flag read
            // from or[i] belongs to the same table.
            for (int i = 0; i < this.infoTables.Length; i++) {
                if (!this.setting_isDicTotalSearch)                 //세부 사전검색 선택일 경우
                {
                    t = or[i].Split(new char[] { '$' });                  //한번만 쪼갠다.

                    // Exactly "False" after the $ disables the table; any other text enables it.
                    if (t[1] == "False")
                        enable = this.infoTables[i].enable = false;
                    else
                        enable = this.infoTables[i].enable = true;

                    // The U_015 table's flag is copied into UseU015.
                    if (this.infoTables[i].tableName.Equals("U_015"))
                        useU015 = enable;
                }
                else                                                // 전체 사전검색 선택일 경우
                {
                    // Searching all dictionaries ignores the saved flags and enables every table.
                    this.infoTables[i].enable = true;

                    if (this.useU015 == false)
                        this.useU015 = true;
                }
                this.searchingOrder.Add(this.infoTables[i].tableName);
                // Hashtable.Add throws ArgumentException on a duplicate key, so two tables sharing
                // a DicName or a TableName make construction fail.
                this.htEdic2DicNameTable.Add(this.infoTables[i].dicName, this.infoTables[i].tableName);
                this.htEdic2DicShortName.Add(this.infoTables[i].tableName, this.infoTables[i].dicShortName);
            }

        }

        /// <summary>
        /// Writes the current in-memory values to Config.xml in dataPath, creating the folder if
        /// needed. Called from LoadSettings, these are the field initializers plus what ReadInfo
        /// set, so any saved user settings, dictionary order included, are replaced by defaults.
        /// </summary>
        private void CreateDefaultSettings()
        {
            // Create Directory If Not Exist

            DirectoryInfo di = new DirectoryInfo(this.dataPath);
            if (!di.Exists)
            {
                di.Create();
            }
            this.xcfg = new Xmlconfig(this.dataPath + CONFIGNAME, true);
            xcfg.Settings["Settings/Search/OrderDics"].Value = setting_OrderDics;
            // CountDics records how many tables the order string covers; LoadSettings uses it to
            // detect a changed dictionary set.
            xcfg.Settings["Settings/Search/CountDics"].intValue = this.tbCount;
            xcfg.Settings["Settings/Search/TotalSearch"].boolValue = this.setting_isDicTotalSearch;
            xcfg.Settings["Settings/Search/SearchArrangeMethod"].intValue = (int)setting_SearchArrangeMethod;
            xcfg.Settings["Settings/Hooking/UseHookingText"].boolValue = setting_UseHookingText;

            xcfg.Settings["Settings/Font/FontSize"].Value = setting_FontSize;
            xcfg.Settings["Settings/Font/FontListName"].Value = setting_FontListName;
            xcfg.Settings["Settings/Font/FontContentName"].Value = setting_FontContentName;
            xcfg.Settings["Settings/Font/FontListSmallSize"].intValue = setting_FontListSmallSize;
            xcfg.Settings["Settings/Font/FontListNormalSize"].intValue = setting_FontListNormalSize;
            xcfg.Settings["Settings/Font/FontListLargeSize"].intValue = setting_FontListLargeSize;
            xcfg.Settings["Settings/Font/FontContentSmallSize"].intValue = setting_FontContentSmallSize;
            xcfg.Settings["Settings/Font/FontContentNormalSize"].intValue = setting_FontContentNormalSize;
            xcfg.Settings["Settings/Font/FontContentLargeSize"].intValue = setting_FontContentLargeSize;

            xcfg.Settings["Settings/Print/PrintMarginTop"].intValue = setting_PrintMarginTop;
            xcfg.Settings["Settings/Print/PrintMarginBottom"].intValue = setting_PrintMarginBottom;
            xcfg.Settings["Settings/Print/PrintMarginRight"].intValue = setting_PrintMarginRight;
            xcfg.Settings["Settings/Print/PrintMarginLeft"].intValue = setting_PrintMarginLeft;
            xcfg.Settings["Settings/Print/PrintLandscape"].boolValue = setting_PrintLandscape == 1 ? true : false ;

            xcfg.Settings["Settings/MainForm/MainWndPosX"].intValue = setting_MainWndPosX;
            xcfg.Settings["Settings/MainForm/MainWndPosY"].intValue = setting_MainWndPosY;
            xcfg.Settings["Settings/MainForm/MainWndSizeW"].intValue = setting_MainWndSizeW;
            xcfg.Settings["Settings/MainForm/MainWndSizeH"].intValue = setting_MainWndSizeH;

            xcfg.Dispose();
            this.xcfg = null;
        }
        /// <summary>
        /// Rewrites Config.xml from defaults when it is missing or its CountDics differs from
        /// tbCount, for example 5 saved against 6 installed tables. It then opens the file, keeps
        /// it in xcfg for SaveSettings and replaces every setting, including the order string, with
        /// the stored value.
        /// </summary>
        private void LoadSettings()
        {
            int cnt = 0;
            if (!File.Exists(this.dataPath + CONFIGNAME))
            {
                this.CreateDefaultSettings();
            }
            else
            {
                // Opened only to read CountDics and released before the file may be rewritten.
                Xmlconfig xmlcfg = new Xmlconfig(this.dataPath + CONFIGNAME,false);
                cnt = xmlcfg.Settings["Settings/Search/CountDics"].intValue;
                xmlcfg.Dispose();
                if (this.tbCount != cnt)
                {
                    this.CreateDefaultSettings();
                }
            }
            // This instance stays open until SaveSettings disposes it.
            this.xcfg = new Xmlconfig(this.dataPath + CONFIGNAME, false);

            //Config data load from xml file
            setting_OrderDics = xcfg.Settings["Settings/Search/OrderDics"].Value;
            setting_isDicTotalSearch = xcfg.Settings["Settings/Search/TotalSearch"].boolValue;
            setting_SearchArrangeMethod = (SearchArrMode)xcfg.Settings["Settings/Search/SearchArrangeMethod"].intValue;
            setting_UseHookingText = xcfg.Settings["Settings/Hooking/UseHookingText"].boolValue;

            setting_FontSize = xcfg.Settings["Settings/Font/FontSize"].Value;
            setting_FontListName = xcfg.Settings["Settings/Font/FontListName"].Value;
            setting_FontContentName = xcfg.Settings["Settings/Font/FontContentName"].Value;

            setting_FontListSmallSize = xcfg.Settings["Settings/Font/FontListSmallSize"].intValue;
            setting_FontListNormalSize = xcfg.Settings["Settings/Font/FontListNormalSize"].intValue;
            setting_FontListLargeSize = xcfg.Settings["Settings/Font/FontListLargeSize"].intValue;
            setting_FontContentSmallSize = xcfg.Settings["Settings/Font/FontContentSmallSize"].intValue;
            setting_FontContentNormalSize = xcfg.Settings["Settings/Font/FontContentNormalSize"].intValue;
            setting_FontContentLargeSize = xcfg.Settings["Settings/Font/FontContentLargeSize"].intValue;

            setting_PrintMarginTop = xcfg.Settings["Settings/Print/PrintMarginTop"].intValue;
            setting_PrintMarginBottom = xcfg.Settings["Settings/Print/PrintMarginBottom"].intValue;
            setting_PrintMarginRight = xcfg.Settings["Settings/Print/PrintMarginRight"].intValue;
            setting_PrintMarginLeft = xcfg.Settings["Settings/Print/PrintMarginLeft"].intValue;
            setting_PrintLandscape = xcfg.Settings["Settings/Print/PrintLandscape"].boolValue==true ? 1 : 0;

            setting_MainWndPosX = xcfg.Settings["Settings/MainForm/MainWndPosX"].intValue;
            setting_MainWndPosY = xcfg.Settings["Settings/MainForm/MainWndPosY"].intValue;
            setting_MainWndSizeW = xcfg.Settings["Settings/MainForm/MainWndSizeW"].intValue;
            setting_MainWndSizeH = xcfg.Settings["Settings/MainForm/MainWndSizeH"].intValue;
        }

        /// <summary>
        /// Writes every field back, including CountDics, and disposes xcfg. LoadSettings must have
        /// opened xcfg, and it can run only once per instance, since xcfg is null afterwards.
        /// </summary>
        public void SaveSettings()
        {
            xcfg.Settings["Settings/Search/CountDics"].intValue = this.tbCount;
            xcfg.Settings["Settings/Search/OrderDics"].Value = setting_OrderDics;
            xcfg.Settings["Settings/Search/TotalSearch"].boolValue = this.setting_isDicTotalSearch;
            xcfg.Settings["Settings/Search/SearchArrangeMethod"].intValue = (int)setting_SearchArrangeMethod;
            xcfg.Settings["Settings/Hooking/UseHookingText"].boolValue = setting_UseHookingText;

            xcfg.Settings["Settings/Font/FontSize"].Value = setting_FontSize;
            xcfg.Settings["Settings/Font/FontListName"].Value = setting_FontListName;
            xcfg.Settings["Settings/Font/FontContentName"].Value = setting_FontContentName;
            xcfg.Settings["Settings/Font/FontListSmallSize"].intValue = setting_FontListSmallSize;
            xcfg.Settings["Settings/Font/FontListNormalSize"].intValue = setting_FontListNormalSize;
            xcfg.Settings["Settings/Font/FontListLargeSize"].intValue = setting_FontListLargeSize;
            xcfg.Settings["Settings/Font/FontContentSmallSize"].intValue = setting_FontContentSmallSize;
            xcfg.Settings["Settings/Font/FontContentNormalSize"].intValue = setting_FontContentNormalSize;
            xcfg.Settings["Settings/Font/FontContentLargeSize"].intValue = setting_FontContentLargeSize;

            xcfg.Settings["Settings/Print/PrintMarginTop"].intValue = setting_PrintMarginTop;
            xcfg.Settings["Settings/Print/PrintMarginBottom"].intValue = setting_PrintMarginBottom;
            xcfg.Settings["Settings/Print/PrintMarginRight"].intValue = setting_PrintMarginRight;
            xcfg.Settings["Settings/Print/PrintMarginLeft"].intValue = setting_PrintMarginLeft;
            xcfg.Settings["Settings/Print/PrintLandscape"].boolValue = setting_PrintLandscape==1 ? true : false;

            xcfg.Settings["Settings/MainForm/MainWndPosX"].intValue = setting_MainWndPosX;
            xcfg.Settings["Settings/MainForm/MainWndPosY"].intValue = setting_MainWndPosY;
            xcfg.Settings["Settings/MainForm/MainWndSizeW"].intValue = setting_MainWndSizeW;
            xcfg.Settings["Settings/MainForm/MainWndSizeH"].intValue = setting_MainWndSizeH;

            xcfg.Dispose();
            this.xcfg = null;
        }
    }


    /// <summary>
    /// Holds the search engine, settings and main form in static fields for the rest of the
    /// program.
    /// </summary>
    static class Program
    {
        public static SearchEngine se;
        public static Edic2Config p_config;
        public static MainForm mf;

        [STAThread]
        static void Main()
        {
            #region EDIC2 중복실행 검사
            // Counts running processes under both executable names; the current process is one of
            // them, so a total above one means another copy is running.
            Process[] p = Process.GetProcessesByName("EDIC2");      //프로세스 검색
            Process[] p64 = Process.GetProcessesByName("EDIC2.x64");      //프로세스 검색
            if (p.Length + p64.Length > 1)                             //두개 이상이면 기존에 실행 중
            {
                // The earlier window is brought forward only when exactly two processes carry the
                // product name; with any other count this copy still exits without activating
                // anything.
                Process[] pv = Process.GetProcessesByName(Application.ProductName);  //E-DIC2 프로세스 검색
                if (pv != null && pv.Length == 2)
                {
                    //현재 실행되고있는 핸들의 handle을 받아서 이전 handle의 다른 프로세스 검색
                    Process cp = ((pv[0].Id == Process.GetCurrentProcess().Id) ? pv[1] : pv[0]);
                    IntPtr handle = cp.MainWindowHandle;            //고유의 핸들값

                    // A minimized window is restored first, since foregrounding alone would leave
                    // it minimized.
                    if (NativeMethods.IsIconic(handle))             //최소화라면
                    {
                        NativeMethods.ShowWindowAsync(handle, NativeMethods.SW_RESTORE);    //원래 크기로 복원
                    }
                    NativeMethods.SetForegroundWindow(handle);      //창을 맨 위로 올림.
                }
                //실행되지 못하도록
                return;
            }
            #endregion

            try
            {
                #region 릴리즈용
                // Visual styles and the text-rendering default must be set before the first form
                // is created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                mf = new MainForm();
                // Blocks until the main form closes; se.Exit runs only after that.
                Application.Run(mf);
                se.Exit();
                #endregion
            }
            catch (Exception e)
            {
                // Any exception from setup or the message loop is shown with its message and an
                // instruction text, and Main then returns.
                MessageBox.Show(e.Message+"\n E-DIC2をまた設置してください。", "エラー", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
