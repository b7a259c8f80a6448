/*
 * A top-level diagnosis that owns a list of SubDiagnosis entries. It also carries text constants
 * for the preset head-injury categories, while id, name and the Specify flag come from
 * DiagnosisBase.
 */
using System.Collections.ObjectModel;


namespace VALRELIO.Contracts.Model
{
    //For the given Diagnosis, gets the SubDiagnoses
    public class Diagnosis : DiagnosisBase
    {
        private ObservableCollection<SubDiagnosis> _subDiagnoses;
        /// <summary>
        /// The getter creates an empty collection on first read, and again after null has been
        /// assigned, so callers can add to it without checking for null.
        /// </summary>
        public virtual ObservableCollection<SubDiagnosis> SubDiagnoses
        {
            get { return _subDiagnoses ?? (_subDiagnoses = new ObservableCollection<SubDiagnosis>()); }
            set { _subDiagnoses = value; }
        }

        #region Predefined Diagnoses

        /// <summary>
        /// These are plain static strings and are not tied to any Diagnosis instance.
        /// </summary>
        public static string TBI = "Traumatic Brain Injury";
        public static string MildNormal = "Mild head injury (GCS 13-15) with normal brain scan";
        public static string MildAbnormal = "Mild head injury (GCS 13-15) with abnormal brain scan";
        public static string ModerateNormal = "Moderate brain injury (GCS 9-12) with normal brain scan";
        public static string ModerateAbnormal = "Moderate brain injury (GCS 9-12) with abnormal brain scan";
        public static string SevereNormal = "Severe brain injury (GCS 8 or less) with normal brain scan";
        public static string SevereAbnormal = "Severe brain injury (GCS 8 or less) with abnormal brain scan";

        public static string InsufficientMild = "Insufficient data to determine head injury severity, probably mild";
        public static string InsufficientModerateSevere =
            "Insufficient data to determine head injury severity, probably moderate-severe";

        #endregion

        /// <summary>
        /// Outside code must use the (id, name) constructor, which also sets IsSpecify from the
        /// name.
        /// </summary>
        private Diagnosis()
        {
        }

        public Diagnosis(int id, string name)
            : base(id, name)
        {
        }
    }
}
