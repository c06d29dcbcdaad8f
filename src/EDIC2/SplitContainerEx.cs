using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// Keeps one panel shown, as the .NET SplitContainer does: collapsing a panel while the other
    /// is collapsed shows the other one. Mono's lets both collapse, which hides the list and the
    /// reading pane at once.
    /// </summary>
    class SplitContainerEx : SplitContainer
    {
        public new bool Panel1Collapsed
        {
            get { return base.Panel1Collapsed; }
            set
            {
                if (value && base.Panel2Collapsed)
                {
                    base.Panel2Collapsed = false;
                }
                base.Panel1Collapsed = value;
            }
        }

        public new bool Panel2Collapsed
        {
            get { return base.Panel2Collapsed; }
            set
            {
                if (value && base.Panel1Collapsed)
                {
                    base.Panel1Collapsed = false;
                }
                base.Panel2Collapsed = value;
            }
        }
    }
}
