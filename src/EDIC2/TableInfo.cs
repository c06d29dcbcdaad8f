/*
 * Groups one dictionary table's file path, names, format and enabled flag, copied by value.
 */
using System.Windows.Forms;
using Drarenor.Search;
using Drarenor.FileIO;

namespace EDIC2
{
    public struct TableInfo
    {
        public string filePath;
        public string tableName;
        public string tableFormat;
        public string dicName;
        public string dicShortName;
        public bool enable;
    }
}
