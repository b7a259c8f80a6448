/*
 * View model holding one DummyNames collection, created empty and non-null in the constructor.
 */
#region

using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;

#endregion

namespace VALRELIO.Design
{
    public class DesignDummyNamesViewModel : ViewModelBase
    {
        #region Constructor

        public DesignDummyNamesViewModel()
        {
            DummyNames = new ObservableCollection<DummyName>
                             {
                             };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only this class can replace the collection; callers can still add items to it.
        /// </summary>
        public ObservableCollection<DummyName> DummyNames { get; private set; }

        #endregion
    }
}
