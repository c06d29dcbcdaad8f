/*
 * Declares the search mode and match-method enums, the history and navigation enums, and
 * SrcWordInfo, which groups one search's words, modes, row position and dictionary choices into a
 * single value.
 */
using Drarenor.FileIO;
using Drarenor.TextOut;
using System.Windows.Forms;
using XMLConfig;

namespace EDIC2
{
    /// <summary>
    /// Existing search
    /// </summary>
    public enum SearchMode
    {
        index,
        example
    }

    /// <summary>
    /// Search method
    /// </summary>
    public enum SearchArrMode
    {
        first,
        fstAndPft,
        perfect
    }

    /// <summary>
    /// Because this is a struct, assigning or passing it copies every field, so changes made to a
    /// copy never reach the original.
    /// </summary>
    public struct SrcWordInfo
    {
        public string srcWord1;
        public string srcWord2;
        public string srcWord3;
        public SearchMode srcMode;
        public SearchArrMode srcArrMode;
        public string rowId;
        public int interId;
        public HistoryMode viewMode;
        public bool useHistory;
        public bool useSearching;
        public int rowCnt;
        public int rowIndex;
        public string orderDic;
        public bool totalDic;
    }

    public enum HistoryMode
    {
        list,
        view_example,
        view_index,
        catalog,
        zero
    }

    public enum BackNext
    {
        next,
        back
    }

    public enum HistoryParam
    {
        searching,
        row_count,
        zero
    }
}
