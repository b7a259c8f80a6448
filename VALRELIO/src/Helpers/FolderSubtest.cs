/*
 * Pairs an image folder path with the subtest it belongs to, so the image check can choose item
 * names and minimum counts per folder.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Helpers
{
    class FolderSubtest
    {
        #region Public Properties

        public string Folder { get; set; }
        public WmtSubtestNames Subtest { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public FolderSubtest(string folder, WmtSubtestNames subtest)
        {
            Folder = folder;
            Subtest = subtest;
        }

        #endregion Public Constructors
    }
}
