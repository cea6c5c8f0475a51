/*
 * Tests ConfigFormLoad.Invoke by copying this test assembly under several plug-in names and
 * loading the classes below from those copies. Each plug-in class sits in a namespace of its own
 * name. The tests check the dialog result, whether the caller's callback replaces the plug-in's
 * own DoAction, what RPath holds, and the single prefixed message thrown for each kind of failure.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Library;
using Xunit;

// Test plug-ins: this assembly is copied as <Name>.DLL for each of them.
namespace Good {
  public class Good : ConfigForm {
    /// <summary>
    /// Sets its own DoAction so the tests can see whether Invoke's callback replaces it.
    /// </summary>
    public Good() { this.DoAction = (a_command => "own"); }
    public override DialogResult DoForm(XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states) {
      d.DocumentElement.InnerText = (this.RPath + "|" + this.DoAction("ping"));
      return (DialogResult.Yes);
    }
  }
}
namespace Bare { public class Bare : ConfigForm { } }
namespace Plain { public class Plain { } }
namespace Broken { public class Broken : ConfigForm { public Broken() { throw new InvalidOperationException("no ctor"); } } }
namespace Faulty {
  public class Faulty : ConfigForm {
    public Faulty() { this.Comment = "Faulty form"; this.VNum = "1.2"; }
    public override DialogResult DoForm(XmlDocument d, Form the_parent, InitFile init_parent, ProxySetup proxy_setup, StateList the_states) {
      // Writes to the document when the form is disposed, so the test can see disposal after
      // DoForm throws.
      this.Disposed += ((a_sender, a_args) => d.DocumentElement.InnerText = "closed");
      throw new InvalidOperationException("bad form");
    }
  }
}

namespace Library.Tests {
  public class ConfigFormLoadTests {
    /// <summary>
    /// Built once for the class; the folder holds no Gone.DLL, and Empty.DLL has no Empty class.
    /// </summary>
    static readonly string Dir = MakeDir();

    // Copies this assembly into a new folder under each plug-in's name
    static string MakeDir() {
      string a_dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
      Directory.CreateDirectory(a_dir);
      foreach (string a_name in new[] { "Good", "Bare", "Plain", "Broken", "Faulty", "Empty" }) {
        File.Copy(typeof(ConfigFormLoadTests).Assembly.Location, a_dir + a_name + ".DLL");
      }
      return (a_dir);
    }

    static DialogResult Run(string a_name, XmlDocument d, CallbackConfigFormAction f_action) {
      return (ConfigFormLoad.Invoke(Dir, a_name, d, null, new InitFile(), new ProxySetup(), new StateList(), f_action));
    }

    static string Fails(string a_name, XmlDocument d) {
      string a_message = Assert.Throws<Exception>(() => Run(a_name, d, null)).Message;
      Assert.StartsWith("ConfigFormLoad.Invoke - ", a_message);
      // 24 is the length of the "ConfigFormLoad.Invoke - " prefix, so only the failure text is
      // returned.
      return (a_message.Substring(24));
    }

    [Fact]
    public void RunsPluginWithCallback() {
      XmlDocument d = new XmlDocument();
      d.LoadXml("<config/>");
      Assert.Equal(DialogResult.Yes, Run("Good", d, (a_command => "pong " + a_command)));
      // RPath holds the folder passed to Invoke, and the test's callback answered Good's "ping".
      Assert.Equal(Dir + "|pong ping", d.DocumentElement.InnerText);
    }

    [Fact]
    public void RunsPluginWithoutCallback() {
      XmlDocument d = new XmlDocument();
      d.LoadXml("<config/>");
      // With no callback passed, Good keeps its own DoAction, so the text ends in "own".
      Assert.Equal(DialogResult.Yes, ConfigFormLoad.Invoke(Dir, "Good", d, null, null, null, null));
      Assert.Equal(Dir + "|own", d.DocumentElement.InnerText);
    }

    [Fact]
    public void BaseFormAnswersAbort() {
      // Bare does not override DoForm, so the base DoForm answers Abort.
      Assert.Equal(DialogResult.Abort, Run("Bare", new XmlDocument(), null));
    }

    [Fact]
    public void EachFailureIsOneMessage() {
      XmlDocument d = new XmlDocument();
      d.LoadXml("<config/>");
      Assert.StartsWith("Cannot load file \"" + Dir + "Gone.DLL\"", Fails("Gone", d));
      Assert.StartsWith("Cannot find class \"Empty\"", Fails("Empty", d));
      Assert.Equal("Class \"Plain\" was not derived from Library.ConfigForm", Fails("Plain", d));
      Assert.Equal("Cannot make class \"Broken\" {no ctor}", Fails("Broken", d));
      Assert.Equal("Error in class \"Faulty\" (Faulty form Version 1.2) {bad form}", Fails("Faulty", d));
      // The Disposed handler ran, so the form was disposed even though DoForm threw.
      Assert.Equal("closed", d.DocumentElement.InnerText);
    }
  }
}
