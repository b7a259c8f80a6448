using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Windows;
using VALRELIO.Contracts;

namespace VALRELIO.Helpers
{
    /// <summary>
    /// Finds the test plug-ins (exports of IPlugIn) in the assemblies of the program's folder.
    /// </summary>
    public class Bootstrapper
    {
        #region Private Fields

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly DirectoryCatalog _catalog;
        private readonly CompositionContainer _container;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// AllowRecomposition lets Refresh replace PlugIns when the folder's assemblies change.
        /// Without it, MEF rejects any catalog change that would alter this import.
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        public IEnumerable<IPlugIn> PlugIns { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public Bootstrapper()
        {
            // Only the folder holding this assembly is scanned, not its subfolders.
            _catalog = new DirectoryCatalog(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            _container = new CompositionContainer(_catalog);
            // Fills PlugIns. The container is kept in a field so later catalog refreshes can
            // recompose this object.
            _container.ComposeParts(this);
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Rescans the folder; PlugIns is recomposed when assemblies were added or removed.
        /// </summary>
        public void Refresh()
        {
            // Rescans the same folder given to the constructor.
            _catalog.Refresh();
            Log.Info("Plug-ins refreshed");
        }

        public FrameworkElement GetElement(IPlugIn plugIn)
        {
            return plugIn.GetElement();
        }

        #endregion Public Methods
    }
}
