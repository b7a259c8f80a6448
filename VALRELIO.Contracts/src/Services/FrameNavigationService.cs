using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// Navigates the Frame named "MainFrame" in the main window to the page configured for a key.
    /// Keys are added with Configure; the keys navigated to are kept so GoBack can return.
    /// </summary>
    public class FrameNavigationService : IFrameNavigationService
    {
        #region Private Fields

        private const string FrameName = "MainFrame";

        private readonly Dictionary<string, Uri> _pagesByKey = new Dictionary<string, Uri>();
        private readonly List<string> _history = new List<string>();

        #endregion Private Fields

        #region Public Properties

        public string CurrentPageKey { get; private set; }

        public object Parameter { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public void Configure(string key, Uri pageUri)
        {
            lock (_pagesByKey)
            {
                _pagesByKey[key] = pageUri;
            }
        }

        public void GoBack()
        {
            if (_history.Count > 1)
            {
                _history.RemoveAt(_history.Count - 1);
                var key = _history.Last();
                _history.RemoveAt(_history.Count - 1);
                NavigateTo(key, null);
            }
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            lock (_pagesByKey)
            {
                if (!_pagesByKey.ContainsKey(pageKey))
                {
                    throw new ArgumentException("No such page: " + pageKey + ". Did you forget to call Configure?", "pageKey");
                }

                var frame = FindDescendant(Application.Current.MainWindow, FrameName) as Frame;
                if (frame != null)
                {
                    frame.Source = _pagesByKey[pageKey];
                }

                Parameter = parameter;
                _history.Add(pageKey);
                CurrentPageKey = pageKey;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static FrameworkElement FindDescendant(DependencyObject parent, string name)
        {
            if (parent == null)
            {
                return null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (child == null)
                {
                    continue;
                }

                if (child.Name == name)
                {
                    return child;
                }

                var result = FindDescendant(child, name);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        #endregion Private Methods
    }
}
