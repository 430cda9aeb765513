/*
 * Bundles a progress callback, a file name and a choice of which items to save into one object;
 * the values are fixed at construction and read back through getter-only properties.
 */
using MWA.Progress;

namespace PRINOLOR.xAP.Applications.Viewer {
    class LoadSaveHistoryState {
        private IProgressCallback m_callback;
        private string            m_filename;
        private ChooseSaveItemsDialog.SaveOption m_save_option;
        public LoadSaveHistoryState(IProgressCallback callback, string filename) {
            m_callback  = callback;
            m_filename  = filename;
            // Without an explicit option, every item is selected for saving.
            m_save_option = ChooseSaveItemsDialog.SaveOption.All;
        }
        public LoadSaveHistoryState(IProgressCallback callback, string filename, ChooseSaveItemsDialog.SaveOption save_option) {
            m_callback      = callback;
            m_filename      = filename;
            m_save_option   = save_option;
        }

        public IProgressCallback Callback { get { return m_callback; } }
        public string FileName { get { return m_filename; } }
        public ChooseSaveItemsDialog.SaveOption SaveItems { get { return m_save_option; } }

    }

}
