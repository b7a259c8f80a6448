/*
 * Abstract named item that belongs to a Language and is flagged when a user created it. Each
 * subclass builds its own image URI, and _imageSubFolder starts empty for subclasses to set.
 */
using System;

namespace VALRELIO.Contracts.Model
{
    [Serializable]
    public abstract class DummyName : BaseEntity
    {
        protected string _imageSubFolder = string.Empty;

        public int Id { get; set; }
        public string Name { get; set; }

        public Language Language { get; set; }
        public bool IsUserCreated { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public abstract string GetImageUriString();

        public DummyName(string name)
        {
            Name = name;
        }
    }
}
