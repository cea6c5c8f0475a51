/*
 * Runs one plug-in form from the command line. The XML argument becomes the document, and a
 * callback echoes each command. The program then prints the dialog result and the edited XML.
 */
using System;
using System.Xml;
using Library;

namespace Host {
  //----------
  // Loads a plug-in's form: Host.exe <plug-in folder> <plug-in name> <xml>
  //----------
  public class Host {
    //--------------------
    [STAThread]
    public static void Main(string[] args) {
      XmlDocument d = new XmlDocument();
      // Parsing runs outside the try, so bad XML or too few arguments end the program with an
      // unhandled exception.
      d.LoadXml(args[2]);
      try {
        Console.WriteLine(ConfigFormLoad.Invoke(args[0], args[1], d, null, new InitFile(), new ProxySetup(), new StateList(), (a_command => {
          Console.WriteLine(a_command);
          return (null);
        })));
        Console.WriteLine(d.OuterXml);
      }
      catch (Exception e) {
        Console.WriteLine(e.Message);
      }
    }
  }
}
