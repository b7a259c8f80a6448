/*
 * Abstract persisted language with a name, flags for default, right-to-left and translated
 * sub-instructions, and its list of DummyName entries. FriendlyName and ToString both show the
 * name as converted by ToFriendlyString.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Contracts.Model
{
    [Serializable]
    public abstract class Language : BaseEntity
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }

        public string FriendlyName
        {
            get { return Name.ToFriendlyString(); }
        }

        public bool IsDefault { get; set; }

        public bool IsRightToLeft { get; set; }

        public bool IsTranslatedSubInstructions { get; set; }

        public virtual ObservableCollection<DummyName> DummyNames { get; set; }

        #region Constructor
        /// <summary>
        /// Starts with an empty list, so DummyNames is not null after this constructor.
        /// </summary>
        protected Language()
        {
            DummyNames = new ObservableCollection<DummyName>();
            IsTranslatedSubInstructions = false;
            IsRightToLeft = false;
        }

        public Language(string name, bool isDefault, ObservableCollection<DummyName> dummyNames, bool isRightToLeft = false)
        {
            Name = name;
            IsDefault = isDefault;
            IsRightToLeft = isRightToLeft;
            // The caller's collection is kept as given, not copied, so later changes to it show up
            // here.
            DummyNames = dummyNames;
        }

        public Language(int id, string name, bool isDefault, ObservableCollection<DummyName> dummyNames, bool isRightToLeft = false)
            : this(name, isDefault, dummyNames, isRightToLeft)
        {
            Id = id;
        }
        #endregion

        public override string ToString()
        {
            return FriendlyName;
        }

        public Language DeepCopy()
        {
            // MemberwiseClone copies the Id, Name and flags. The list is then replaced with a new
            // one holding the same DummyName objects, so adding to the copy leaves the original
            // list alone while the items stay shared.
            var other = (Language)MemberwiseClone();
            other.DummyNames = new ObservableCollection<DummyName>();
            foreach (DummyName dummyName in DummyNames)
            {
                other.DummyNames.Add(dummyName);
            }
            return other;
        }
    }
}
