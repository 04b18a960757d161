/*
 * Keeps one lazily created instance that owns a single SaveFileDialog, so every caller reuses the
 * same dialog and its settings.
 */
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
    class SingleSaveFileDialog
    {
        private static SingleSaveFileDialog _instance;
        public SaveFileDialog openFileDialog;


        #region Constructor
        protected SingleSaveFileDialog() {
            openFileDialog = new SaveFileDialog();
        }

        /// <summary>
        /// Created on first access; the protected constructor blocks outside construction.
        /// </summary>
        public static SingleSaveFileDialog Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SingleSaveFileDialog();
                }

                return _instance;
            }
        }

        #endregion

        public void Unmarshal()
        {
        }

        public void Dispose()
        {
        }
    }
}
