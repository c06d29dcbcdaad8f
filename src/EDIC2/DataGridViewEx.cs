/*
 * A DataGridView that draws with double buffering and makes the Return key move the current cell
 * one column to the right, as the right-arrow key does, instead of using the grid's default Return
 * handling.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace EDIC2
{
    class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
            : base()
        {
            this.DoubleBuffered = true;
        }
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                return ProcessRightKey(e.KeyData);
            }
            else
            {
                return base.ProcessDataGridViewKey(e);
            }
        }
    }//end public class DataGridViewEx
}//end namespace EDIC2
