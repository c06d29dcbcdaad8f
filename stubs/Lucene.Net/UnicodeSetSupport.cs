// Stand-in for the Unicode-block helper shipped with Lucene.Net 1.x's CJK analyzer, written for
// this project from its callers (SearchWorker, SearchEngine): BlockOf gives the block of a
// character as one shared instance per block, so callers compare blocks by reference.
namespace SupportClassCJK
{
    public class UnicodeSetSupport
    {
        public static readonly UnicodeSetSupport Hiragana = new UnicodeSetSupport('\u3040', '\u309F');
        public static readonly UnicodeSetSupport Katakana = new UnicodeSetSupport('\u30A0', '\u30FF');
        public static readonly UnicodeSetSupport CjkUnifiedIdeographs = new UnicodeSetSupport('\u4E00', '\u9FFF');
        public static readonly UnicodeSetSupport HalfWidthAndFullWidthForms = new UnicodeSetSupport('\uFF00', '\uFFEF');
        // Every character outside the blocks above.
        private static readonly UnicodeSetSupport Other = new UnicodeSetSupport('\u0000', '\uFFFF');
        private static readonly UnicodeSetSupport[] Blocks = { Hiragana, Katakana, CjkUnifiedIdeographs, HalfWidthAndFullWidthForms };

        private readonly char first;
        private readonly char last;

        private UnicodeSetSupport(char first, char last)
        {
            this.first = first;
            this.last = last;
        }

        public static UnicodeSetSupport BlockOf(char c)
        {
            foreach (UnicodeSetSupport block in Blocks)
            {
                if (c >= block.first && c <= block.last)
                    return block;
            }
            return Other;
        }
    }
}
