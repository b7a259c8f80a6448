/*
 * A Subtest identified by a WmtSubtestNames value. Both its full display name and ToString come
 * from that value's ToDescription.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Contracts.Model
{
    public class WmtSubtest : Subtest
    {
        public WmtSubtestNames SubtestName { get; set; }

        public string FullSubtestName
        {
            get { return SubtestName.ToDescription(); }
        }

        private WmtSubtest()
        {
        }

        public WmtSubtest(WmtSubtestNames subtestName)
        {
            SubtestName = subtestName;
        }

        /// <summary>
        /// IsTwoPerItem is inherited from Subtest; the one-argument constructor leaves it at its
        /// default value.
        /// </summary>
        public WmtSubtest(WmtSubtestNames subtestName, bool isTwoPerItem)
        {
            SubtestName = subtestName;
            IsTwoPerItem = isTwoPerItem;
        }

        public override string ToString()
        {
            return SubtestName.ToDescription();
        }
    }
}
