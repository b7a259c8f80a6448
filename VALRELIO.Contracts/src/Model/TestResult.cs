/*
 * Shared record of one test session, holding the patient, language and test date; ToString shows
 * "WMT administered" plus the short date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Contracts.Model 
{
    public class TestResult : BaseEntity
    {
        public int Id { get; set; }

        public virtual DateTime TestDate { get; set; }

        public virtual Patient Patient { get; set; }

        public Language Language { get; set; }

        public TestResult()
        {
            // The local date and time at construction, including time of day; every constructor
            // passes through here.
            TestDate = DateTime.Now;
        }

        public TestResult(Patient patient, Language language) : this()
        {
            Patient = patient;
            Language = language;
        }

        public override string ToString()
        {
            return string.Format("WMT administered {0}", TestDate.ToShortDateString());
        }
    }
}
