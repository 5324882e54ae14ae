// Stand-in for System.Windows.Forms.WebBrowser: Mono's WebBrowser has no HTML engine and reports
// IsBusy for ever. This plain control only keeps the page text and records script calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MPlayer_FormVer
{
    /// <summary>HTML エンジンを持たない WebBrowser の代用品</summary>
    public class WebBrowser : Control
    {
        private string documentText = string.Empty;

        /// <summary>Page text; setting it makes Url about:blank</summary>
        public string DocumentText
        {
            get { return documentText; }
            set { documentText = value ?? string.Empty; Url = new Uri("about:blank"); }
        }
        public Uri Url { get; set; } = new Uri("about:blank");
        public bool IsBusy { get { return false; } }
        public WebBrowserReadyState ReadyState { get { return WebBrowserReadyState.Complete; } }
        public object ObjectForScripting { get; set; }
        public ScriptDocument Document { get; } = new ScriptDocument();
    }

    /// <summary>Records InvokeScript calls so tests can read them</summary>
    public class ScriptDocument
    {
        /// <summary>One recorded call</summary>
        public class Call
        {
            public string Name;
            public object[] Args;
        }

        public List<Call> Calls { get; } = new List<Call>();

        public object InvokeScript(string name, object[] args)
        {
            Calls.Add(new Call { Name = name, Args = args });
            return null;
        }
    }
}
