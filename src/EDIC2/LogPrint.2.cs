using GLog = Drarenor.LogPrint.GyLogInfo;
using GPrt = Drarenor.LogPrint.LogPrint;

namespace EDIC2
{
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
