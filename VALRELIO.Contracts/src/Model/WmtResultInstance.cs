/*
 * Holds one process-wide instance, created on first access, that carries the current WmtResult and
 * two focus flags for other code to read and set.
 */
namespace VALRELIO.Contracts.Model
{
    public sealed class WmtResultInstance
    {
        private static WmtResultInstance _instance;

        public bool HoldTestViewFocus { get; set; }
        public bool HoldAbortViewFocus { get; set; }

        public static WmtResultInstance Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WmtResultInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The result starts null until a caller assigns it; WmtDummyName reads it to build image
        /// paths.
        /// </summary>
        private WmtResult _wmtResult;
        public WmtResult WmtResult
        {
            get { return _wmtResult; }
            set { _wmtResult = value; }
        }
    }
}
