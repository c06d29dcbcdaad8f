/*
 * Orders ListViewItem objects by the culture-sensitive string form of each Tag; a null Tag or
 * non-ListViewItem argument throws.
 */
using System.Collections;
using System.Windows.Forms;

namespace EDIC2
{
    class SortTable : IComparer
    {
        #region IComparer メンバ
        public int Compare(object x, object y)
        {

            return string.Compare(((ListViewItem)x).Tag.ToString(), ((ListViewItem)y).Tag.ToString());
            
        }
        #endregion
    }
}
