/*
 * Id, name and a Specify flag shared by Diagnosis and SubDiagnosis; ToString returns the name, so
 * it is also the display text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    //This class contains the common fields to Diagnosis and SubDiagnosis
    public abstract class DiagnosisBase
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsSpecify { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Leaves Name null and IsSpecify false.
        /// </summary>
        public DiagnosisBase()
        {

        }

        public DiagnosisBase(int id, string name)
        {
            Id = id;
            Name = name;
            // The match ignores case, so "Other (specify)" sets IsSpecify; a null name throws
            // here.
            if (Name.ToUpper().Contains("SPECIFY"))
            {
                IsSpecify = true;
            }
            else
            {
                IsSpecify = false;
            }
        }

    }
}
