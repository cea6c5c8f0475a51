/*
 * Sample plug-in dialog that shows the document element's text in a text box. It writes the text
 * back only when OK is pressed, then reports the save through DoAction when one is set.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Library;

namespace Sample {
  //----------
  // Sample plug-in: edits the text of the document element
  //----------
  public class Sample : ConfigForm {
    //----------
    // Constructor
    //----------
    public Sample() {
      this.VNum = "1.0";
      this.Comment = "Sample configuration form";
    }

    //--------------------
    public override DialogResult DoForm(XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states) {
      TextBox a_text = new TextBox();
      a_text.Text = d.DocumentElement.InnerText;
      a_text.Dock = DockStyle.Top;
      Button a_ok = new Button();
      a_ok.Text = "OK";
      a_ok.DialogResult = DialogResult.OK;
      a_ok.Dock = DockStyle.Bottom;
      this.Controls.Add(a_text);
      this.Controls.Add(a_ok);
      this.AcceptButton = a_ok;

      DialogResult a_res = this.ShowDialog(the_parent);
      // Any other result, such as closing the window, leaves the document unchanged.
      if (a_res == DialogResult.OK) {
        d.DocumentElement.InnerText = a_text.Text;
        // DoAction stays null when neither the host nor the constructor sets it; RPath names the
        // folder the plug-in was loaded from.
        if (this.DoAction != null) {
          this.DoAction("Saved from " + this.RPath);
        }
      }
      return (a_res);
    }
  }
}
