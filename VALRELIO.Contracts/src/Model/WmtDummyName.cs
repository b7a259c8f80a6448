/*
 * A serializable DummyName whose image path depends on the language of the shared
 * WmtResultInstance's current result.
 */
using System;
using System.IO;
using VALRELIO.Contracts.Resources;

namespace VALRELIO.Contracts.Model
{
    [Serializable]
    public class WmtDummyName : DummyName
    {
        #region ImagePath Property

        /// <summary>
        /// The path joins the base images folder, the language name, "DummyNames", and then Name
        /// plus ".png". WmtResultInstance.Instance.WmtResult and its Language must be set before
        /// this is called.
        /// </summary>
        public override string GetImageUriString()
        {
            return Path.Combine(StringConstants.BaseWmtAppDataImagesPath,
                WmtResultInstance.Instance.WmtResult.Language.Name, "DummyNames", Name + ".png");
        }

        #endregion ImagePath Property

        public WmtDummyName(string name)
            : base(name)
        {
        }

        public WmtDummyName() : this(null)
        {
        }
    }
}
