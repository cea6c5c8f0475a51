namespace Library {
  //----------
  // Caller's proxy setup, handed unread through ConfigFormLoad to a plug-in's DoForm
  //----------
  public class ProxySetup {
  }
}
