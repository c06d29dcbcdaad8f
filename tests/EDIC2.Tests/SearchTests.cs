using System.Data;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    public class SearchTests
    {
        [Fact]
        public void HeadwordSearchListsTheEntry()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    Behind.Get<ComboBox>(form, "cbWordBox1").Text = "go";
                    Behind.Call(form, "btnSearch_Click", null, System.EventArgs.Empty);
                    Ui.PumpUntil(() => !Behind.Get<ToolStripStatusLabel>(form, "tsslblNum").Text.Contains("検索中"));
                    DataTable table = Behind.Get<DataTable>(form, "m_Table");
                    Assert.Equal("go", table.Rows[0]["col1"]);
                    Assert.Equal("[英和]", table.Rows[0]["col2"]);
                    Assert.Contains("検索結果", Behind.Get<ToolStripStatusLabel>(form, "tsslblNum").Text);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }
    }
}
