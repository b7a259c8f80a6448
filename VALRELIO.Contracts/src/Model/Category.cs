using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// A heading of the norms table; it holds the comparison groups listed under it.
    /// </summary>
    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }

        private ObservableCollection<CompGroup> _groups = new ObservableCollection<CompGroup>();
        public virtual ObservableCollection<CompGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        public Category()
        {
        }

        public Category(string name)
        {
            Name = name;
        }
    }
}
