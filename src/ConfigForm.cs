/*
 * Base form that plugin configuration dialogs derive from; ConfigFormLoad fills RPath and DoAction
 * on an instance, then calls DoForm, which derived classes override to show the dialog and return
 * its result.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Library {
  //--------------------
  public delegate Object CallbackConfigFormAction(string Command);

  //----------
  // Base class for configuration forms
  //----------
  public class ConfigForm : Form {
    public string VNum;
    public string Comment;
    public string RPath;
    public CallbackConfigFormAction DoAction;

    //----------
    // Constructor
    //----------
    public ConfigForm() {
      this.VNum = string.Empty;
      this.Comment = string.Empty;
      this.RPath = string.Empty;
      this.DoAction = null;
    }

    //--------------------
    public virtual DialogResult DoForm(XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states) {
      // Without an override, the dialog simply reports Abort.
      return (DialogResult.Abort);
    }
  }
}
