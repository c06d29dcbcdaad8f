using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace EDIC2
{
    /// <summary>
    /// Writes one dated text file per day under the common application data folder, each line
    /// tagged with block and level.
    /// </summary>
    public static class LogPrint //log 출력모듈
    {
        private static String[] S_BLK = new String[(int)eBlk.MAX_BLK];
        private static String[] S_TYPE = new String[(int)eLevel.D_MAX_LEVEL];

        private static byte[] LEVEL_OP = new byte[(int)eLevel.D_MAX_LEVEL];
        static String path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\E-DIC2\\";

        public static void InitLogPrint()//로그 프린트 모듈과 블록과 타입 테이블 값을 초기화시킨다
        {
            S_BLK[0] = "[GW]";
            S_BLK[2] = "[PNT]";
            S_BLK[1] = "[MNG]";
            S_BLK[3] = "[MN]";
            S_BLK[4] = "[DB]";

            S_TYPE[0] = "[ERR]";
            S_TYPE[1] = "[ABN]";
            S_TYPE[2] = "[ESS]";
            S_TYPE[3] = "[PRI]";
            S_TYPE[4] = "[NOR]";
            S_TYPE[5] = "[TMR]";
            S_TYPE[6] = "[PRD]";
            S_TYPE[7] = "[HEX]";

            // All eight levels start enabled; a zero entry silences that level.
            for (int i = 0; i < (int)eLevel.D_MAX_LEVEL; i++)
                LEVEL_OP[i] = 1;

            DirectoryInfo di = new DirectoryInfo(path + @"\log\");
            // Each call deletes at most one file, and only when more than six exist.
            if (di.Exists) // 로그 파일 6개 이상일 시 오래된 파일 삭제
            {
                FileInfo[] files = di.GetFiles();
                if (files.Length > 6)
                {
                    files[0].Delete();
                }
            }
        }

        // The listing threads log the end of a search while the window thread may log the next
        // one; one call at a time opens the file, or the second open fails.
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static Int32 LogWriteLine(eBlk blk, eLevel level, String format, params object[] args)
        {
            if (blk > eBlk.MAX_BLK)
                return 0;
            // Uses the level as the index, matching the eight-entry level table.
            if (LEVEL_OP[(int)level] == 0)
                return 0;

            String msg, fileName;

            DateTime time = System.DateTime.Now;
            // Timestamp, block tag and level tag are joined with no separators before the
            // formatted text.
            msg = String.Format((time.ToString("yyyy-MM-dd HH:mm:ss")) + "{0}{1}", S_BLK[(int)blk], S_TYPE[(int)level]);

            msg += String.Format(format, args);

            fileName = "EDIC2log" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

            DirectoryInfo di = new DirectoryInfo(path + @"\log");
            if (!di.Exists)
            {
                di.Create();
            }
            // Makes sure today's file exists before the append-mode writer opens it.
            FileStream fs = new System.IO.FileStream(path + @"\log\" + fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            fs.Close();
            StreamWriter sw = new System.IO.StreamWriter(path + @"\log\" + fileName, true);
            sw.WriteLine(msg);
            sw.Close();

            // The returned length excludes the line terminator.
            return msg.Length;
        }
    }

    //ﾌﾞﾛｯｸID（ﾌﾞﾗｳｻﾞｰ固有の起動ｱﾌﾟﾘｹックID）
    //ﾛｸﾞｸﾗｽ名、関数名
    public enum eBlk
    {
        BLK_GATE = 0,       //共通関数
        BLK_MNGR = 1,       //排他廃止
        BLK_PRINT = 2,      //ﾛｸﾞ出力関数
        BLK_MAIN = 3,      //Form1.cs
        BLK_DB = 4,      //Form1.cs
        /// <summary>
        /// MAX_BLK marks the end of the list and must stay last; new IDs go before it.
        /// </summary>
        MAX_BLK  //終端なので挿入ンﾅｲ事
    };


    public enum eLevel
    {
        D_ERROR = 0,     //ｴﾗｰ
        D_ABNORMAL = 1,     //異常系
        D_ESSENTIAL = 2,     //主要ﾌｪｰｽﾞ
        D_PRIMITIVE = 3,     //重要度大
        D_NORMAL = 4,    //通常解析情報
        D_TIMER = 5,     //固定定期時間
        D_PERIODIC = 6,     //準固定定期時間※全周頻度情報
        D_HEXA = 7,     //生データ表示用
        /// <summary>
        /// D_MAX_LEVEL marks the end of the list and must stay last. Lower values are more severe.
        /// </summary>
        D_MAX_LEVEL //終端なので挿入ンﾅｲ事
    };
}
