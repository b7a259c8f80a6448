using System.Collections.Generic;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// A WMT question: the prompt, its target and the seven other multiple-choice words. The two
    /// flags say on which side prompt and target are shown.
    /// </summary>
    public class WmtQ : Q
    {
        public virtual WmtQItem Prompt { get; set; }
        public virtual WmtQItem Target { get; set; }
        public virtual WmtQItem Foil { get; set; }
        public virtual WmtQItem TFoil { get; set; }
        public virtual WmtQItem DFoil { get; set; }
        public virtual WmtQItem DTFoil { get; set; }
        public virtual WmtQItem Bizarre { get; set; }
        public virtual WmtQItem Extra1 { get; set; }
        public virtual WmtQItem Extra2 { get; set; }

        public bool IsPromptLeft { get; set; }
        public bool IsTargetLeft { get; set; }

        public WmtQ()
        {
        }

        public WmtQ(int qNum, WmtQItem prompt, WmtQItem target, WmtQItem foil, WmtQItem tFoil, WmtQItem dFoil, WmtQItem dtFoil,
            WmtQItem bizarre, WmtQItem extra1, WmtQItem extra2, bool isPromptLeft, bool isTargetLeft)
        {
            QNum = qNum;
            Prompt = prompt;
            Target = target;
            Foil = foil;
            TFoil = tFoil;
            DFoil = dFoil;
            DTFoil = dtFoil;
            Bizarre = bizarre;
            Extra1 = extra1;
            Extra2 = extra2;
            IsPromptLeft = isPromptLeft;
            IsTargetLeft = isTargetLeft;
        }

        /// <summary>
        /// The eight multiple-choice items, Target to Extra2; callers order them by MCIndex.
        /// </summary>
        public IEnumerable<WmtQItem> GetWmtQItems()
        {
            return new[] { Target, Foil, TFoil, DFoil, DTFoil, Bizarre, Extra1, Extra2 };
        }
    }
}
