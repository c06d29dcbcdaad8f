/*
 * Declares the Edit/Add mode enum and the delegate signatures used to hand record data and UI
 * actions between parts of the program. DataSetMain takes the record by ref, so a handler can
 * replace the caller's reference.
 */
using System.Windows.Forms;
using Drarenor.Search;
using Drarenor.FileIO;

namespace EDIC2
{
    enum RWMode
    {
        Edit,
        Add
    }


    /// <summary>
    /// 主要のデリゲイト
    /// </summary>
    /// <param name="data">辞書ボックスデータ</param>
    /// <param name="insert">レコード番号</param>
    delegate void DataSetMain(ref EDictRecord data, string exampleEn, string exampleJp, int insert);

    /// <summary>
    /// すべてのクリアのデリゲイト
    /// </summary>
    delegate void DataClear();

    delegate void DataColumnsWidthSize();

    delegate void DataSetEnable(bool enable);

    delegate void DataSrcProposeWd();

    delegate void DataMessageBox();
}
