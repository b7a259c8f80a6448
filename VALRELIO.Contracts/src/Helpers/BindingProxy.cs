using System.Windows;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// A Freezable view so bindings can work through the ItemsControl.ItemTemplate
    /// </summary>
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
        #endregion

        /// <summary>
        /// Dependency property
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        /// <summary>
        /// Data Property
        /// </summary>
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
