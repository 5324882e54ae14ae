/*
 * Runs a BackgroundWorker's DoWork handlers under the culture and UI culture given at
 * construction. It does this by setting both on the worker's thread just before the base class
 * raises DoWork.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace MPlayer_FormVer {
    /// <summary>
    /// 呼び出し元のカルチャで DoWork を実行する BackgroundWorker
    /// </summary>
    public class BackgroundWorkerCulture : BackgroundWorker {
        private readonly CultureInfo culture;
        private readonly CultureInfo uiCulture;

        public BackgroundWorkerCulture(CultureInfo culture, CultureInfo uiCulture) {
            this.culture = culture;
            this.uiCulture = uiCulture;
        }

        /// <summary>
        /// Both cultures are set before base.OnDoWork because that call raises DoWork, and the
        /// handlers then format text and load resources with the thread's cultures.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e) {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            base.OnDoWork(e);
        }
    }
}
