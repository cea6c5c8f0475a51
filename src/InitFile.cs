namespace Library {
  //----------
  // Caller's init file, handed unread through ConfigFormLoad to a plug-in's DoForm
  //----------
  public class InitFile {
  }
}
