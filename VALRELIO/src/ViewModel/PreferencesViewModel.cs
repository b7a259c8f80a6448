/*
 * Edits the two backup folder paths kept in the application settings. Both properties start from
 * the saved settings and are reloaded from them by the Loaded command. Each browse command
 * replaces one path with a folder picked in a dialog. OK writes both back, saves the settings,
 * creates the folders and closes the view, and edits made before OK exist only in this view model.
 */
using System.IO;
using System.Windows.Forms;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;

namespace VALRELIO.ViewModel
{
   public class PreferencesViewModel : ViewModelBase
   {
      #region Field wrappers

      /// <summary>
      /// Backing field for WmtBackupFolder
      /// </summary>
      private string _wmtBackupFolder = Properties.Settings.Default.WmtBackupFolder;

      /// <summary>
      /// Backing field for ValrelioBackupFolder
      /// </summary>
      private string _valrelioBackupFolder = Properties.Settings.Default.ValrelioBackupFolder;

      public const string WmtBackupFolderPropertyName = "WmtBackupFolder";
      public string WmtBackupFolder
      {
         get
         {
            return _wmtBackupFolder;
         }
         set
         {
            Set(() => WmtBackupFolder, ref _wmtBackupFolder, value);
         }
      }

      public const string ValrelioBackupFolderPropertyName = "ValrelioBackupFolder";
      public string ValrelioBackupFolder
      {
         get
         {
            return _valrelioBackupFolder;
         }
         set
         {
            Set(() => ValrelioBackupFolder, ref _valrelioBackupFolder, value);
         }
      }
      #endregion

      #region Commands

      private RelayCommand<ICloseable> _OKCommand;
      public RelayCommand<ICloseable> OKCommand
      {
         get
         {
            return _OKCommand
               ?? (_OKCommand = new RelayCommand<ICloseable>(
               (ICloseable view) =>
               {
                  // The backing fields are written directly and hold whatever was typed or picked
                  // through browsing.
                  Properties.Settings.Default.WmtBackupFolder = _wmtBackupFolder;
                  Properties.Settings.Default.ValrelioBackupFolder = _valrelioBackupFolder;

                  // Settings are saved before the folders are created, so if CreateDirectory
                  // throws, the new paths are already stored.
                  Properties.Settings.Default.Save();

                  // make sure the directories exist
                  Directory.CreateDirectory(Properties.Settings.Default.WmtBackupFolder);
                  // CreateDirectory also creates missing parent folders and does nothing for a
                  // folder that already exists, so pressing OK again repeats no work.
                  Directory.CreateDirectory(Properties.Settings.Default.ValrelioBackupFolder);

                  view.Close();
               }));
         }
      }

      private RelayCommand _loadedCommand;
      public RelayCommand LoadedCommand
      {
         get
         {
            return _loadedCommand ?? (_loadedCommand = new RelayCommand(
               () =>
               {
                  // Reloading here discards edits made without OK during an earlier showing of
                  // this same view model.
                  WmtBackupFolder = Properties.Settings.Default.WmtBackupFolder;
                  ValrelioBackupFolder = Properties.Settings.Default.ValrelioBackupFolder;
               }));
         }
      }

      private RelayCommand _wmtBrowseCommand;
      public RelayCommand WmtBrowseCommand
      {
         get
         {
            return _wmtBrowseCommand ?? (_wmtBrowseCommand = new RelayCommand(
               () =>
               {
                  string selectedPath = BrowseForFolder();

                  // An empty result means no folder came back from the dialog, and the current
                  // path is kept.
                  if (!string.IsNullOrEmpty(selectedPath))
                  {
                     WmtBackupFolder = selectedPath;
                  }
               }));
         }
      }

      private RelayCommand _valrelioBrowseCommand;
      public RelayCommand ValrelioBrowseCommand
      {
         get
         {
            return _valrelioBrowseCommand ?? (_valrelioBrowseCommand = new RelayCommand(
               () =>
               {
                  string selectedPath = BrowseForFolder();

                  if (!string.IsNullOrEmpty(selectedPath))
                  {
                     ValrelioBackupFolder = selectedPath;
                  }
               }));
         }
      }

      #endregion

      #region Helper Methods

      private string BrowseForFolder()
      {
         FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
         // The dialog's return value is not examined; whether a folder was chosen is judged only
         // from SelectedPath being non-empty.
         folderBrowserDialog.ShowDialog();

         if (!string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
         {
            return folderBrowserDialog.SelectedPath;
         }

         // Null tells the browse commands to leave the current path as it is.
         return null;
      }
      #endregion
   }
}
