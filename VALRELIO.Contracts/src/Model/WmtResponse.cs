using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// The answers of one result to one question. Reaction times are in milliseconds; FR and LDFR
    /// hold how often the word was recalled.
    /// </summary>
    public class WmtResponse : Response
    {
        public virtual WmtQ WmtQ { get; set; }

        public virtual WmtResult WmtResult { get; set; }

        public virtual WmtQItem IRPrompt { get; set; }
        public virtual WmtQItem IRTarget { get; set; }
        public virtual WmtQItem DRPrompt { get; set; }
        public virtual WmtQItem DRTarget { get; set; }
        public virtual WmtQItem MC { get; set; }

        public string PA { get; set; }

        public const string FRPromptPropertyName = "FRPrompt";
        private int? _frPrompt;
        public int? FRPrompt
        {
            get { return _frPrompt; }
            set { Set(() => FRPrompt, ref _frPrompt, value); }
        }

        public const string FRTargetPropertyName = "FRTarget";
        private int? _frTarget;
        public int? FRTarget
        {
            get { return _frTarget; }
            set { Set(() => FRTarget, ref _frTarget, value); }
        }

        public const string LDFRPromptPropertyName = "LDFRPrompt";
        private int? _ldfrPrompt;
        public int? LDFRPrompt
        {
            get { return _ldfrPrompt; }
            set { Set(() => LDFRPrompt, ref _ldfrPrompt, value); }
        }

        public const string LDFRTargetPropertyName = "LDFRTarget";
        private int? _ldfrTarget;
        public int? LDFRTarget
        {
            get { return _ldfrTarget; }
            set { Set(() => LDFRTarget, ref _ldfrTarget, value); }
        }

        public long? IRPromptRT { get; set; }
        public long? IRTargetRT { get; set; }
        public long? DRPromptRT { get; set; }
        public long? DRTargetRT { get; set; }
        public long? MCRT { get; set; }

        /// <summary>
        /// Correct IR answers (0 to 2), or null when neither prompt nor target was answered.
        /// </summary>
        [NotMapped]
        public int? IRScoreCount
        {
            get { return GetScoreCount(IRPrompt, IRTarget); }
        }

        /// <summary>
        /// Correct DR answers (0 to 2), or null when neither prompt nor target was answered.
        /// </summary>
        [NotMapped]
        public int? DRScoreCount
        {
            get { return GetScoreCount(DRPrompt, DRTarget); }
        }

        /// <summary>
        /// PA matches the target word ignoring case; null when nothing was typed.
        /// </summary>
        [NotMapped]
        public bool? PACorrect
        {
            get
            {
                if (String.IsNullOrEmpty(PA))
                    return null;
                return String.Equals(PA, WmtQ.Target.Item, StringComparison.OrdinalIgnoreCase);
            }
        }

        private int? GetScoreCount(WmtQItem prompt, WmtQItem target)
        {
            if (prompt == null && target == null)
                return null;
            var count = 0;
            if (prompt != null && prompt.Item == WmtQ.Prompt.Item)
                count++;
            if (target != null && target.Item == WmtQ.Target.Item)
                count++;
            return count;
        }

        public WmtResponse()
        {
        }

        public WmtResponse(WmtQ q)
        {
            WmtQ = q;
        }
    }
}
