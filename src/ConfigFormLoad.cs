/*
 * Loads a plugin DLL by name, finds its ConfigForm subclass, fills its public fields by reflection
 * and runs its DoForm, returning that dialog result. Each failure along the way is recorded as a
 * message in err rather than thrown at once. After all steps, any recorded message becomes one
 * Exception prefixed with the method name, so a caller sees either a dialog result or a single
 * error.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Library {
  //----------
  // Class for loading Form class from DLLs
  //----------
  public class ConfigFormLoad {
    //--------------------
    public static DialogResult Invoke(string a_dir, string a_name, XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states) {
      // Same as the full overload without a callback, so the plugin's DoAction keeps the null its
      // constructor set.
      return (ConfigFormLoad.Invoke(a_dir, a_name, d, the_parent, init_parent, proxy_setup, the_states, null));
    }

    //--------------------
    public static DialogResult Invoke(string a_dir, string a_name, XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states, CallbackConfigFormAction f_action) {
      // Stays Abort unless DoForm returns normally.
      DialogResult  a_res = DialogResult.Abort;
      string        err = string.Empty;
      // load our DLL
      string filename = (a_dir + a_name + ".DLL");
      // DLL file, namespace and class share one name: a_name "Foo" with a_dir "plugins\" gives
      // file "plugins\Foo.DLL" and type "Foo.Foo"; a_dir is joined as is, so it needs its trailing
      // separator.
      string class_name = (a_name + "." + a_name);
      try {
        Assembly the_assembly = Assembly.LoadFrom(filename);

        // get the class
        Type the_type = the_assembly.GetType(class_name);
        if (the_type == null) {
          err = ("Cannot find class \"" + a_name + "\" in file \"" + filename + "\"");
        }
        else {
          // make sure it's the right type
          if (the_type.BaseType.FullName == "Library.ConfigForm") {
            // built our method and fields
            FieldInfo  f_vnum = the_type.GetField("VNum");
            FieldInfo  f_comment = the_type.GetField("Comment");
            FieldInfo  f_rpath = the_type.GetField("RPath");
            FieldInfo  f_do_action = the_type.GetField("DoAction");
            // Members are looked up by name on the loaded type; only a class whose immediate base
            // is ConfigForm got past the check above.
            MethodInfo m_info = the_type.GetMethod("DoForm");

            try {
              // Needs a parameterless constructor; a failure here, or in the Close in the finally
              // below, lands in the outer catch as "Cannot make class".
              object the_obj = Activator.CreateInstance(the_type);

              // set our local path
              f_rpath.SetValue(the_obj, a_dir);

              // set the callback method, if necessary
              if (f_action != null) {
                f_do_action.SetValue(the_obj, f_action);
              }

              try {
                // invoke the method
                object[] a_args = new object[5];
                a_args[0] = d;
                a_args[1] = the_parent;
                a_args[2] = init_parent;
                a_args[3] = proxy_setup;
                a_args[4] = the_states;
                // Arguments follow DoForm's parameter order; the cast unboxes the returned
                // DialogResult.
                a_res = (DialogResult)m_info.Invoke(the_obj, a_args);
              }
              catch (Exception e_1) {
                // The plugin's Comment and VNum name it in the message, and GetBaseException
                // unwraps the reflection wrapper to the plugin's own exception.
                err = ("Error in class \"" + a_name + "\" (" + f_comment.GetValue(the_obj).ToString() + " Version " + f_vnum.GetValue(the_obj).ToString() + ") {" + e_1.GetBaseException().Message + "}");
              }
              finally {
                // Runs whether DoForm returned or threw, so the form is closed either way.
                ConfigForm the_form = (ConfigForm)the_obj;
                the_form.Close();
              }
            }
            catch (Exception e) {
              err = ("Cannot make class \"" + a_name + "\" {" + e.GetBaseException().Message + "}");
            }
          }
          else {
            err = ("Class \"" + a_name + "\" was not derived from Library.ConfigForm");
          }
        }
      }
      catch (Exception ex) {
        err = ("Cannot load file \"" + filename + "\" {" + ex.GetBaseException().Message + "}");
      }

      // Any message set above ends here, so a_res is returned only when every step succeeded.
      if (err.Length > 0) {
        throw new Exception("ConfigFormLoad.Invoke - " + err);
      }

      return (a_res);
    }
  }
}
