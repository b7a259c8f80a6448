namespace VALRELIO.Contracts.Model
{
    //For the given SubDiagnosis, gets the Diagnosis
    public class SubDiagnosis : DiagnosisBase 
    {
        //Navigation property: Foreign Key
        public virtual Diagnosis Diagnosis { get; set; }

        /// <summary>
        /// Public parameterless constructor used by EF.
        /// </summary>
        public SubDiagnosis()
        {
        }

        public SubDiagnosis(int id, string name) : base(id, name)
        {
        }
    }
}
