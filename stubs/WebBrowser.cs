// Stand-in for System.Windows.Forms.WebBrowser: Mono's WebBrowser has no HTML engine and reports
// IsBusy for ever. This plain control only keeps the page text and records the script calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MPlayer_FormVer {
    public class WebBrowser : Control {
        private string documentText = string.Empty;

        /// <summary>page text; setting it makes Url about:blank</summary>
        public string DocumentText {
            get { return documentText; }
            set { documentText = value; Url = new Uri("about:blank"); }
        }
        public Uri Url { get; private set; } = new Uri("about:blank");
        public bool IsBusy => false;
        public WebBrowserReadyState ReadyState => WebBrowserReadyState.Complete;
        public object ObjectForScripting { get; set; }
        public ScriptDocument Document { get; } = new ScriptDocument();
    }

    /// <summary>records each InvokeScript call</summary>
    public class ScriptDocument {
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public object InvokeScript(string name, object[] args) {
            Calls.Add(new KeyValuePair<string, object[]>(name, args));
            return null;
        }
    }
}
